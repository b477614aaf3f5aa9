/*
 * Creates the menu component for a requested menu type and gives shared access to one MenuManager.
 * InterfaceFactory maps a menu type ID to a MenuBase subclass and adds it as a component to the
 * given object. GoToMenu opens a menu through the inherited OpenInterface and returns it as
 * MenuBase. The instance property finds or creates a "BEMenu" object and its MenuManager on first
 * use, and Start makes the scene's instance the shared one.
 */
using UnityEngine;

public class MenuManager : InterfaceManager
{
  private static MenuManager _instance;
  public GameObject m_chickenDisplayerPlayer;
  public GameObject m_chickenDisplayerOpponent;

  public static MenuManager instance
  {
    get
    {
      // On first access it finds the "BEMenu" object, creates it if missing, then reuses its
      // MenuManager or adds one.
      if (_instance == null)
      {
        GameObject go = GameObject.Find("BEMenu");
        if (go == null)
        {
          go = new GameObject("BEMenu");
        }
        _instance = go.GetComponent<MenuManager>();
        if (_instance == null)
        {
          _instance = go.AddComponent<MenuManager>();
        }
      }
      return _instance;
    }
  }

  private void Start()
  {
    // Start replaces whatever instance the property had found or created with this one.
    _instance = this;
  }

  public override InterfaceBase InterfaceFactory(int interfaceID, GameObject interfaceObj)
  {
    // Returns null for a null object or an ID the base check rejects; types with no case below
    // also return null.
    if (interfaceObj == null || !IsValidInterfaceID(interfaceID))
    {
      return null;
    }

    GUIConstants.MenuType type = (GUIConstants.MenuType)interfaceID;
    MenuBase interfaceToReturn = null;

    switch (type)
    {
      case GUIConstants.MenuType.Title:
        interfaceToReturn = interfaceObj.AddComponent<MenuTitle>();
        break;

      case GUIConstants.MenuType.Evolution:
        interfaceToReturn = interfaceObj.AddComponent<MenuEvolution>();
        break;

      case GUIConstants.MenuType.Poulailler:
        interfaceToReturn = interfaceObj.AddComponent<MenuPoulailler>();
        break;

      // Several types map to one class, such as these four to MenuEcranPerso; the seeds, pills and
      // laboratory windows, the Bluetooth types, the friends and gift pages and both mini-games
      // are shared the same way.
      case GUIConstants.MenuType.Main:
      case GUIConstants.MenuType.Arenes:
      case GUIConstants.MenuType.ChallengeFriends:
      case GUIConstants.MenuType.Equipements:
        interfaceToReturn = interfaceObj.AddComponent<MenuEcranPerso>();
        break;

      case GUIConstants.MenuType.FighterSelection:
        interfaceToReturn = interfaceObj.AddComponent<MenuFighterSelection>();
        break;

      case GUIConstants.MenuType.Capacites:
        interfaceToReturn = interfaceObj.AddComponent<MenuCapacity>();
        break;

      case GUIConstants.MenuType.AppStore:
        interfaceToReturn = interfaceObj.AddComponent<MenuBuyMoney>();
        break;

      case GUIConstants.MenuType.SeedsWindow:
        interfaceToReturn = interfaceObj.AddComponent<MenuSeedsPills>();
        break;

      case GUIConstants.MenuType.PillsWindow:
      case GUIConstants.MenuType.Laboratory:
        interfaceToReturn = interfaceObj.AddComponent<MenuSeedsPills>();
        break;

      case GUIConstants.MenuType.ChargementCombat:
        interfaceToReturn = interfaceObj.AddComponent<MenuFightLoading>();
        break;

      case GUIConstants.MenuType.FightingPage:
        interfaceToReturn = interfaceObj.AddComponent<MenuFightingPage>();
        break;

      case GUIConstants.MenuType.Training:
        interfaceToReturn = interfaceObj.AddComponent<MenuTraining>();
        break;

      case GUIConstants.MenuType.ConnectionPage:
        interfaceToReturn = interfaceObj.AddComponent<MenuLogIn>();
        break;

      case GUIConstants.MenuType.CreateUser:
        interfaceToReturn = interfaceObj.AddComponent<MenuCreateAccount>();
        break;

      case GUIConstants.MenuType.LeaderBoard:
        interfaceToReturn = interfaceObj.AddComponent<MenuLeaderBoard>();
        break;

      case GUIConstants.MenuType.ChickenBTChallenge:
      case GUIConstants.MenuType.ChickenBTConnection:
        interfaceToReturn = interfaceObj.AddComponent<MenuBluetooth>();
        break;

      case GUIConstants.MenuType.FriendsPage:
      case GUIConstants.MenuType.GiftPage:
        interfaceToReturn = interfaceObj.AddComponent<MenuFriendsFacebook>();
        break;

      case GUIConstants.MenuType.CreateAssociate:
        interfaceToReturn = interfaceObj.AddComponent<MenuFacebookLink>();
        break;

      case GUIConstants.MenuType.Credits:
        interfaceToReturn = interfaceObj.AddComponent<MenuCredits>();
        break;

      case GUIConstants.MenuType.Tournament:
        interfaceToReturn = interfaceObj.AddComponent<MenuTournament>();
        break;

      case GUIConstants.MenuType.Bonus:
        interfaceToReturn = interfaceObj.AddComponent<MenuFreeMoney>();
        break;

      case GUIConstants.MenuType.MiniGame_1:
      case GUIConstants.MenuType.MiniGame_2:
        interfaceToReturn = interfaceObj.AddComponent<MenuMiniGame>();
        break;

      case GUIConstants.MenuType.MoreApps:
        interfaceToReturn = interfaceObj.AddComponent<MenuMoreApps>();
        break;

      case GUIConstants.MenuType.Chat:
        interfaceToReturn = interfaceObj.AddComponent<MenuChat>();
        break;

      case GUIConstants.MenuType.WeaponSelection:
        interfaceToReturn = interfaceObj.AddComponent<MenuPrepareFight>();
        break;

      case GUIConstants.MenuType.Rules:
        interfaceToReturn = interfaceObj.AddComponent<MenuRules>();
        break;
    }

    return interfaceToReturn;
  }

  public MenuBase GoToMenu(GUIConstants.MenuType menuType, params object[] parameters)
  {
    var menu = OpenInterface((int)menuType, parameters);

    // A direct cast: a null result stays null, and a non-MenuBase interface throws
    // InvalidCastException.
    return (MenuBase)menu;
  }

  /// <summary>
  /// Empty override, so flow calls made with an int ID do nothing here; ManageMenuIDFlow is the
  /// route to the base flow.
  /// </summary>
  public override void ManageInterfaceIDFlow(int newInterfaceID)
  {
  }

  public void ManageMenuIDFlow(GUIConstants.MenuType menuType)
  {
    // Calls the base explicitly because this class's own override is empty.
    base.ManageInterfaceIDFlow((int)menuType);
  }
}
