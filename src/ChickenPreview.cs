/*
 * Keeps one chicken and pushes its name, level, skill gauges and 3D viewer into whichever clips
 * have been bound. SetChicken stores the chicken and calls RefreshPreview, which updates every
 * bound piece. Each SetClip method stores its target and refreshes only that piece, so clips can
 * be bound before or after the chicken. The skills sub-menu and the viewer are created by their
 * SetClip methods and are refreshed only once they exist.
 */
using UnityEngine;
using System;
using BulkyPix.Unity;

/// <summary>
/// Chicken preview.
/// </summary>
public class ChickenPreview
{
	private Chicken m_chickenToShow;
	
	private UMovieClip m_clipSkills = null;
	private SousMenuCompetence m_menuSkills = null;
	private UMovieClip m_clipName = null;
	private String m_clipNameTag = null;
	
    private UMovieClip m_clipLevel = null;
    private string m_clipLevelTag = null;

    private ChickenViewer m_ChickenViewer = null;

	public ChickenPreview(Chicken chickenToShow = null)
	{
		SetChicken(chickenToShow);
	}
	
	public ChickenViewer chickenViewer { get { return m_ChickenViewer;} }
	public void Release()
	{
        if (m_ChickenViewer != null) m_ChickenViewer.Release();
		m_ChickenViewer = null;
		m_menuSkills = null;
		m_menuSkills = null;
	}
	
	public void SetChicken(Chicken toShow)
	{
		m_chickenToShow = toShow;
		RefreshPreview();
	}

	public void SetClipSkills(UMovieClip clipSkills)
	{
		m_clipSkills = clipSkills;
		if(m_menuSkills == null)
		{
			// The first call builds the sub-menu on this clip. Later calls rebind it, and
			// SetClipRoot adds fresh gauges to the new clip.
			m_menuSkills = new SousMenuCompetence(clipSkills, m_chickenToShow);
		}
		else
		{
			m_menuSkills.SetClipRoot(m_clipSkills);
			m_menuSkills.SetChicken(m_chickenToShow);
		}
	}
	
	public void RefreshPreview()
	{
		RefreshName();
        RefreshLevel();
		if(m_menuSkills != null)
		{
			m_menuSkills.SetChicken(m_chickenToShow);
			m_menuSkills.Refresh();
		}

        if (m_ChickenViewer != null)
        {
            // Passing the viewer's own IsHeadOnly keeps the mode chosen in SetClipChickenViewer
            // when the chicken changes.
            m_ChickenViewer.SetChicken(m_chickenToShow, m_ChickenViewer.IsHeadOnly, true );
        }
	}

	public void SetClipName(UMovieClip clipName, string tag)
	{
		m_clipName = clipName;
		m_clipNameTag = tag;
		RefreshName();
	}
	
	public void RefreshName()
	{
		String chickenName = String.Empty;
		if(m_chickenToShow != null)
		{
			chickenName = m_chickenToShow.m_name;
		}
		Utils.SetClipText(m_clipName, m_clipNameTag, chickenName);
		if(m_menuSkills != null)
		{
			m_menuSkills.RefreshName();
		}
	}

    public void SetClipLevel(UMovieClip clipLevel, string tag)
    {
        m_clipLevel = clipLevel;
        m_clipLevelTag = tag;
        RefreshLevel();
    }

    public void RefreshLevel()
    {
        Utils.SetClipText(m_clipLevel, m_clipLevelTag, Chicken.GetLevelTxt(m_chickenToShow));
    }

    public void SetClipChickenViewer(UMovieClip clip, string tag, bool headOnly = false)
    {
		// Any earlier viewer is released and its GameObject destroyed before a new one is made, so
		// repeated calls leave a single viewer.
		if (m_ChickenViewer != null)
		{
			m_ChickenViewer.Release();
			GameObject.Destroy(m_ChickenViewer.gameObject);
			m_ChickenViewer = null;
		}

		UMovieClipBase mcParent = clip.FindByTag(tag);
		if (mcParent != null)
        {
			// The tagged child only marks where the viewer goes. It is hidden, and the viewer
			// takes its world position, uses the clip's transform as parent and draws on the
			// clip's layer.
			mcParent.Visible = false;
    
			Transform parent = clip.transform;
    
			GameObject gameObjectViewer = new GameObject();
			m_ChickenViewer = gameObjectViewer.AddComponent<ChickenViewer>();
    
			m_ChickenViewer.SetParameters(m_chickenToShow, parent, new Vector3(mcParent.transform.position.x, mcParent.transform.position.y, mcParent.transform.position.z), clip.gameObject.layer, headOnly, true,-10);
		}
    }
    public void ShowGain( ChickenStat _gain, int _gainValue)
    {        
        if(m_menuSkills != null)
        {
            m_menuSkills.ShowGain(_gain,_gainValue);
        }
    }
}
