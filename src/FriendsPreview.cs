/*
 * A list item that shows a friend's profile picture on a textured plane, in place of a placeholder
 * clip tagged "mc_fake_picture". SetParams starts a new download only when the friend id changes.
 * UpdatePicture builds the plane on first use, drops the previous texture and request, and starts
 * a web request built from the id. Update polls that request each frame. Once it is done, it
 * either puts the image on the plane and hides the placeholder, or hides the plane and shows the
 * placeholder.
 */
using UnityEngine;

using BulkyPix.Unity;

public class FriendsPreview : MonoBehaviour
{
	
	private const float			DEFAULT_SIZE_PLANE		= 90.0f;
	private const string		MC_FAKE_PICTURE 		= "mc_fake_picture";
	private FriendsDatas 		m_data					= null;
	private UMovieClip			m_root					= null;
	private UMovieClip			m_fakePicture			= null;
	private WWW 				m_loader				= null;
	private GameObject			m_plane					= null;
	private	Texture2D			m_picture				= null;

	/*
	 * This method updates the content of this list item, called when
	 * 'this' needs to represent a different element
	 */
	public void SetParams(FriendsDatas _data)
	{
		// A null current item or a different id triggers a reload. The same id keeps the picture
		// already shown.
		if(m_data == null || _data.m_fid != m_data.m_fid)
		{
			m_data	= _data;
			UpdatePicture();
		}
	}


	/*
	 * Load the picture and set on plane
	 */
	private void SetTexturePlane()
	{
		// Looks up the root and placeholder again if they are not set yet, since the plane is
		// built from the placeholder.
		if(m_fakePicture == null)
		{
			m_root	= this.gameObject.GetComponent<UMovieClip>();
			m_fakePicture	= m_root.FindByTag( MC_FAKE_PICTURE ) as UMovieClip;
		}
		
		// The plane copies the placeholder's parent, local position and layer, so it draws where
		// the placeholder was.
		m_plane 						= new GameObject("Plane");
		m_plane.transform.parent		= m_fakePicture.transform.parent;
		m_plane.transform.localPosition	= m_fakePicture.transform.localPosition;
		m_plane.transform.localScale 	= Vector3.one;
 	  	m_plane.layer					= this.gameObject.layer;

		MeshFilter meshFilter 	= m_plane.AddComponent(typeof(MeshFilter)) as MeshFilter;
		meshFilter.mesh 		= Utils.createPlane(DEFAULT_SIZE_PLANE);
		m_plane.AddComponent(typeof(MeshRenderer));
		m_plane.renderer.material.shader = Shader.Find("Unlit/Transparent");
	}

	private void UpdatePicture()
	{
		if(m_plane == null)
		{
			SetTexturePlane();
		}
		if(m_picture != null)
		{
			Destroy(m_picture);
		}
		if(m_loader != null)
		{
			m_loader.Dispose();
		}
		m_loader = new WWW("https://graph.facebook.com/"+m_data.m_fid+"/picture?type=large");
	}
	
	// Use this for initialization
	void Awake ()
	{
		m_root	= this.gameObject.GetComponent<UMovieClip>();
		m_fakePicture	= m_root.FindByTag( MC_FAKE_PICTURE ) as UMovieClip;
	}

	void Start()
	{
		m_root	= this.gameObject.GetComponent<UMovieClip>();
		m_fakePicture	= m_root.FindByTag( MC_FAKE_PICTURE ) as UMovieClip;
	}
	// Update is called once per frame
	void Update ()
	{
		if(m_loader != null && m_loader.isDone)
		{
			// A response whose text contains "GIF" is not applied, and the placeholder stays
			// visible instead.
			if(!m_loader.text.Contains("GIF"))
			{
				m_plane.SetActive(true);
				if(m_picture == null)
				{
					m_picture 	= m_loader.texture;
					m_plane.renderer.material.SetTexture("_MainTex", m_picture);					
				}
				else
				{
					m_loader.LoadImageIntoTexture(m_picture);
				}

				m_loader.Dispose();
				m_loader = null;

				m_fakePicture.Visible	= false;
			}
			else
			{
				m_plane.SetActive(false);
				m_fakePicture.Visible	= true;
			}
		}
	}
}
