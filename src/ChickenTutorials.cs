/*
 * Steps the player through numbered tutorial slides and remembers progress as a pair of profile
 * values, the last slide's type and number, saved on every change. Start maps a saved position
 * onto the point the tutorial should resume from, and LaunchTutoRest reads the pair together with
 * the chicken's growth category to choose the next slide. LaunchTutoSlides starts a coroutine that
 * applies per-slide game effects, records progress and opens a popup whose answer launches the
 * following slide, so each tutorial runs as a chain of slide numbers. A chain stops when a slide's
 * title text is not found or when a first slide's type is no longer active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One inspector entry tying an image to a tutorial type and slide number.
/// </summary>
[System.Serializable]
public class TutoPicture
{
    public TutoType m_type;
    public int m_numSlide;
    public Texture2D m_image;
}

public class ChickenTutorials : MonoBehaviour
{
    /// <summary>
    /// Types whose first slide may still be shown this session; a type is removed once one of its
    /// slides is displayed.
    /// </summary>
    public List<TutoType> m_activeTutos = new List<TutoType>();
    /// <summary>
    /// Invoked with a running counter each time a slide popup is opened.
    /// </summary>
    public static System.Action<int> callBackTutoStep = null;
    public MEPage m_challengeFriendPage;

    public List<TutoPicture> pictureList = new List<TutoPicture>();

    #region getter & setter
    private static ChickenTutorials m_instance = null;
    public static ChickenTutorials Instance
    {
        get { return m_instance; }
        set
        {
            if (m_instance == null)
                m_instance = value;
        }
    }
    /// <summary>
    /// Reads the saved type as an int; when the profile value is missing or not a number it stores
    /// -1 and returns -1.
    /// </summary>
    public static int LastSlideType
    {
        get
        {
            int value;
            if (int.TryParse(MEProfile.GetCustom("LastSlideType"), out value))
                return value;
            else
            {
                LastSlideType = -1;
                return -1;
            }

        }
        set
        {
            // Each write saves the profile immediately.
            MEProfile.SetCustom("LastSlideType", value.ToString());
            MEProfile.Save();
        }
    }
    public static int LastSlideNum
    {
        get
        {
            int value;
            if (int.TryParse(MEProfile.GetCustom("LastSlideNum"), out value))
                return value;
            else
            {
                LastSlideNum = -1;
                return -1;
            }
        }
        set
        {
            MEProfile.SetCustom("LastSlideNum", value.ToString());
            MEProfile.Save();
        }
    }
    #endregion

    private int incremental_id = 0;

    /// <summary>
    /// Every type except APPSTORE starts active; APPSTORE is added only when it is launched.
    /// </summary>
    void Awake()
    {
        Instance = this;
        foreach (TutoType tuto in System.Enum.GetValues(typeof(TutoType)))
            if (tuto != TutoType.APPSTORE)
                m_activeTutos.Add(tuto);
    }

    /// <summary>
    /// Remaps the saved position to a resume point so that LaunchTutoRest picks the right next
    /// slide. Example: ARENA slide 5 fails the &lt; 3 test and passes &lt; 7, so it becomes EQUIP
    /// 3; for a young chicken LaunchTutoRest then launches ARENA 4.
    /// </summary>
    void Start()
    {
        switch ((TutoType)LastSlideType)
        {
            case TutoType.ARENA:
				if(LastSlideNum < 3)
				{
					LastSlideType= (int)TutoType.EVOLVE_YOUNG;
					LastSlideNum = 0;
				}
                else if (LastSlideNum < 7)
                {
                    LastSlideType = (int)TutoType.EQUIP;
                    LastSlideNum = 3;
                }
                else if (LastSlideNum < 11)
                {
                    LastSlideType = (int)TutoType.RETURN_FIRST_FIGHT;
                    LastSlideNum = 7;
                }
                else if (LastSlideNum < 14)
                {
                    LastSlideType = (int)TutoType.EVOLVE_TEEN;
                    LastSlideNum = 1;
                }
                else if (LastSlideNum < 18)
                {
                    LastSlideType = (int)TutoType.EVOLVE_ROOSTER;
                    LastSlideNum = 1;
                }
                break;
            case TutoType.BLUETOOTH:
                if (LastSlideNum < 2)
                {
                    LastSlideType = (int)TutoType.EQUIP;
                    LastSlideNum = 7;
                }
                break;
            case TutoType.CREATE:

                break;
            case TutoType.EQUIP:
				// Example: EQUIP 4 becomes FRIEND_LIST 4, whose LaunchTutoRest entry for a teen
				// chicken launches EQUIP 4 again.
				if(LastSlideNum < 2)
				{
					LastSlideType =(int)TutoType.ARENA;
					LastSlideNum = 3;
				}
				else if(LastSlideNum == 2)
				{
					LastSlideNum = 3;
				}
				else if(LastSlideNum < 7)
				{
					LastSlideType = (int)TutoType.FRIEND_LIST;
					LastSlideNum = 4;
				}
				else if(LastSlideNum < 11)
				{
					LastSlideNum = 11;
				}
                break;
            case TutoType.EVOLVE:

                break;
            case TutoType.EVOLVE_EGG:
			
                break;
            case TutoType.EVOLVE_ROOSTER:
			
                break;
            case TutoType.EVOLVE_TEEN:
			
                break;
            case TutoType.EVOLVE_YOUNG:
			
                break;
            case TutoType.FEED:

                break;
            case TutoType.FRIEND_LIST:
				if(LastSlideNum < 4)
				{
	                LastSlideType = (int)TutoType.INVITE;
	                LastSlideNum = 1;
				}
                break;
            case TutoType.FRIEND_FIGHT:

                break;
            case TutoType.INVITE:
				if(LastSlideNum<1)
				{
                	LastSlideNum = 1;
				}
                break;
            case TutoType.LABO:
				if(LastSlideNum<2)
				{
					LastSlideType = (int) TutoType.ARENA;
					LastSlideNum = 18;
				}
                break;
            case TutoType.LEVEL_UP:

                break;
            case TutoType.MAIN_PAGE:
				if(LastSlideNum < 4)
				{
					LastSlideNum = 0;
					LastSlideType = (int) TutoType.EVOLVE_EGG;
				}
                break;
            case TutoType.MONNAIE:
				if(LastSlideNum<2)
				{
					LastSlideType = (int)TutoType.RETURN_FIRST_FIGHT;
					LastSlideNum = 11;
				}
                break;
            case TutoType.RELOOK:
                // A saved RELOOK position restarts from EVOLVE_YOUNG 0, which for a young chicken
                // leads LaunchTutoRest to launch RELOOK again.
                LastSlideType = (int)TutoType.EVOLVE_YOUNG;
                LastSlideNum = 0;
                break;
            case TutoType.RETURN_FIRST_FIGHT:
				if(LastSlideNum < 6)
				{
	                LastSlideType = (int)TutoType.ARENA;
	                LastSlideNum = 7;
				}
				else if(LastSlideNum < 7)
				{
					LastSlideNum = 7;
				}
				else if (LastSlideNum == 8)
				{
					LastSlideType = (int)TutoType.ARENA;
					LastSlideType = (int)TutoType.ARENA;
				}
				else
				{
					LastSlideNum = 11;
				}
                break;
            case TutoType.TUTO_END:

                break;
        }
    }

    /// <summary>
    /// Returns the image of the first entry matching both the type and the slide number, or null
    /// when none matches.
    /// </summary>
    private Texture2D ReturnSlidePicture(TutoType a_type, int a_numSlide)
    {
        TutoPicture picture;
        try
        {
            picture = pictureList.Find(item => item.m_type == a_type && item.m_numSlide == a_numSlide);
        }
        catch (System.ArgumentNullException)
        {

            return null;
        }
        if(picture!=null)
            return picture.m_image;
        else
            return null;

    }

    bool m_enabled = true;
    public void EnableTutorials(bool a_enable = true)
    {
        m_enabled = a_enable;
    }


    /// <summary>
    /// When disabled nothing happens, not even the APPSTORE activation. A first slide runs only
    /// while its type is active, while later slides run regardless, so a tutorial's opening slide
    /// shows at most once per session, except APPSTORE, which is re-added on every launch.
    /// </summary>
    public void LaunchTutoSlides(TutoType a_type, int a_numSlide = 0)
    {
        if (m_enabled)
        {
            if (a_type == TutoType.APPSTORE)
                m_activeTutos.Add(TutoType.APPSTORE);
            if (a_numSlide == 0 && !m_activeTutos.Contains(a_type))
                return;
            StartCoroutine(LaunchTutoSlidesThread(a_type, a_numSlide));
        }
    }

    /// <summary>
    /// True while the last saved slide type is ARENA.
    /// </summary>
    public bool WaitForTutoRETURN_FIRST_FIGHT()
    {
        return (LastSlideType == (int)TutoType.ARENA);
    }

    /// <summary>
    /// Chooses the next slide from the chicken's category and the saved position; positions with no
    /// entry launch nothing. a_forced matters only for the teen ARENA 14 step, which also requires
    /// a multiplayer fight to be selected.
    /// </summary>
    public void LaunchTutoRest(bool a_forced = false)
    {
        switch (ChickenManager.Instance.CurrentChicken.CATEGORY)
        {
            case Category.EGG:
                switch ((TutoType)LastSlideType)
                {
                    case TutoType.EVOLVE_EGG:
                        Instance.LaunchTutoSlides(TutoType.MAIN_PAGE, 0);
                        break;
                }
                break;
            case Category.YOUNG:

                switch ((TutoType)LastSlideType)
                {
                    case TutoType.EVOLVE_EGG:
                        Instance.LaunchTutoSlides(TutoType.MAIN_PAGE, 0);
                        break;
                    case TutoType.EVOLVE_YOUNG:
                        Instance.LaunchTutoSlides(TutoType.RELOOK, 0);
                        break;
                    case TutoType.ARENA:
                        if (LastSlideNum == 3)
                        {
                            Instance.LaunchTutoSlides(TutoType.EQUIP, 0);
                        }
                        if (LastSlideNum == 7 || LastSlideNum == 11)
                        {
                            // Example: ARENA 7 launches RETURN_FIRST_FIGHT 4 and ARENA 11 launches
                            // RETURN_FIRST_FIGHT 8.
                            Instance.LaunchTutoSlides(TutoType.RETURN_FIRST_FIGHT, LastSlideNum - 3);
                        }
                        break;
                    case TutoType.EQUIP:
                    case TutoType.RETURN_FIRST_FIGHT:
                        if (LastSlideNum == 3 || LastSlideNum == 7)
                        {
                            Instance.LaunchTutoSlides(TutoType.ARENA, LastSlideNum + 1);
                        }
                        else if (LastSlideNum == 11)
                        {
                            Instance.LaunchTutoSlides(TutoType.MONNAIE, 0);
                        }
                        break;
                    case TutoType.MONNAIE:
                        if (LastSlideNum == 2)
                        {
                            Instance.LaunchTutoSlides(TutoType.TUTO_END, 0);
                        }
                        break;
                }
                break;
            case Category.TEEN:
                switch ((TutoType)LastSlideType)
                {
                    case TutoType.EVOLVE_TEEN:
                        Instance.LaunchTutoSlides(TutoType.ARENA, 12);
                        break;
                    case TutoType.ARENA:
                        if (LastSlideNum == 14 && SelectOpponent.Instance.m_currentFightType == FightType.MULTI && a_forced)
                        {
                            Instance.LaunchTutoSlides(TutoType.INVITE, 0);
                        }
                        break;
                    case TutoType.INVITE:
                        if (LastSlideNum == 1)
                        {
                            Instance.LaunchTutoSlides(TutoType.FRIEND_LIST, 0);
                        }
                        break;
                    case TutoType.FRIEND_LIST:
                        if (LastSlideNum == 4)
                        {
                            Instance.LaunchTutoSlides(TutoType.EQUIP, 4);
                        }
                        break;
                    case TutoType.EQUIP:
                        if (LastSlideNum == 7)
                        {
                            // Web player builds skip the BLUETOOTH slides and go straight to
                            // TUTO_END 2.
                            if (!CFMain.Instance.isWebPlayer())
                                Instance.LaunchTutoSlides(TutoType.BLUETOOTH, 0);
                            else
                                Instance.LaunchTutoSlides(TutoType.TUTO_END, 2);
                        }
                        break;
                    case TutoType.BLUETOOTH:
                        if (LastSlideNum == 2)
                        {
                            Instance.LaunchTutoSlides(TutoType.TUTO_END, 2);
                        }
                        break;
                }
                break;
            case Category.ROOSTER:
                switch ((TutoType)LastSlideType)
                {
                    case TutoType.EVOLVE_ROOSTER:
                        Instance.LaunchTutoSlides(TutoType.ARENA, 15);
                        break;
                    case TutoType.ARENA:
                        if (LastSlideNum == 18)
                        {
                            Instance.LaunchTutoSlides(TutoType.LABO, 0);
                        }
                        break;
                    case TutoType.LABO:
                        if (LastSlideNum == 2)
                        {
                            Instance.LaunchTutoSlides(TutoType.TUTO_END, 4);
                        }
                        break;
                }

                break;
        }
    }

    /// <summary>
    /// Waits for the end of the frame, resolves EVOLVE to the category-specific type, applies the
    /// slide's side effects, then builds the text keys and shows the popup. Progress is recorded
    /// before the title check, so a slide whose title is missing still moves the saved position.
    /// </summary>
    IEnumerator LaunchTutoSlidesThread(TutoType a_type, int a_numSlide = 0)
    {
        yield return new WaitForEndOfFrame();
        float time = 0;
        bool displayTuto = true;

        if (a_type == TutoType.EVOLVE)
            a_type = (TutoType)System.Enum.Parse(typeof(TutoType), a_type + "_" + ChickenManager.Instance.CurrentChicken.CATEGORY);

        switch (a_type)
        {
            case TutoType.EQUIP:
                if (a_numSlide == 1)
                {
					// Raises low money to at least 1000 and never lowers it: 400 becomes 1000,
					// 1500 stays 1500.
					ChickenManager.SetLowMoney(Mathf.Max(1000, ChickenManager.GetLowMoney()), true);
                }
                if (a_numSlide == 2)
                    time = -1;
                if (a_numSlide == 5)
                {
                    if (ChickenAccessoryManager.AlreadyEquippedShopAccessory())
                        time = -1;
                    else
                        ChickenManager.SetLowMoney(Mathf.Max(300, ChickenManager.GetLowMoney()), true);
                    ChickenAccessoryManager.setDisplayAccessoryType(typeAccessory.HELMET);
                }
                if (a_numSlide == 6)
                {
                    if (ChickenAccessoryManager.AlreadyEquippedShopAccessory())
                        time = -1;
                    else
                        ChickenManager.SetLowMoney(Mathf.Max(700, ChickenManager.GetLowMoney()), true);
                    ChickenAccessoryManager.setDisplayAccessoryType(typeAccessory.ARMOR);
                    time = -1;
                }
                break;
            case TutoType.MAIN_PAGE:
            case TutoType.RELOOK:
            case TutoType.ABILITIES:
            case TutoType.MONNAIE:
            case TutoType.APPSTORE:
            case TutoType.INVITE:
            case TutoType.BLUETOOTH:
                time = -1;
                break;
            case TutoType.FRIEND_LIST:
                if (a_numSlide == 3)
                    time = -1;
                if (a_numSlide == 0)
                {
                    // Without authentication the slide is suppressed, progress is set to INVITE 1
                    // and a connection is requested, so for a teen chicken LaunchTutoRest will try
                    // FRIEND_LIST 0 again.
                    if (!CFMain.Instance.isAuthentified())
                    {
                        LastSlideType = (int)TutoType.INVITE;
                        LastSlideNum = 1;
                        CFMain.AskForConnection(null);
                        displayTuto = false;
                    }
                }
                break;
            case TutoType.RETURN_FIRST_FIGHT:
                if (a_numSlide == 5)
                {
                    ChickenManager.SetLowMoney(Mathf.Max(ChickenManager.Instance.CurrentChicken.m_priceTrainPhysics, ChickenManager.GetLowMoney()), true);
                }
                if (a_numSlide == 10)
                {
                    ChickenManager.SetLowMoney(Mathf.Max(200, ChickenManager.GetLowMoney()), true);
                }
                if (a_numSlide == 2 || a_numSlide == 6 || a_numSlide >= 9)
                    time = -1;
                break;
            case TutoType.LEVEL_UP:
                time = 4f;
                break;
            case TutoType.ARENA:
                if (a_numSlide >= 16)
                    time = -1;
                break;
            case TutoType.LABO:
                if (a_numSlide == 1)
                    time = -1;
                break;
            case TutoType.TUTO_END:
                // Slides 1 and 3 grant 250 low and 1 high money; slide 5 grants 500 and 2.
                if (a_numSlide == 1 || a_numSlide == 3)
                {
                    ChickenManager.AddLowMoney(250, true);
                    ChickenManager.AddHighMoney(1, true);
                }
                else if (a_numSlide == 5)
                {
                    ChickenManager.AddLowMoney(500, true);
                    ChickenManager.AddHighMoney(2, true);
                }
                time = -1;
                break;
        }

        if (displayTuto)
        {
            // Example: ARENA slide 3 gives the key "txt__ARENA3Title"; the description key follows
            // the same pattern ending in Description.
            string popupTitle = "_" + a_type + a_numSlide + "Title";
            MEPopupType type = MEPopupType.Tuto;

            popupTitle = "txt_" + popupTitle;
            string popupTitleTrad = BulkyPix.Unity.UTextManager.GetText(popupTitle);
            popupTitle = "@" + popupTitle + "@";

            // The slide shows only when the looked-up title differs from the key wrapped in @
            // signs; when it equals that form no popup opens and the chain ends here.
            bool a_verifier = popupTitleTrad != popupTitle;
            // ABILITIES and APPSTORE slides leave the saved position untouched, so they can appear
            // without disturbing the main sequence.
            if (a_type != TutoType.ABILITIES && a_type != TutoType.APPSTORE)
            {
                LastSlideType = (int)a_type;
                LastSlideNum = a_numSlide;
            }
            if (a_verifier)
            {
                if (MEMenu.Instance.OnPopupUnActive != null)
                    MEMenu.Instance.OnPopupUnActive();
                TutoType slideType = a_type;
                int numSlide = a_numSlide;

                if (a_type == TutoType.RETURN_FIRST_FIGHT && a_numSlide == 8)
                {
                    slideType = TutoType.MAIN_PAGE;
                    numSlide = 2;
                }
                if (a_type == TutoType.FRIEND_LIST && a_numSlide == 0)
                {
                    slideType = TutoType.ARENA;
                    numSlide = 0;
                }
                if (a_type == TutoType.ARENA && a_numSlide == 13)
                    slideType = TutoType.FRIEND_FIGHT;
                if (a_type == TutoType.ARENA && a_numSlide >= 16)
                    slideType = TutoType.NONE;

                // Removing the type means its first slide will not be launched again this session.
                m_activeTutos.Remove(a_type);
                callBackTutoStep(incremental_id);
                incremental_id++;
                string strDescription = BulkyPix.Unity.UTextManager.GetText("txt__" + a_type + a_numSlide + "Description");
                PopupBase.PopupConfig config = new PopupBase.PopupConfig();
                config.SetText("Title", popupTitleTrad);
                config.SetText("Message", strDescription);
                // Runs when the popup is answered and launches the next slide number, after
                // rewriting some type and number pairs that hand over to another tutorial.
                // Example: answering MONNAIE 1 launches TUTO_END 0, BLUETOOTH 1 launches TUTO_END
                // 2, and RELOOK continues with ARENA 0, which runs only while ARENA is still
                // active.
                config.OnAnswer = delegate(bool a_answer)
                    {
						ChickenAds.trackEventWithFlurry(a_type + a_numSlide.ToString());
                        if (a_type == TutoType.RELOOK)
                        {
                            a_type = TutoType.ARENA;
                            a_numSlide = -1;
                        }

                        if ((a_type == TutoType.MONNAIE && a_numSlide == 1)
                            || (a_type == TutoType.BLUETOOTH && a_numSlide == 1))
                        {
                            a_numSlide = a_type == TutoType.MONNAIE ? -1 : 1;
                            a_type = TutoType.TUTO_END;
                        }
                        else if (a_type == TutoType.BLUETOOTH && a_numSlide == 0)
                            GUIManager.GotoMenu(m_challengeFriendPage);

                        LaunchTutoSlides(a_type, a_numSlide + 1);

                        MenuManager.instance.Refresh();
                    };
                GUIManager.OpenPopup(GUIConstants.PopupType.Tuto, true, new object[] { config });
            }
        }

    }

}
