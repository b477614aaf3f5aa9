/*
 * Creates popup components. It keeps a singleton that is found or created lazily on a GameObject
 * named BEPopup, and a factory that maps a popup id to the PopupBase subclass to add.
 * InterfaceFactory returns null for a null target object or an id that IsValidInterfaceID rejects.
 * It sends the simple popup types to PopupGeneric and each other type to its own class; a valid id
 * with no case also yields null.
 */
using UnityEngine;
using System;

public class PopupManager : InterfaceManager
{
	//----------------------------------------
	#region DATA
	private static PopupManager _instance;
    #endregion
    //----------------------------------------
    #region STATIC PROPERTY

    public static PopupManager instance
    {
        // The first access looks for a BEPopup object, creates one if absent, then reuses or adds
        // a PopupManager on it. Because Unity's == treats a destroyed component as null, a
        // destroyed instance is looked up again.
        get
        {
            if (_instance == null)
            {
                GameObject spm = GameObject.Find("BEPopup");
                if (spm == null)
                {
                    spm = new GameObject("BEPopup");
                }
                _instance = spm.GetComponent<PopupManager>();
                if (_instance == null)
                {
                    _instance = spm.AddComponent<PopupManager>();
                }
            }

            return _instance;
        }
    }

    #endregion
    //----------------------------------------
    #region UNITY FUNCTIONS
    
    void Start()
    {
        // The component Unity starts becomes the cached instance, replacing any instance the
        // getter cached before.
        _instance = this;
    }
	
	#endregion
    //----------------------------------------

    //----------------------------------------
    #region InterfaceManager
	/// <summary>
	/// Crée la popup correspondant au type demandé
	/// </summary>
	/// <returns>La popup créée</returns>
    public override InterfaceBase InterfaceFactory(int interfaceID, GameObject interfaceObj)
    {
        // No component is added when the target object is missing or the id is rejected.
        if (interfaceObj == null || !IsValidInterfaceID(interfaceID))
        {
            return null;
        }
        // The id is the integer value of a GUIConstants.PopupType.
        GUIConstants.PopupType type = (GUIConstants.PopupType)interfaceID;

        PopupBase popup = null;	// initilisation de la popup

        // Eleven types share PopupGeneric, which then picks its buttons from popupType in its
        // SetParams.
        switch (type)
        {
            case GUIConstants.PopupType.Alert:
            case GUIConstants.PopupType.Confirm:
            case GUIConstants.PopupType.Transition:
            case GUIConstants.PopupType.Notif:
            case GUIConstants.PopupType.Load:
			case GUIConstants.PopupType.Chargement:
			case GUIConstants.PopupType.Ask:
			case GUIConstants.PopupType.Action:
			case GUIConstants.PopupType.Tuto:
            case GUIConstants.PopupType.Generic:
            case GUIConstants.PopupType.ChatPopup:

			    popup = interfaceObj.AddComponent<PopupGeneric>();
			    break;

            case GUIConstants.PopupType.ConfirmPrice:
                popup = interfaceObj.AddComponent<PopupConfirmPrice>();
                break;

            case GUIConstants.PopupType.DeathWarning:
                popup = interfaceObj.AddComponent<PopupDeathWarning>();
                break;

			case GUIConstants.PopupType.Death:
                popup = interfaceObj.AddComponent<PopupDeath>();
                break;

			case GUIConstants.PopupType.TrainingResult:
                popup = interfaceObj.AddComponent<PopupTrainingResult>();
                break; 
			
			case GUIConstants.PopupType.lvlUP:
				popup = interfaceObj.AddComponent<PopupLvlUp>();
				break;
			
			case GUIConstants.PopupType.EvolutionResult:
				popup = interfaceObj.AddComponent<PopupEvolve>();
				break;
			
			case GUIConstants.PopupType.Custo:
				popup = interfaceObj.AddComponent<PopupCusto>();
				break;
			
			case GUIConstants.PopupType.DailyReward:
				popup = interfaceObj.AddComponent<PopupDailyReward>();
				break;
			
			case GUIConstants.PopupType.Victory:
				popup = interfaceObj.AddComponent<PopupVictory>();
				break;
			
			case GUIConstants.PopupType.Defeat:
				popup = interfaceObj.AddComponent<PopupDefeat>();
				break;
			
			case GUIConstants.PopupType.EclosionEgg:
				popup = interfaceObj.AddComponent<PopupEclosionEgg>();
				break;
			
			case GUIConstants.PopupType.FightMode:
				popup = interfaceObj.AddComponent<PopupFightMode>();
				break;

		    case GUIConstants.PopupType.SendChatMsg:
				popup = interfaceObj.AddComponent<PopupSendChatMsg>();
				break;

		    case GUIConstants.PopupType.Gift:
				popup = interfaceObj.AddComponent<PopupGift>();
				break;
        }

        // This is null when the type matched no case.
        return popup;
    }

    #endregion
}
