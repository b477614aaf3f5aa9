/*
 * Central table of GUI identifiers: enums naming each menu, popup and HUD, Unity layer numbers
 * with their bit masks, asset path strings built by joining folder prefixes, and decor paths. The
 * three *Integrated arrays are membership lists that IsMenuIntegrated, IsPopupIntegrated and
 * IsHudIntegrated search with a linear Array.IndexOf scan. The GetXType families turn a string, or
 * an object's name or type field, into the enum member whose ToString matches exactly. The
 * overloads that return a value fall back to None, while the bool overloads report success and
 * leave the ref argument untouched on a miss.
 */
using System;
using UnityEngine;

public static class GUIConstants
{
	/// <summary>
	/// None is the fallback GetHudType returns when no name matches, and it is not listed in
	/// HudIntegrated.
	/// </summary>
	public enum HudType
	{
		None,
	    Fight
	}
	
	/// <summary>
	/// Member names double as lookup keys, because GetMenuType compares strings against each
	/// member's ToString, so renaming a member changes which names resolve.
	/// </summary>
	public enum MenuType
	{
		None,
		Chargement,
		ConnectionPage,
	    CreateAssociate,
		CreateUser,
	    DailyReward,
		Poulailler,
		Evolution,
		Main,
		Arenes,
		ChallengeFriends,
		ChickenBTChallenge,
		ChickenBTConnection,
		FriendsPage,
		Death,
		DeathWarning,
		FighterSelection,
		WeaponSelection,
		LeaderBoard,
		FightingPage,
		ChargementCombat,
	    Tournament,
		Capacites,
	    lvlUP,
	    MoreApps,
	    AppStore,
		AppStore2,
	    Bonus,
	    Credits,
	    Shop,
	    Equipements,
	    GiftPage,
	    PillsWindow,
	    SeedsWindow,
		Training,
	    Options,
	    Title,
	    Laboratory,
	    PopupGeneric,
	    FightScene,
	    MiniGame_1,
	    MiniGame_2,
		Chat,
		Rules,
		ConfirmColor,
		InterfaceGameWndNormal
	}
	
	/// <summary>
	/// GetPopupType(MEPopupType) maps one enum onto the other through ToString, so a member here
	/// only receives an MEPopupType value spelled identically.
	/// </summary>
	public enum PopupType
	{
		None,
		Alert,
		Confirm,
		Transition,
		Notif,
		Load,
		Chargement,
		Ask,
		Action,
		Tuto,
		Generic,
		Defeat,
		Custo,
		TrainingResult,
		DeathWarning,
		DailyReward,
		lvlUP,
		EvolutionResult,
		Tips,
	    Victory,
		Death,
		EclosionEgg,
		FightMode,
	    ChatPopup,
		SendChatMsg,
		ConfirmPrice,
		Gift
	}
	
	// layers
	public const int HIDE_LAYER			= 12;
	public const int GUI_LAYER			= 13;
	public const int GAME_LAYER			= 14;
	public const int POPUP_LAYER		= 15;
	public const int HUD_LAYER			= 16;
	public const int LOADING_LAYER		= 17;
		
	/// <summary>
	/// Each mask sets the single bit of its layer, e.g. GUI_LAYER 13 gives 1 &lt;&lt; 13 = 8192,
	/// the bit-mask form Unity uses for culling and raycast layers; HIDE_LAYER and LOADING_LAYER
	/// get no mask here.
	/// </summary>
	public const int GUI_LAYER_MASK		= 1 << GUI_LAYER;
	public const int GAME_LAYER_MASK	= 1 << GAME_LAYER;
	public const int POPUP_LAYER_MASK	= 1 << POPUP_LAYER;
	public const int HUD_LAYER_MASK		= 1 << HUD_LAYER ;
	
	public const int DISTANCE_RAY_LIMIT	= 1000;
	
	// paths
	public const string MENU_PATH				= "chicken_interface/";
	/// <summary>
	/// Among these constants, only ASSET_TITLE is built from this prefix.
	/// </summary>
	public const string MENU_SLPASH_PATH		= "chicken_interface_splash/";
	
