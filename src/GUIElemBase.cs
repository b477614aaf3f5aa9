/*
 * Base component for a GUI screen tied to a root movie clip and a GUI type, kept registered with
 * GUIManager under that type. Assigning guiType removes the element from the manager under the old
 * type and adds it under the new one. Assigning the clip notifies the manager both before and
 * after the change. ApplyConfig sets the whole clip's visibility and then each tagged part's, by
 * toggling the parent UMovieClipElement or falling back to a same-named layer.
 */
using UnityEngine;
using BulkyPix.Unity;

public class GUIElemBase : MonoBehaviour
{
    //GUI root Movie Clip
    protected UMovieClip m_movieClip;
    //GUI Element type
    GUIManager.GUI_ELEM_TYPE _guiElemType = new GUIManager.GUI_ELEM_TYPE();

    /// <summary>
    /// Returned by GetLayerID, which subclasses may override.
    /// </summary>
    protected int m_visibleLayerID = 13;

    public GUIElemBase()
    {
    }

    public GUIElemBase(GUIManager.GUI_ELEM_TYPE guiElemType)
    {
        guiType = guiElemType;
    }

    public virtual int GetLayerID()
    {
        return m_visibleLayerID;
    }

	public UMovieClip guiMovieClip
	{
		get { return m_movieClip; }
		set
		{
			// The manager is notified once with the old clip and once with the new one.
			if (GUIManager.Instance != null)
                GUIManager.Instance.UpdateGuiElem(this);

			m_movieClip = value;
				
			if (GUIManager.Instance != null)
			    GUIManager.Instance.UpdateGuiElem(this);
		}
	}

    public GUIManager.GUI_ELEM_TYPE guiType
    {
        get { return _guiElemType; }
        set
        {
            // In this class, the element is registered only through this setter, so an element
            // whose type is never assigned stays unregistered.
            if (GUIManager.Instance != null)
                GUIManager.Instance.RemoveGuiElem(this);

            _guiElemType = value;

            if (GUIManager.Instance != null)
                GUIManager.Instance.AddGuiElem(this);
        }
    }
    
    // called only once when the object is destroyed
    public virtual void OnDestroy()
    {
        if (GUIManager.Instance != null)
            GUIManager.Instance.RemoveGuiElem(this);

        m_movieClip = null;
    }

    public void SetGuiVisible(bool visible)
    {
        SetClipVisible(guiMovieClip, visible);
    }

    public void SetTagVisible(string strTagName, bool visible)
    {
        if (guiMovieClip != null)
        {
            UMovieClipBase[] clips = null;

			// Looks for tagged clips first and falls back to a layer with that name only when no
			// clip matches.
			clips = guiMovieClip.FindAllByTag(strTagName);

            if (clips != null && clips.Length > 0)
            {
                for (int i = 0; i < clips.Length; i++)
                {
                    SetClipVisible(clips[i], visible);
                }
            }
            else
            {
                UMovieClipLayer candidateLayer = guiMovieClip.GetLayer(strTagName);
                if (candidateLayer != null)
                {
                    candidateLayer.Visible = visible;
                }
            }
        }
    }

    public void SetClipVisible(UMovieClipBase mClip, bool visible)
    {
        if (mClip != null)
        {
            Transform parentTransform = mClip.transform.parent;
            if (parentTransform != null)
            {
                // Visibility is set on the parent element, so a clip without a UMovieClipElement
                // parent is left unchanged.
                UMovieClipElement uMovieElem = parentTransform.GetComponent<UMovieClipElement>();
                if (uMovieElem != null)
                {
                    uMovieElem.Visible = visible;
                }
            }
        }
    }

    public void ApplyConfig(GUIConfig guiConfig)
    {
        // A config for a different GUI type is ignored.
        if (guiConfig != null && guiConfig.guiType == guiType)
        {
            SetGuiVisible(guiConfig.isVisible);

            foreach (GUITagConfig tagConfig in guiConfig.listTagConfig)
            {
                SetTagVisible(tagConfig.tag, tagConfig.isVisible);
            }
        }
    }
}
