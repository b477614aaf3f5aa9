/*
 * A load popup whose overrides only forward to PopupBase. Its asset path is the bare POPUP_ASSET,
 * with no prefab name appended.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupLoad:PopupBase
{
	#region DATA
	
	#endregion
	#region INIT
	public PopupLoad()
		: base(GUIConstants.PopupType.Load, GUIConstants.POPUP_ASSET)
	{
		// Clip générique
	}
	public override void SetParams(params object[] _parameters)
	{
        base.SetParams(_parameters);
	}
	#endregion
	#region METHODS
	protected override void InitInterface ()
	{
		base.InitInterface ();
    }
    protected override void EndInitInterface()
    {
        base.EndInitInterface();
    }
	#endregion
}
