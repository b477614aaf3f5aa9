using UnityEngine;

/// <summary>
/// Base for in-game overlays: they draw on layer 16 with no grey plane behind them.
/// </summary>
public abstract class HudBase : InterfaceBase 
{
	public HudBase(GUIConstants.HudType hudType, string strAssetName) : base((int)hudType, strAssetName)
	{
		m_visibleLayerID = 16;
		m_showGreyPlane = false;
	}
	
	/// <summary>
	/// Gets the name of the menu
	/// </summary>
	public override string name
	{
		get { return HudType.ToString(); }
	}
	
	/// <summary>
	/// Gets the hud type.
	/// </summary>
	public GUIConstants.HudType HudType
	{
		// The interface ID is the HudType value passed to the constructor, so the cast always
		// round-trips.
		get { return (GUIConstants.HudType)interfaceID; }
	}
	
	public override void SetParams(params object[] parameters)
	{
	}
	
    /// <summary>
    /// Cette méthode est appelée au premier Show du menu (purement technique)
    /// </summary>
    protected override void InitInterface()
    {
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
        if (_button == null)
        {
            return;
        }
    }
    private bool OnBtnClose(GUIButton _button)
    {
        CloseInterface();

        return true;
    }
}