	// paths menus assets
	public const string ASSET_POULAILLER								= MENU_PATH + "CLIP_mc_selection_player_prefab";
	/// <summary>
	/// These are compile-time concatenations, so MENU_PATH + name becomes one literal such as
	/// chicken_interface/CLIP_mc_login_prefab.
	/// </summary>
	public const string ASSET_MENU_LOGIN								= MENU_PATH + "CLIP_mc_login_prefab";
	public const string ASSET_MENU_CREATE_USER							= MENU_PATH + "CLIP_mc_creation_compte_prefab";
	public const string ASSET_MENU_LEADER_BOARD							= MENU_PATH + "CLIP_mc_leaderboard_prefab";
	public const string ASSET_MENU_FRIENDS_FACEBOOK						= MENU_PATH + "CLIP_mc_ecran_facebook_prefab";
	public const string ASSET_MENU_FACEBOOK_CONNEXION					= MENU_PATH + "CLIP_mc_login_facebook_prefab";
	public const string ASSET_FREE_MONEY								= MENU_PATH + "CLIP_mc_selection_monnaie_gratuite_prefab";
	public const string ASSET_MONEY										= MENU_PATH + "CLIP_mc_selection_monnaie_prefab";
	public const string ASSET_TRAINING									= MENU_PATH + "CLIP_mc_ecran_entrainement_prefab";
	public const string ASSET_MENU_BT_CONNECTION						= MENU_PATH + "CLIP_mc_ecran_bluetooth_prefab";
	public const string ASSET_MENU_BT_CHALLENGE							= MENU_PATH + "CLIP_mc_ecran_bluetooth_prefab";
	//Other chicken app
	public const string ASSET_MENU_MOREAPPS 							= MENU_PATH + "CLIP_mc_moregame_prefab";
	/// <summary>
	/// Built from a literal prefix equal to POPUP_PATH instead of MENU_PATH, unlike the menu paths
	/// around it.
	/// </summary>
	public const string ASSET_MENU_CHAT							 		= "chicken_popups_interface/" + "CLIP_mc_popup_message_prefab";
	
	//splash screen assets
	public const string ASSET_TITLE										= MENU_SLPASH_PATH + "CLIP_mc_ecran_splash_prefab";
	public const string ASSET_EVOLUTION									= MENU_PATH + "CLIP_mc_ecran_custo_prefab";
	public const string ASSET_FIGHTERSELECTION							= MENU_PATH + "CLIP_mc_ecran_selection_combattant_prefab";
	public const string ASSET_PREPAREFIGHT								= MENU_PATH + "CLIP_mc_ecran_selection_arme_prefab";
	public const string ASSET_MENU_CREDITS								= MENU_PATH + "CLIP_mc_ecran_credits_prefab";
	public const string ASSET_MENU_PERSO								= MENU_PATH + "CLIP_mc_ecran_perso_prefab";
	public const string ASSET_CAPACITY									= MENU_PATH + "CLIP_mc_ecran_capacites_prefab";
	public const string ASSET_SEED										= MENU_PATH + "CLIP_mc_ecran_achat_prefab";
	public const string ASSET_MENU_TOURNAMENT							= MENU_PATH + "CLIP_mc_ecran_tournoi_prefab";
	public const string ASSET_MENU_RULES								= MENU_PATH + "CLIP_mc_ecran_aide_prefab";
	
	// minigame assets
	public const string ASSET_MINIGAME_1 								= "minijeu_course/minijeu_course_root";
	public const string ASSET_MINIGAME_2 								= "minijeu_tape_taupe/chicken_amyne_root";
	
	// paths popups assets
	public const string POPUP_PATH				 						= "chicken_popups_interface/";
	public const string POPUP_ASSET										= POPUP_PATH;
	/// <summary>
	/// Holds the same string as ASSET_POPUP_GENERIC below.
	/// </summary>
	public const string ASSET_POPUP_GEN					 				= POPUP_PATH + "mc_popup_generique_prefab";
	public const string ASSET_POPUP_LOADING				 				= POPUP_PATH + "mc_popup_loading_prefab";
	public const string ASSET_POPUP_WARNING_DE_LA_MORT_QUI_TUE 			= POPUP_PATH + "mc_popup_warning_prefab";
	public const string ASSET_POPUP_DE_LA_MORT_QUI_TUE 					= POPUP_PATH + "mc_popup_mort_prefab";
	public const string ASSET_POPUP_DAILY_REWARD		 				= POPUP_PATH + "mc_popup_daily_reward_prefab";
	public const string ASSET_POPUP_CUSTO				 				= POPUP_PATH + "mc_popup_custo_prefab";
	public const string ASSET_TRAINING_RESULT			 				= POPUP_PATH + "mc_popup_entrainement_prefab";
	
	// generic popup
	public const string ASSET_POPUP_GENERIC		 						= POPUP_PATH + "mc_popup_generique_prefab";
	
	// generic popup 2 confirm price
	public const string ASSET_POPUP_CONFIRM_PRICE	 					= POPUP_PATH + "mc_popup_generique2_prefab";
	
	public const string ASSET_POPUP_LVLUP				 				= POPUP_PATH + "mc_popup_addniv_prefab";
	public const string ASSET_POPUP_EVOLVE 								= POPUP_PATH + "mc_popup_evolution_prefab";
	
