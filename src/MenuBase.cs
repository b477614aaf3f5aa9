/*
 * Shared base for the game's menus: it hooks handlers onto the common buttons by clip name as each
 * one is initialised, and keeps the egg and feather counters and the three potion toggles up to
 * date. Counter text is read from ChickenManager and rewritten about once a second through a
 * coroutine whose id counter lets only the newest pending request run. The potion buttons share
 * one enable table. SetPotionBTN reads it from MEProfile when the first potion button is built,
 * clicks toggle it, and CheckPotions sends it to ChickenManager when CloseInterface runs.
 * Subclasses override InitInterface, InitButton and the callbacks, and call the base InitButton
 * first.
 */
using System.Collections;
using System.Collections.Generic;
using BulkyPix.Unity;
using UnityEngine;

//-------------------------------------------------------------------------
// Base class for all menus. It provides the access to the low/high interface elements
// It is also responsible of the init/end interface sequence
//-------------------------------------------------------------------------
public abstract class MenuBase : InterfaceBase
{
    /// <summary>
    /// Tags of the text clips inside the egg and feather buy buttons that receive the current
    /// counts.
    /// </summary>
    private const string MC_EGG_COUNT_TXT = "mc_txt_nbre_achat_oeuf";     // btn egg text to change
    private const string MC_FEATHER_COUNT_TXT = "mc_txt_nbre_achat_plume";     // btn feather text to change

    /// <summary>
    /// Its value at the moment InitButton meets the back button decides whether that button is
    /// visible.
    /// </summary>
    protected bool m_ShowBackBtn = true;

    // common interface btns
    public const string BTN_RESTORE = "btn_restaurer";		    // restore
    public const string BTN_CLOSE = "btn_close";				// close btn
    public const string BTN_SOUND = "btn_son";				    // sound buttons
    public const string BTN_BACK = "btn_retour";				// back button
    public const string BTN_BUY_FEATHER = "btn_achat_plume";	// buy feather button
    public const string BTN_BUY_EGG = "btn_achat_oeuf";		    // buy egg button
    public const string BTN_HELP = "btn_aide";				    // help button

    public const string BTN_POTION_1 = "btn_potion01";          // potion button
    public const string BTN_POTION_2 = "btn_potion02";          // potion button
    public const string BTN_POTION_3 = "btn_potion03";          // potion button
    /// <summary>
    /// One flag per potion type, indexed by the typePotion value; stays null until SetPotionBTN
    /// builds it from the profile.
    /// </summary>
    protected bool[] m_PotionEnableTab = null;
    /// <summary>
    /// Set by every potion click so CheckPotions sends the table; CheckPotions clears it again.
    /// </summary>
    protected bool m_checkPotion = true;
    /// <summary>
    /// Index i is the layer for potion type i, so type 0 uses potion02, in line with BTN_POTION_2
    /// mapping to type 0 in InitButton.
    /// </summary>
    protected static readonly string[] LAYER_LITTLE_POTION = new string[3] { "potion02", "potion01", "potion03" };
    /// <summary>
    /// Small potion indicator clips; UpdateLittlePotion does nothing while this is null.
    /// </summary>
    protected UMovieClip[] m_littlePotion = null;

    private UMovieClip m_clipFeather = null;
    private UMovieClip m_clipEggs = null;

    /// <summary>
    /// InterfaceGameWndNormal acts as the default: with it, OnBtnBack steps back through menu
    /// history instead of opening a fixed menu.
    /// </summary>
    protected GUIConstants.MenuType m_backMenu = GUIConstants.MenuType.InterfaceGameWndNormal;

	// Constructor
	public MenuBase(GUIConstants.MenuType typeMenu, string strAssetName) : base((int)typeMenu, strAssetName, GUIManager.GUI_ELEM_TYPE.NONE) {}
	
	
	/// <summary>
	/// Uses the enum name of the menu type as the interface name.
	/// </summary>
	public override string name 			// Override name
	{
		get { return menuType.ToString();}
	}
	
    // gets type menu
    public GUIConstants.MenuType menuType
    {
        // The constructor passes the menu type to the base as an int id, so casting the id back
        // gives the menu type.
        get { return (GUIConstants.MenuType)interfaceID; }
    }


    // Close the menu
    public override void CloseInterface()
    {
        // Potion choices are sent to ChickenManager before the base class closes the menu.
        CheckPotions();
        base.CloseInterface();      
    }

	//set params before opening screen
	public override void SetParams(params object[] parameters)
	{
		//empty do nothing
	}
	
	// Plays the music
	protected override void InitMusic()
	{
        SoundManager.Instance.PlayMusic("Menu_Theme");
    }

	// inits menu
	protected override void InitInterface()
	{
		// empty, do nothing
	}

