/*
 * Wraps an effect prefab loaded from Resources as a child movie clip that callers can place,
 * rotate, scale, recolour, play and stop. Init must run before the other methods. It instantiates
 * the prefab and groups its elements by each tag in ChickenClips.COLORTAGS, so SetColor can tint
 * one group. It then positions this object, sets the clip to loop and leaves it stopped and hidden
 * until Play.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

public class FxViewer : MonoBehaviour 
{
	private GameObject				m_fxObject   = null;
	private UMovieClip				m_fxClip     = null;
	
	private List<UMovieClipElement>[] m_colorsMcTab;
	private bool					m_init = false;
	
	public void Init(string _resourcePath, Transform _transfoParent, Vector3 _fxPosition, int _layer, float _offsetZ = -20 )
	{
		m_init = true;
		
		Object prefabObj = Resources.Load(_resourcePath);
		m_fxObject = Instantiate(prefabObj) as GameObject;
		m_fxObject.transform.parent = transform;
		m_fxObject.transform.localPosition = Vector3.zero;

		m_fxClip = m_fxObject.GetComponent<UMovieClip>();
		m_fxClip.Play( true );
		
		// Get Colors MC :
		m_colorsMcTab = new List<UMovieClipElement>[ChickenClips.COLORTAGS.Length];
		
		for(int i = 0; i < ChickenClips.COLORTAGS.Length; i++)
		{
			m_colorsMcTab[i] = new List<UMovieClipElement>();
			UMovieClipBase[] clips = m_fxClip.FindAllByTag(ChickenClips.COLORTAGS[i]);
			foreach(UMovieClipBase clip in clips)
			{
				// The tint target is the UMovieClipElement on the parent of each tagged clip.
				// Index i of m_colorsMcTab matches COLORTAGS[i].
				m_colorsMcTab[i].Add(clip.transform.parent.GetComponent<UMovieClipElement>());
			}
		}

		SetParameters( _transfoParent, _fxPosition, _layer, _offsetZ );
		
		// Play Animation :
		m_fxClip.SetWrapMode(WrapMode.Loop, true);
		Stop();

	}

	// -------------------------------------------------------------------------------------------
	public void SetParameters(Transform _transfoParent, Vector3 _fxPosition, int _layer, float _offsetZ = -20)
	{		
		SetPosition( _transfoParent, _fxPosition, _offsetZ ); 
	}

	public void SetPosition(Transform _transfoParent, Vector3 _fxPosition, float _offsetZ )
	{
		transform.parent = _transfoParent;
		// Example: position (10, 5, 0) with the default offset places this object at local (10, 5,
		// -20) under _transfoParent.
		transform.localPosition = new Vector3( _fxPosition.x, _fxPosition.y, _fxPosition.z + _offsetZ );
	}
	
	public void SetLayer(int _layer)
	{
		Utils.SetLayerRecursively( gameObject, _layer, true );
	}

	public void SetColor( int _type, Color _color )
	{
		// _type follows the order of COLORTAGS; an index outside that array throws.
		foreach( UMovieClipElement clipElt in m_colorsMcTab[ _type ] )
		{
			clipElt.Color = _color;
		}
	}

	public void Rotate( float _rotZ )
	{
		// This rotates the inner effect object about z, not this holder, and adds to its current
		// rotation.
		m_fxObject.transform.Rotate(new Vector3(0, 0, 1), _rotZ);
	}

	public void Scale( float _scaleX, float _scaleY )
	{
		m_fxObject.transform.localScale = new Vector3(_scaleX, _scaleY, 1);
	}
	
	public void Play()
	{	
		m_fxClip.Visible = true;
		// Rewinding first makes each Play start the effect from the beginning.
		m_fxClip.Rewind();
		m_fxClip.Play();
	}
	
	public void Stop()
	{
		m_fxClip.Stop();
		m_fxClip.Visible = false;
	}

	public UMovieClip GetMovieClip()
	{
		return m_fxClip;
	}
}