	// victory | defeat
	public const string ASSET_POPUP_VICTORY								= POPUP_PATH + "mc_popup_victoire_prefab";
	public const string ASSET_POPUP_LOOSE								= POPUP_PATH + "mc_popup_loose_prefab";
	
	
	public const string ASSET_POPUP_LOAD_FIGHT					 		= POPUP_PATH + "mc_popup_astuces_prefab";
	public const string ASSET_POPUP_ECLOSION_EGG						= POPUP_PATH + "mc_popup_eclosion_oeuf";
	public const string ASSET_POPUP_FIGHT_MODE							= POPUP_PATH + "mc_popup_combat_prefab";
	public const string ASSET_POPUP_GIFT								= POPUP_PATH + "mc_popup_cadeau_ami_prefab_prefab";
	
	public const string ASSET_LOADING_SCREEN					 		= POPUP_PATH + "mc_loading_prefab";
	
	public const string HUD_PATH										= "chicken_hud/";
	
	public const string ASSET_HUD_FIGHT									= HUD_PATH + "mc_hud_prefab";
	public const string ASSET_HUD_FIGHT_WEAPON							= HUD_PATH + "CLIPS_mc_weapons_scale";
	
    
	// decor
	public const string DECOR_FOREGROUND_TAG							= "fg";
	
	/// <summary>
	/// Zero-based: index 0 holds the decor_01 path and index 4 the decor_05 path, and any index
	/// outside 0..4 throws IndexOutOfRangeException.
	/// </summary>
	public static readonly string[] ASSET_DECOR_TAB =
	{
		"decor_01/mc_decor_01",
		"decor_02/mc_decor_02",
		"decor_03/mc_decor_02",
		"decor_04/mc_decor_04",
		"decor_05/mc_decor_05"	
	};
	
	/// <summary>
	/// Read only through IsMenuIntegrated, where order does not matter because lookup uses IndexOf;
	/// menus left out, such as Shop, DailyReward or Options, report false.
	/// </summary>
	public static readonly MenuType[] MenuIntegrated = new MenuType[]
	{
		MenuType.Title,
		MenuType.Evolution,
		MenuType.Poulailler,
		MenuType.Main,
		MenuType.FighterSelection,
		MenuType.WeaponSelection,
		MenuType.Equipements,
		MenuType.Capacites,
		MenuType.Arenes,
		MenuType.AppStore,
		MenuType.AppStore2,
		MenuType.Bonus,
		MenuType.SeedsWindow,
		MenuType.Training,
		MenuType.FightingPage,
		MenuType.ChargementCombat,
		MenuType.ConnectionPage,
		MenuType.CreateUser,
		MenuType.LeaderBoard,
		MenuType.ChallengeFriends,
		MenuType.ChickenBTChallenge,
		MenuType.ChickenBTConnection,
		MenuType.FriendsPage,
		MenuType.GiftPage,
		MenuType.CreateAssociate,
		MenuType.Credits,
		MenuType.PillsWindow,
		MenuType.Tournament,
		MenuType.MiniGame_1,
		MenuType.MiniGame_2,
		MenuType.MoreApps,
		MenuType.Chat,
		MenuType.Rules
	};
	
	/// <summary>
	/// Popup counterpart of MenuIntegrated; Tips, None and Ask (its typed answer needs the MEPopup's field) are not listed.
	/// </summary>
	public static readonly PopupType[] PopupIntegrated = new PopupType[]
	{
		PopupType.DeathWarning,
		PopupType.Death,
		PopupType.Custo,
		PopupType.Generic,
		PopupType.Alert,
		PopupType.Confirm,
		PopupType.Transition,
		PopupType.Notif,
		PopupType.Load,
		PopupType.Chargement,
		PopupType.Action,
		PopupType.Tuto,
		PopupType.lvlUP,
		PopupType.EvolutionResult,
		PopupType.Victory,
		PopupType.Defeat,
		PopupType.EclosionEgg,
		PopupType.FightMode,
		PopupType.ChatPopup,
		PopupType.SendChatMsg,
		PopupType.ConfirmPrice,
		PopupType.Gift,
		PopupType.DailyReward,
		PopupType.TrainingResult
	};
	
	/// <summary>
	/// Fight is the only entry, so IsHudIntegrated is true for Fight and false for None.
	/// </summary>
	public static readonly HudType[] HudIntegrated = new HudType[]
	{
	    HudType.Fight
	};
	
	// gray plane color
	public static readonly Color32 COLOR_GRAY_PLANE = new Color (0.0f / 255.0f, 0.0f / 255.0f, 0.0f / 255.0f, 0.3f);
	
	/// <summary>
	/// IndexOf returns -1 when absent, so MenuType.Shop gives -1 and false, while MenuType.Title
	/// gives 0 and true.
	/// </summary>
	public static bool IsMenuIntegrated (MenuType typeMenu)
	{
		return (Array.IndexOf (MenuIntegrated, typeMenu) != -1);
	}
	
