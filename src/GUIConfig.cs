/*
 * Plain data classes that describe which GUI elements and tagged parts are shown.
 * GUIElemBase.ApplyConfig reads them. The copy constructors copy every field and build new tag
 * entries, so a copy shares no tag objects with its source.
 */
using System.Collections.Generic;
using UnityEngine;


public class GUITagConfig
{
    public string tag = string.Empty;
    public string stateBtns = string.Empty;
    public bool isOnIntro = true;
    public bool isVisible = true;

    public GUITagConfig() {}

    public GUITagConfig(GUITagConfig tagConfigToCopy)
    {
        if (tagConfigToCopy != null)
        {
            tag = tagConfigToCopy.tag;
            stateBtns = tagConfigToCopy.stateBtns;
            isOnIntro = tagConfigToCopy.isOnIntro;
            isVisible = tagConfigToCopy.isVisible;
        }
    }

    public bool isButtonConfig
    {
        get
        {
            // A null stateBtns also counts as a button config, since only the empty string returns
            // false.
            if (stateBtns != string.Empty)
            {
                return true;
            }

            return false;
        }
    }
}


public class GUIConfig
{
    public GUIManager.GUI_ELEM_TYPE guiType = new GUIManager.GUI_ELEM_TYPE();
    public List<GUITagConfig> listTagConfig = new List<GUITagConfig>();
    public bool isVisible = true;
    
    public GUIConfig() {}

    public GUIConfig(GUIConfig configToCopy)
    {
        if (configToCopy != null)
        {
            guiType = configToCopy.guiType;
            isVisible = configToCopy.isVisible;
            foreach (GUITagConfig tagConfig in configToCopy.listTagConfig)
            {
                // A null entry in the source list becomes a tag config with default values.
                listTagConfig.Add(new GUITagConfig(tagConfig));
            }
        }
    }
}