	// button init
	protected override void InitButton(GUIButton _button)
	{
		// auto init close button
		base.InitButton(_button);

        // no button passed
        if (_button == null)
            return;

		// Buttons are matched by clip name; names not listed keep whatever the base class set up.
		switch (_button.buttonName)
		{
			case BTN_HELP :
				_button.SetCallBack(OnBtnHelp);
                // The help button gets its handler but starts hidden.
                _button.Visible = false;
				break;
			case BTN_SOUND :
				_button.SetCallBack(OnBtnSound);
				// The toggle is synced to the current mute setting when the button is built.
				_button.togglable = true;

                // if is mute toggole button On
                if (SoundManager.isMute)
                    _button.ToggleOn();

				break;
			case BTN_BACK :
				_button.SetCallBack(OnBtnBack);
                _button.Visible = m_ShowBackBtn;
				break;
            case BTN_BUY_FEATHER:
                _button.SetCallBack(OnBtnBuyMoney);
                // Both buy buttons lead to the same AppStore handler; only the first clip found is
                // kept for counter updates.
                _button.SetParam(1);
                if (m_clipFeather == null)
                    m_clipFeather = _button.GetMovieClip();
                // Writing the count also arms the one-second repeating refresh.
                RefreshFeatherCountTxt();
                break;
            case BTN_BUY_EGG:
                _button.SetCallBack(OnBtnBuyMoney);
                _button.SetParam(2);
                if (m_clipEggs == null)
                    m_clipEggs = _button.GetMovieClip();
                RefreshEggCountTxt();
                break;

            case BTN_POTION_1:
                // Button numbers and potion types follow different orders: BTN_POTION_1 is type 1
                // and BTN_POTION_2 is type 0, matching LAYER_LITTLE_POTION.
                SetPotionBTN(_button, 1);
                break;

            case BTN_POTION_2:
                SetPotionBTN(_button, 0);
                break;

            case BTN_POTION_3:
                SetPotionBTN(_button, 2);
                break;

            case BTN_RESTORE:
                _button.Visible = false; // desactive le bouton restore
                break;
            default:
			// nothing to do
			break;
		}
	}

    public override void Refresh()
    {
        // Both counters are rewritten, and the feather refresh re-arms the one-second timer.
        RefreshEggCountTxt();
        RefreshFeatherCountTxt();        
    }

    //--------------------------- ---------------------------
    //--------------------------- Button Callback ---------------------------
    //--------------------------- ---------------------------

    // Button Help Callback
    protected virtual bool OnBtnHelp(GUIButton _button)
    {
        // Opens a confirm popup offering to wipe the local save; ErasePlayerBackUp receives the
        // answer.
        MELogs.Log("Help requested, but no help given.");

        PopupBase.PopupConfig config = new PopupBase.PopupConfig();
        config.SetText("Title", "Debug");
        config.SetText("Message", "Erase local backup ? \n(this will quit the game)");
        config.OnClose = null;
        config.OnAnswer = ErasePlayerBackUp;
        config.displayTime = -1f;
        GUIManager.OpenPopup(GUIConstants.PopupType.Confirm, false, config);

        return true;
    }

    /// <summary>
    /// Acts only on a yes answer: deletes every PlayerPrefs key, saves that, resets ChickenManager
    /// data and quits the application.
    /// </summary>
    protected static void ErasePlayerBackUp(bool obj)
    {
        if (obj == false)
            return;

        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();

        ChickenManager.Instance.ResetDatas(true);

        Application.Quit();
    }

    // Button sound
    bool OnBtnSound(GUIButton _button)
    {
        // Flips the mute flag, then passes the new state on to MESound and sets the toggle to
        // match.
        SoundManager.Mute(!SoundManager.isMute);

        // mute music methods to apply on all DATA
        MESound.Mute(SoundManager.isMute);

        if (SoundManager.isMute)
            _button.ToggleOn();
        else
            _button.ToggleOff();

        return false;
    }

	// Button back
	protected virtual bool OnBtnBack(GUIButton _button)
	{
		if(m_backMenu == GUIConstants.MenuType.InterfaceGameWndNormal)
			GUIManager.GoBackMenu();
		else
			GUIManager.GotoMenu(m_backMenu);

		return true;
	}

	//Button buy money
	bool OnBtnBuyMoney(GUIButton _button)
	{
        GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
		return true;
	}

    /// <summary>
    /// Shows or hides both counter clips; either may be null on menus without that buy button.
    /// </summary>
    protected void ShowEggAndFeather(bool show)
    {
        if (m_clipEggs != null)
            m_clipEggs.Visible = show;

        if (m_clipFeather != null)
            m_clipFeather.Visible = show;
    }

    protected void RefreshEggCountTxt()
    {
        // Does nothing on menus without an egg buy button.
        if (m_clipEggs == null)
            return;

        // The egg text is always written. When the high money text is "0", the low money is
        // checked too. With both at "0", a refresh is retried after one second.
        string description = ChickenManager.Instance.DisplayHighMoney();
        Utils.SetClipText(m_clipEggs, MC_EGG_COUNT_TXT, description);
       
        
        if (description == "0") // If player has 0 eggs
        {
            description = ChickenManager.Instance.DisplayMoney();
            if (description == "0") // And if player has 0 feathers
				StartCoroutine(WaitBeforeRefreshFeatherAndEgg(1f));
		}

	}