	/// <summary>
	/// A null page returns None without a lookup; otherwise the page's name must equal a MenuType
	/// member name exactly, or None comes back.
	/// </summary>
	public static MenuType GetMenuType (MEPage a_page)
	{
		MenuType ret = MenuType.None;
		if (a_page != null)
		{
			GetMenuType (a_page.name,ref ret);
		}
		return ret;
	}
	
	/// <summary>
	/// None comes back both for an unknown name and for the name "None", so this overload cannot
	/// tell the two apart; the bool overload can.
	/// </summary>
	public static MenuType GetMenuType (string name)
	{
		MenuType ret = MenuType.None;
		GetMenuType (name,ref ret);
		return ret;
	}
	
	/// <summary>
	/// Returns false for a null page and leaves menuTypeOut untouched, so a default the caller set
	/// beforehand survives a failed lookup.
	/// </summary>
	public static bool GetMenuType (MEPage a_page, ref MenuType menuTypeOut)
	{
		if (a_page != null)
		{
			return GetMenuType (a_page.name, ref menuTypeOut);
		}
		return false;
	}
	
	/// <summary>
	/// Walks Enum.GetValues in value order, which here is declaration order, using ordinal,
	/// case-sensitive string equality: "main" does not match Main, and a null name matches nothing
	/// and returns false.
	/// </summary>
	public static bool GetMenuType (string menuTypeName, ref MenuType menuTypeOut)
	{
		foreach (MenuType menuType in Enum.GetValues (typeof(MenuType)))
		{
			if (menuTypeName == menuType.ToString ())
			{
				menuTypeOut = menuType;
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same IndexOf test as IsMenuIntegrated, applied to PopupIntegrated; Tips, for instance,
	/// yields -1 and so false.
	/// </summary>
	public static bool IsPopupIntegrated (PopupType typePopup)
	{
		return (Array.IndexOf (PopupIntegrated, typePopup) != -1);
	}
	
	// GetPopupType
	public static PopupType GetPopupType (MEPopup a_popup)
	{
		// Looks up by the popup's type field, whereas the page lookup uses the name; a null popup
		// returns None.
		PopupType ret = PopupType.None;
		if (a_popup != null)
		{
			GetPopupType (a_popup.type,ref ret);
		}
		return ret;
	}
	
	/// <summary>
	/// Goes through the member name, so an MEPopupType member with no same-named PopupType member
	/// becomes None.
	/// </summary>
	public static PopupType GetPopupType (MEPopupType mePopupType)
	{
		PopupType ret = PopupType.None;
		GetPopupType (mePopupType,ref ret);
		return ret;
	}
	
	public static PopupType GetPopupType(string popupName)
    {
        PopupType ret = PopupType.None;
        GetPopupType(popupName, ref ret);
        return ret;
    }
	
	/// <summary>
	/// False for a null popup, with popupTypeOut left as the caller set it.
	/// </summary>
	public static bool GetPopupType (MEPopup a_popup, ref PopupType popupTypeOut)
	{
		if (a_popup != null)
		{
			return GetPopupType (a_popup.type, ref popupTypeOut);
		}
		return false;
	}
	
	public static bool GetPopupType (MEPopupType mePopupType, ref PopupType popupTypeOut)
	{
		// Converting to text first matches the two enums by name instead of by numeric value, so
		// their member order may differ without breaking the mapping.
		return GetPopupType (mePopupType.ToString (), ref popupTypeOut);
	}
	
	/// <summary>
	/// Same exact-name scan as the MenuType version; since enum member names are unique, at most
	/// one member can match.
	/// </summary>
	public static bool GetPopupType (string popupName, ref PopupType popupTypeOut)
	{
		foreach (PopupType popup in Enum.GetValues (typeof(PopupType)))
		{
			if (popupName == popup.ToString ())
			{
				popupTypeOut = popup;
				return true;
			}
		}
		return false;
	}
   
	public static bool IsHudIntegrated(HudType typeHud)
	{
	    return (Array.IndexOf(HudIntegrated, typeHud) != -1);
	}
	
	/// <summary>
	/// Falls back to None when hudName matches no member.
	/// </summary>
	public static HudType GetHudType(string hudName)
	{
	    HudType ret = HudType.None;
	    GetHudType(hudName, ref ret);
	    return ret;
	}
	
	/// <summary>
	/// Same scan over HudType; on a miss, hudTypeOut keeps its prior value.
	/// </summary>
	public static bool GetHudType(string hudName, ref HudType hudTypeOut)
	{
	    foreach (HudType hud in Enum.GetValues(typeof(GUIConstants.HudType)))
	    {
	        if (hudName == hud.ToString())
	        {
	            hudTypeOut = hud;
	            return true;
	        }
	    }
	    return false;
	}
}
