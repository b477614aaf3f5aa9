/*
 * A scene-wide singleton that sends each navigation request to one of two menu systems. Menus,
 * popups and HUDs that GUIConstants marks as integrated go through MenuManager, PopupManager and
 * HudManager. Other menus go to MEMenu. The static bulky camera is turned on when an integrated
 * menu or popup opens, and turned off by the close and switch paths once nothing integrated needs
 * it. The class also keeps per-type registries of GUIElemBase elements, of GUIConfig entries
 * applied to them, and of GUIButton instances keyed by menu and name.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUIManager : MonoBehaviour
{
    public enum GUI_ELEM_TYPE
    {
        NONE,
    }

    public enum fightFlow
    {
        FightFlowAlone,
        FightFlowFriend,
        FightFlowTournament,
        FightFlowBlueTooth,
    };

    public const string BTN_SHOP_NEW = "btn_new";
    public const string BTN_SHOP_SURGERY = "btn_surgery";
    public const string BTN_SHOP_CLOTHES = "btn_clothes";
    public const string BTN_SHOP_FEEDING = "btn_feeding";
    public const string BTN_SHOP_FURNITURES = "btn_furnitures";
    public const string BTN_SHOP_HAIRSTYLE = "btn_hairstyle";
    public const string BTN_SHOP_KITS = "btn_kit";
    public const string BTN_SHOP_MENINGREY = "btn_meningrey";
    public const string BTN_SHOP_WORKS = "btn_build";
    public const string BTN_SHOP_SKILLS = "btn_skills";    

    public enum TOOLTIP
    {
        ToolTipItemDesc = 0,
		ToolTip1Left,
		ToolTip1Right,
		ToolTip1Top,
		ToolTip1Bottom,
		ToolTip2Top,
		ToolTip2Bottom,
		TotalToolTip
 	}

	private static GUIManager m_instance = null;
	public static GUIManager Instance { get { return m_instance; } }
    
    /// <summary>
    /// These four fields are created in Awake, so they are null until Awake has run.
    /// </summary>
    private List<uint> m_itemIdAuthorizedShop = null;
    private bool m_lockAllItem = false;
    /// <summary>
    /// Parallel to m_stateBtn: the index of a button tag in a menu's locked list selects the state
    /// name at the same index in m_stateBtn.
    /// </summary>
    private Dictionary<GUI_ELEM_TYPE, List<string>> m_listLockedBtns = null;
    private Dictionary<GUI_ELEM_TYPE, List<string>> m_stateBtn = null;

	private Dictionary<GUI_ELEM_TYPE, List<GUIElemBase>> m_listGuiElem = new Dictionary<GUI_ELEM_TYPE, List<GUIElemBase>>();
	private Dictionary<GUI_ELEM_TYPE, List<GUIConfig>> m_listGuiConfig = new Dictionary<GUI_ELEM_TYPE, List<GUIConfig>>();
    /// <summary>
    /// The lookup goes menu type, then button name, then a list, so several GUIButton instances can
    /// share one name within a menu.
    /// </summary>
    private Dictionary<GUI_ELEM_TYPE, Dictionary<string, List<GUIButton>>> m_menuGUIButtonList = null;
	
	private bool m_isRingSelectionEnable = true;
	private Dictionary<uint, bool> m_isItemRingSelectionEnable = new Dictionary<uint, bool>();
	private Dictionary<uint, bool> m_isItemRemovable = new Dictionary<uint, bool>();
	
	private List<uint> m_listItemToShow = null;

	private Dictionary<string, string> m_unityLangToLang = null;

	private bool m_clickOnTrashAuthorized = true;
    private bool m_grabPerfectManAuthorized = true;
		
	
	/// <summary>
	/// Reuses the GameObject named BEScene and its GUIManager if they exist, and creates either one
	/// otherwise. Awake never assigns m_instance, so Instance stays null until this has been
	/// called.
	/// </summary>
	public static void InitInstance()
	{
		if (null == m_instance)
		{
			GameObject go = GameObject.Find("BEScene");
			if (null == go) { go = new GameObject("BEScene"); }
			m_instance = go.GetComponent<GUIManager>();
			if (null == m_instance) { m_instance = go.AddComponent<GUIManager>(); }
		}
	}
	
	/// <summary>
	/// Awake replaces this array with a new zeroed one, so any values serialized on the component
	/// are lost at startup.
	/// </summary>
	public int[] m_fightFlowData= new int[4];
    public fightFlow m_fightingFlow;

	private void Awake()
	{
        m_itemIdAuthorizedShop = new List<uint>();
        m_lockAllItem = false;
        m_listLockedBtns = new Dictionary<GUI_ELEM_TYPE, List<string>>();
        m_stateBtn = new Dictionary<GUI_ELEM_TYPE, List<string>>();
        m_menuGUIButtonList = new Dictionary<GUI_ELEM_TYPE, Dictionary<string, List<GUIButton>>>();
        m_listItemToShow = new List<uint>();
		m_fightFlowData = new int[4];

		// FindGameObjectWithTag only finds active objects, so an active object tagged BulkyCamera
		// must exist when Awake runs. The camera starts hidden until an integrated menu or popup
		// opens.
		m_bulkyCamera = GameObject.FindGameObjectWithTag("BulkyCamera");
		m_bulkyCamera.SetActive(false);

        // The system language name is looked up in Const.unityLanguages, and the match's index
        // selects the code at the same position in Const.languagesDiminutif. If nothing matches,
        // index stays -1 and the language is left unchanged.
        int index = -1;

        for (int i = 0; i < Const.unityLanguages.Length; i++)
        {
            if (Const.unityLanguages[i] == Application.systemLanguage.ToString())
            {
                index = i;
                break;
            }
        }

        if (index >= 0)
        {
            setLanguage(Const.languagesDiminutif[index]);
        }
	}
	
	/// <summary>
	/// Static so the static navigation methods can reach it. It is shared by every GUIManager, and
	/// the last Awake to run sets it.
	/// </summary>
	private static GameObject m_bulkyCamera;
	
	/// <summary>
	/// Remplace la Langue actuel de l'application pour cette que l'utilsateur a paramétré dans ses options
	/// </summary>
	public void setLanguage(string _language)
	{
		// Only the first two characters are passed on, so "fr_FR" becomes "fr". A string shorter
		// than two characters makes Substring throw.
		string lang = _language.Substring(0, 2);
		
		BulkyPix.Unity.UTextManager.SetLanguage(lang);
	}
	
	/// <summary>
	/// Définit la devise courante
	/// </summary>
	public void setCurrency(string _currency)
	{
		ChickenManager.Instance.Currency = _currency;
	}
	
	public void returnOfFacebookFriend(string param)
	{
	}
	
	/// <summary>
	/// Gets if btn lock.
	/// </summary>
	/// <returns>
	/// string.Empty si la btn n'est pas dans la liste de lock, dans le cas contraire le nom de l'objet state
	/// </returns>
	/// <param name='_menuBtn'>
	/// _menuBtn.
	/// </param>
	/// <param name='_tagBtn'>
	/// _tagBtn.
	/// </param>
	public string IsBtnLock(GUI_ELEM_TYPE _menuBtn, string _tagBtn)
	{
		// Returns an empty string when the menu has no locked list or the tag is not in it.
		// Otherwise it returns the state at the matching index, which requires m_stateBtn for that
		// menu to be at least as long.
		string stateSet = string.Empty;
		if(m_listLockedBtns.ContainsKey(_menuBtn))
		{
			int index = m_listLockedBtns[_menuBtn].IndexOf(_tagBtn);
			if(index > -1) 
            {
                stateSet = m_stateBtn[_menuBtn][index];
            }
		}
		return stateSet;
	}
    /// <summary>
    /// Adding a button to the list. it's for save the key and trigger when click
    /// </summary>
    /// <param name='_guiButton'></param>
    public void AddButton(GUIButton _guiButton)
    {
        // Both dictionary levels are created on first use, and the Contains check keeps one
        // instance from being registered twice under the same name.
        if (!m_menuGUIButtonList.ContainsKey(_guiButton.menu))
        {
            m_menuGUIButtonList.Add(_guiButton.menu ,new Dictionary<string, List<GUIButton>>());
        }
        if (!m_menuGUIButtonList[_guiButton.menu].ContainsKey(_guiButton.buttonName))
        {
            m_menuGUIButtonList[_guiButton.menu].Add(_guiButton.buttonName, new List<GUIButton>());
        }

        if (!m_menuGUIButtonList[_guiButton.menu][_guiButton.buttonName].Contains(_guiButton))
        {
            m_menuGUIButtonList[_guiButton.menu][_guiButton.buttonName].Add(_guiButton);
        }
    }
    /// <summary>
    /// Removes the saved button.
    /// </summary>
    /// <param name='_guiButton'></param>
    public void RemoveButton(GUIButton _guiButton)
    {
        // An empty name entry is removed so GetButton returns null rather than an empty list. The
        // menu-level dictionary is kept even when it becomes empty.
        if (m_menuGUIButtonList.ContainsKey(_guiButton.menu) &&
            m_menuGUIButtonList[_guiButton.menu].ContainsKey(_guiButton.buttonName))
        {
            m_menuGUIButtonList[_guiButton.menu][_guiButton.buttonName].Remove(_guiButton);
            if (m_menuGUIButtonList[_guiButton.menu][_guiButton.buttonName].Count == 0)
            {
                m_menuGUIButtonList[_guiButton.menu].Remove(_guiButton.buttonName);
            }
        }
    }
    public List<GUIButton> GetButton(GUI_ELEM_TYPE _menuID, string _name)
    {
        if (m_menuGUIButtonList.ContainsKey(_menuID) &&
            m_menuGUIButtonList[_menuID].ContainsKey(_name)) 
        {
            // The registry's own list is returned, not a copy, so changes made to it by the caller
            // change the registry.
            return m_menuGUIButtonList[_menuID][_name];
        }
        return null;
    }

	public void AddGuiElem(GUIElemBase _guiElem)
	{
		// Elements of type NONE are ignored. Only configs already registered are applied here;
		// configs added later reach this element only through UpdateGuiElems.
		if(_guiElem != null && _guiElem.guiType != GUI_ELEM_TYPE.NONE)
		{
			if(!m_listGuiElem.ContainsKey(_guiElem.guiType))
			{
				m_listGuiElem.Add(_guiElem.guiType, new List<GUIElemBase>());
			}
			m_listGuiElem[_guiElem.guiType].Add(_guiElem);
			UpdateGuiElem(_guiElem);
		}
	}
	
	public void RemoveGuiElem(GUIElemBase _guiElem)
	{
		// The type's list is kept even when it becomes empty.
		if(m_listGuiElem.ContainsKey(_guiElem.guiType))
		{
			m_listGuiElem[_guiElem.guiType].Remove(_guiElem);
		}
	}
	
	public void UpdateGuiElem(GUIElemBase _guiElem)
	{
		// An element with no guiMovieClip gets nothing applied. Configs are applied in the order
		// they were added.
		if(_guiElem!= null && _guiElem.guiMovieClip != null && _guiElem.guiType != GUI_ELEM_TYPE.NONE &&
		  m_listGuiConfig.ContainsKey(_guiElem.guiType))
		{
			List<GUIConfig> listGuiConfig = m_listGuiConfig[_guiElem.guiType];
			if(listGuiConfig != null)
			{
				foreach(GUIConfig guiConfig in listGuiConfig)
				{
					_guiElem.ApplyConfig(guiConfig);
				}
			}
		}
	}
	
	/// <summary>
	/// Re-applies every registered config to every registered element, so it is the way to push
	/// config changes made after elements were added.
	/// </summary>
	public void UpdateGuiElems()
	{
		foreach(KeyValuePair<GUI_ELEM_TYPE, List<GUIElemBase>> pair in m_listGuiElem)
		{
			foreach(GUIElemBase guiElem in pair.Value)
			{
				UpdateGuiElem(guiElem);
			}
		}
	}
	
	public void AddGuiConfig(GUIConfig _guiConfig)
	{
		if(_guiConfig == null)
		{
			return;
		}
		
		// Duplicates are not checked, so a config added twice is applied twice, and
		// RemoveGuiConfig then removes only its first occurrence.
		if(!m_listGuiConfig.ContainsKey(_guiConfig.guiType))
		{
			m_listGuiConfig.Add(_guiConfig.guiType, new List<GUIConfig>());
		}
		m_listGuiConfig[_guiConfig.guiType].Add(_guiConfig);
	}

	public void RemoveGuiConfig(GUIConfig _guiConfig)
	{
		if(_guiConfig == null)
		{
			return;
		}
		
		if(m_listGuiConfig.ContainsKey(_guiConfig.guiType))
		{
			m_listGuiConfig[_guiConfig.guiType].Remove(_guiConfig);
		}
	}

	//--------------------------------------------
	// MEInterfaces
	
	public bool IsBulkyMenuDisplayed()
	{
		return MenuManager.instance.currentInterface != null;
	}
	
	//--------------------------------------------
	// MExplode Menu
	
	/// <summary>
	/// Returns true if there is any MExplode popup
	/// </summary>
	public bool IsPopupDisplayed()
	{
		// True if either MEMenu has a popup open or PopupManager shows an integrated popup.
		return MEMenu.IsPopUpActive() || PopupManager.instance.currentInterface != null;
	}
	
	//--------------------------------------------
	// MEInterfaces
	
	/// <summary>
	/// Returns true if an MEInterface is displayed
	/// </summary>
	public bool IsHudDisplayed()
	{
		return HudManager.instance.currentInterface != null;
	}

	//--------------------------------------------
	// MExplode Loading screen
	
	/// <summary>
	/// Returns true is there is a loading screen displayed
	/// </summary>
	public bool IsLoadingScreen()
	{
		return LoadingManager.instance.IsLoading;
	}

    public static void askToCloseCurrentMenu()
    {
        if (MenuManager.instance.currentInterface != null)
        {
            MenuManager.instance.currentInterface.askToClose();
        }
    }

	//--------------------------------------------
	// Goto Menu
	
	/// <summary>
	/// Opens a Bulky menu
	/// </summary>
	/// <param name='_typeMenu'>
	/// Type menu.
	/// </param>
	public static void GotoMenuBulky(GUIConstants.MenuType _typeMenu, int _delay = 0, params object[] _parameters)
	{
		// The order matters: the MEMenu menu closes first, and the unload event must fire while
		// MenuManager still holds the old interface, because after GoToMenu its currentInterface
		// is the new menu.
		MEMenu.CloseCurrentMenu();
		
		m_bulkyCamera.SetActive(true);
		
		// The screen left and the screen opened raise the page events, as MEMenu's pages do.
		UnloadBulkyPage();
		MenuManager.instance.GoToMenu(_typeMenu, _parameters);
		MEMenu.Instance.OnPageLoad(_typeMenu.ToString());
	}
	
	// The Bulky screen being left raises the page unload event, named after its menu type.
	private static void UnloadBulkyPage()
	{
		// The interface ID is cast back to MenuType so the unload name uses the same form as the
		// name passed to OnPageLoad.
		if (MenuManager.instance.currentInterface != null) MEMenu.Instance.OnPageUnload(((GUIConstants.MenuType)MenuManager.instance.currentInterface.interfaceID).ToString());
	}
	
	/// <summary>
	/// Opens a menu Bulky or MExplode depending on the info GUIConstantsGetMenuType
	/// </summary>
	public static void GotoMenu(GUIConstants.MenuType _typeMenu, params object[] _parameters)
	{
		if(_typeMenu == GUIConstants.MenuType.None)
		{
			return;
		}
		
		// A menu type whose name also parses as an integrated PopupType opens as a popup, and no
		// menu switch happens.
		if (OpenPopupBulky(_typeMenu.ToString()))
		{
			// Popup opened
			return;
		}
		
		// Menu flow bookkeeping runs before either branch, so it is recorded for both integrated
		// and MEMenu targets.
		MenuManager.instance.ManageMenuIDFlow(_typeMenu);

        if(GUIConstants.IsMenuIntegrated(_typeMenu))
		{
			GotoMenuBulky(_typeMenu, 0, _parameters);
		}
		else
		{
			GotoMenuMorphee (_typeMenu.ToString());
		}
	}
	
	/// <summary>
	/// An unknown page name leaves menuType at None, which is still passed to ManageMenuIDFlow; the
	/// page then opens in MEMenu under its raw name. For example, "X" takes the
	/// GotoMenuMorphee("X") path.
	/// </summary>
	public static void GotoMenu(string _namePage, int _delay = 0)
	{
		if (OpenPopupBulky(_namePage))
		{
			// Popup opened
			return;
		}
		
		GUIConstants.MenuType menuType = GUIConstants.MenuType.None;
		bool isIntegratedInBulky = false;
		if(GUIConstants.GetMenuType(_namePage, ref menuType))
		{
			isIntegratedInBulky = GUIConstants.IsMenuIntegrated(menuType);
		}

		MenuManager.instance.ManageMenuIDFlow(menuType);
		
		if(isIntegratedInBulky)
		{
			GotoMenuBulky(menuType, _delay);
		}
		else
		{
			GotoMenuMorphee(_namePage, _delay);
		}
	}
	
	public static void GotoMenu(MEPage _page, int _delay = 0)
	{
		GotoMenu(_page.name, _delay);
	}
	
	private static void GotoMenuMorphee(string _menuName, int _delay = 0) 
	{
		// The integrated menu raises its unload event and is closed first. The camera stays on if
		// an integrated popup is still showing, since that popup needs it.
		UnloadBulkyPage();
		MenuManager.instance.CloseCurrentInterface();

		if(PopupManager.instance.currentInterface == null)
		{ 
			m_bulkyCamera.SetActive(false);
		}

		MEMenu.GotoMenuMorphee(_menuName);
	}
	private static void GotoMenuMorphee(MEPage _page, int _delay = 0) 
	{
		GotoMenuMorphee(_page.name, _delay);
	}
    public static void GotoMenu(int _pageId)
    {
        // Unlike the name overloads, this one neither closes the integrated menu nor raises its
        // unload event. It only hides the camera when no integrated menu or popup is showing.
        if (PopupManager.instance.currentInterface == null && MenuManager.instance.currentInterface == null)
        {
            m_bulkyCamera.SetActive(false);
        }
        MEMenu.GotoMenuMorphee(_pageId);
    }

    public static bool IsScreenLocked
    {
        set
        {
            // With no active MEMenu page the setter does nothing and the getter reports false.
            if (MEMenu.pageActive != null)
            {
                MEMenu.pageActive.isScreenLocked = value;
            }
        }

        get
        {
            if (MEMenu.pageActive != null)
            {
                return MEMenu.pageActive.isScreenLocked;
            }

            return false;
        }
    }

	/// <summary>
	/// Go to previous menu if possible
	/// </summary>
	public static void GoBackMenu()
	{
		if (MenuManager.instance.IsBackInterface())
		{
			// Going through GotoMenu means the popup check and flow bookkeeping apply to the back
			// target as well.
			GotoMenu((GUIConstants.MenuType)MenuManager.instance.GetBackInterfaceID());
		}
	}
	
	public static GUIConstants.MenuType GetPreviousMenu()
	{
		return (GUIConstants.MenuType)MenuManager.instance.previousInterfaceID;
	}
	
    
	//--------------------------------------------
	// Open/Close Popup
	public static bool OpenPopupBulky(string _name, bool _immediateAfter = false, params object[] _parameters)
	{
		// Returns false when the name is not a PopupType or that type is not integrated; callers
		// such as GotoMenu then treat the request as not handled.
		GUIConstants.PopupType popupType = GUIConstants.PopupType.None;
		if (GUIConstants.GetPopupType(_name, ref popupType))
		{
			return OpenPopupBulky(popupType, _immediateAfter, _parameters);
		}
		return false;
	}
	
	public static bool OpenPopupBulky(GUIConstants.PopupType _popupType, bool _immediateAfter = false, params object[] _parameters)
	{
		if (GUIConstants.IsPopupIntegrated(_popupType))
		{
			m_bulkyCamera.SetActive(true);
			PopupManager.instance.AddInterface((int)_popupType, _immediateAfter, _parameters);
			return true;
		}
		return false;
	}
	
	
	public static bool OpenPopup(MEPopupType _MEPopupType, bool _immediateAfter = false, params object[] _parameters)
	{
		return OpenPopup(_MEPopupType.ToString(), _immediateAfter, _parameters);
	}
	
	public static bool OpenPopup(string _name, bool _immediateAfter = false, params object[] _parameters)
	{
		GUIConstants.PopupType popupType = GUIConstants.PopupType.None;
		if (GUIConstants.GetPopupType(_name, ref popupType))
		{
			return OpenPopup(popupType, _immediateAfter, _parameters);
		}
		return false;
	}
	
	/// <summary>
	/// Returns true only when the popup was handed to PopupManager.
	/// </summary>
	public static bool OpenPopup(GUIConstants.PopupType _popupType, bool _immediateAfter = false, params object[] _parameters)
	{
		bool isIntegratedInBulky = GUIConstants.IsPopupIntegrated(_popupType);
		
		if (isIntegratedInBulky)
		{
			return OpenPopupBulky(_popupType, _immediateAfter, _parameters);
		}
		else
		{
			return OpenPopupMorphee(_popupType, _parameters);
		}
	}
	
	public static bool OpenPopupMorphee(GUIConstants.PopupType _popupType, params object[] _parameters)
	{
		return false;
	}
	
	public static void ClosePopup(string _name)
	{
		PopupManager.instance.CloseInterface((int)GUIConstants.GetPopupType(_name));
		// The camera stays on if either manager still shows an interface, or if MenuManager has
		// one waiting to open.
		if(PopupManager.instance.currentInterface == null && MenuManager.instance.currentInterface == null && (MenuManager.instance.IsInterfaceWaiting == false))
		{
			m_bulkyCamera.SetActive(false);
		}
	}
	
	//--------------------------------------------
	// Open/Close Huds
	public static void CloseHud(string _name)
	{
		CloseHud(GUIConstants.GetHudType(_name));
	}
	
	public static void CloseHud(GUIConstants.HudType _hudType)
	{
		HudManager.instance.CloseInterface((int)_hudType);
	}

	/// <summary>
	/// A non-integrated HUD type returns null, and opening a HUD never changes the bulky camera.
	/// </summary>
	public static InterfaceBase OpenHud(GUIConstants.HudType _hudType, params object[] _parameters)
	{
		if (GUIConstants.IsHudIntegrated(_hudType))
		{
			return HudManager.instance.OpenInterface((int)_hudType, false, _parameters);
		}
		return null;
	}
}