    protected void RefreshFeatherCountTxt()
    {
        if (m_clipFeather == null)
            return;

        // Each call schedules a refresh after one second, and that refresh calls this method
        // again, so the counters keep updating about once a second while the feather clip exists.
        string desc = ChickenManager.Instance.DisplayMoney();            
        Utils.SetClipText(m_clipFeather, MC_FEATHER_COUNT_TXT, desc);
		
			//Refresh avec 1 sec d'attente
			StartCoroutine(WaitBeforeRefreshFeatherAndEgg(1f));

	}

    /// <summary>
    /// Counter of refresh requests; each WaitBeforeRefreshFeatherAndEgg call takes the next id.
    /// </summary>
    private int m_refreshId = 0;

    protected IEnumerator WaitBeforeRefreshFeatherAndEgg(float time)
	{
		// Example: two calls take ids 4 and 5; after the wait only the one holding 5 still
		// matches, so overlapping requests collapse into one refresh.
		int id = ++m_refreshId;
		yield return new WaitForSeconds(time);
		// A newer refresh request replaces this one.
		if (id != m_refreshId)
			yield break;
        // RefreshEggCountTxt may schedule a request, and RefreshFeatherCountTxt then schedules a
        // newer one, so only the latter survives.
        RefreshEggCountTxt();
        RefreshFeatherCountTxt();
    }

    protected void UpdateLittlePotion()
    {
        if (m_littlePotion == null)
            return;

        // Enabled potions are packed to the front in type order. Example: flags {true, false,
        // true} give potion02 then potion03, so the first clip shows potion02, the second shows
        // potion03 and the third is hidden.
        List<string> potionToShow = new List<string>();
        for (int i = 0; i < 3; i++)
            if (m_PotionEnableTab[i] == true)
                potionToShow.Add(LAYER_LITTLE_POTION[i]);

        int index = 0;
        foreach (UMovieClip potion in m_littlePotion)
        {
            if (potion != null)
            {
                if (potionToShow.Count > index)
                {
                    potion.Visible = true;
                    foreach (string layer in LAYER_LITTLE_POTION)
                        potion.GetLayer(layer).Visible = potionToShow[index] == layer;
                }
                else
                {
                    potion.Visible = false;
                }
            }
            // The index also advances past null clips, so each slot keeps its array position.
            ++index;
        }
    }

    protected void SetPotionBTN(GUIButton _button, int potionID)
    {
        // Null buttons and ids outside 0 to 2 are ignored.
        if(_button != null && potionID < 3 && potionID >= 0)
        {
            // The first potion button fills the table for all three types from the profile; later
            // buttons reuse it.
            if(m_PotionEnableTab == null)
            {
                m_PotionEnableTab = new bool[3]; // 3 potions 
                for(int i = 0; i < 3; i++)
                    m_PotionEnableTab[i] = MEProfile.IsPotionTypeEnable((typePotion)i);
            }

            typePotion type = (typePotion)potionID;

            _button.SetParam(type);
            _button.SetCallBack(OnBtnUsePotion);
            _button.togglable = true;

            if (m_PotionEnableTab[potionID] == true)
                _button.ToggleOn();

            // Shows the owned count, for example "x 3".
            Utils.SetClipText(_button.GetMovieClip(), "x " + MEProfile.GetPotionTypeCount(type).ToString());
        }
    }

    private bool OnBtnUsePotion(GUIButton _button)
    {
        // SetPotionBTN stored the parameter as a typePotion.
        typePotion type = (typePotion)(int)_button.GetParam();

        // Marks the table as changed so CheckPotions sends it on close.
        m_checkPotion = true;
        // A potion can be toggled only while at least one is owned; otherwise a popup offers to
        // open the potion menu.
        if (MEProfile.GetPotionTypeCount(type) > 0)
        {
            m_PotionEnableTab[(int)type] = !m_PotionEnableTab[(int)type];
            if (m_PotionEnableTab[(int)type] == true)
                _button.ToggleOn();
            else _button.ToggleOff();
        }
        else // Popup for get potion
        {
            PopupBase.PopupConfig data = new PopupBase.PopupConfig();
            data.OnAnswer = GotoBuyPotions;
            data.SetText("Message", UTextManager.GetText("txt__confirm_want_potion"));
            data.SetText("Title", UTextManager.GetText("txt__title_no_potion"));
            GUIManager.OpenPopup(GUIConstants.PopupType.Confirm, false, data);
        }
        // The indicators are redrawn after either branch.
        UpdateLittlePotion();
        return false;
    }

    private static void GotoBuyPotions(bool _answer)
    {
        if (_answer)
        {
            GUIManager.GotoMenu(GUIConstants.MenuType.PillsWindow);
        }
    }

    /// <summary>
    /// Sends the three flags once per change; does nothing if no potion button was ever
    /// initialised.
    /// </summary>
    public void CheckPotions()
    {
        if (m_PotionEnableTab != null && m_checkPotion)
        {
            m_checkPotion = false;
            ChickenManager.EnablePotions(m_PotionEnableTab[0], m_PotionEnableTab[1], m_PotionEnableTab[2], false);
        }
    }
}
