/*
 * Lazily creates or finds the HUD manager on an object named "BEHud" and builds HUD screens by
 * adding the matching component to the empty object that the base manager's CreateInterface
 * supplies. Only the Fight HUD type produces a screen, and every other valid ID returns null.
 */
using UnityEngine;


public class HudManager : InterfaceManager
{
	private static HudManager _instance = null;		
	
	public static HudManager instance
	{
		get
		{
			if (_instance == null)
			{				
				GameObject container = GameObject.Find("BEHud");
				if (container == null)
					container = new GameObject("BEHud");
				// An existing component on the found object is reused, so repeated lookups never
				// add a second manager.
				_instance = container.GetComponent<HudManager>();
				if (_instance == null)
					_instance = container.AddComponent<HudManager>();
			}
			return _instance;
		}
	}

	private void Start()
	{
		_instance = this;
	}

	public override InterfaceBase InterfaceFactory(int interfaceID, GameObject interfaceObj)
	{
		if (interfaceObj == null)
			return null;
		if (!IsValidInterfaceID(interfaceID))
			return null;

		HudBase nextInterface = null;				
		GUIConstants.HudType menuInterfaceID = (GUIConstants.HudType)interfaceID;

		switch (menuInterfaceID)
        {
            case GUIConstants.HudType.Fight:
                nextInterface = interfaceObj.AddComponent<HudFight>();
                break;			
		}
		
        return nextInterface;
	}
}
