/*
 * Defines the loading screen with fixed ID 1 and an asset path that InterfaceView resolves under
 * BEPopup. It ignores all parameters, and its only setup moves its object tree onto the layer
 * returned by GetLayerID.
 */
using UnityEngine;

public class LoadingBase : InterfaceBase
{	
	public LoadingBase ()
		: base (1, "chicken_popups_interface/mc_loading_prefab", GUIManager.GUI_ELEM_TYPE.NONE)
	{
		m_visibleLayerID = 17;		
	}

	public override string name
	{
		get
		{
			return ("Loading");			
		}
	}
	
	public override void Show ()
	{
		base.Show ();
	}

	public override void Hide ()
	{
		base.Hide ();
	}

	public override void SetParams (params object[] parameters)
	{
		if(parameters == null || parameters.Length == 0)
			return;
	}
	
	protected override void InitInterface ()
	{
		Utils.SetLayerRecursively(gameObject, GetLayerID(), true);
	}
		
	protected override void InitButton (GUIButton _button)
	{
		if (_button == null) {
			return;
		}
		base.InitButton (_button);
	}
	
	public override void CloseInterface ()
	{
		base.CloseInterface ();
	}
}
