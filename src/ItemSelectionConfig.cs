/*
 * Plain data holders for item selection. Each item has an ID, a preview and two flags, and the
 * element settings carry four flags plus an item list, with every flag true by default.
 */
using System.Collections.Generic;
using UnityEngine;


public class ItemSelectionConfig
{
    public uint itemID;
    public Texture2D itemPreview;
    public bool isRingEnable = true;
    public bool isRemovable = true;
}


public class ElemSelectionConfig
{
    public bool isOnIntro = true;
    public bool isRingEnable = true;
    public bool clickOnTrash = true;
    public bool grabPerfectMan = true;
    public List<ItemSelectionConfig> listItemConfig = new List<ItemSelectionConfig>();
}
