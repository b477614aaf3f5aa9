/*
 * Drives the chicken-coop selection screen. It shows the current chicken from ChickenManager and
 * lets the player step through chickens with arrow buttons. The central choose button leads to
 * buying a slot, creating or evolving a chicken, or the main menu. UpdateChickenInfo reads the
 * manager's state and rewrites labels, visibility, the chicken viewer and the arrows, and the
 * arrow handlers call it after changing the current chicken. The ChickenViewer is created lazily
 * and is released when the menu prepares to close.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuPoulailler : MenuBase
{

	const string BTN_ARROW_PREVIOUS = "btn_fleche_blue01";
	const string BTN_ARROW_NEXT = "btn_fleche_blue02";
	const string BTN_CHOOSE = "btn_choice";
	const string BTN_CONNEXION = "btn_connexion";
	const string BTN_BULKYSHOP = "btn_bulkyshop";
	const string BTN_RULES = "btn_regle";
	const string BTN_FREE = "btn_gratuit";
	const string BTN_OPTION = "btn_options";
	const string BTN_MORE = "btn_more";
    const string BTN_HELP = "btn_aide";
    const string BTN_SOUND = "btn_son";
    const string BTN_CREDITS = "btn_credit";
	const string MC_CURRENT_CHIKEN = "mc_oeuf_poulet";
	const string MC_TXT_LEVEL = "mc_txt_level";
	const string MC_TXT_CHIKEN_NAME = "mc_encart_name";
    const string MC_PADLOCK = "mc_cadenas";
	const string MC_TXT_CURRENT_IDX = "mc_txt_nbre_oeuf";
	
	private ChickenViewer m_chicken;

	/// <summary>
	/// Cached by UpdateChickenInfo and read by OnBtnChoose, so the choose button follows the same
	/// branch as the label the player saw.
	/// </summary>
	bool m_isSlotLocked = true;
	
	public MenuPoulailler():base(GUIConstants.MenuType.Poulailler, "chicken_interface/CLIP_mc_selection_player_prefab")
	{
	}
	
	public override void SetParams(params object[] parameters)
	{
	
	}

	protected override void InitInterface()
	{
		// Dropping the reference makes UpdateChickenInfo build a fresh viewer each time the
		// interface is initialized.
		m_chicken = null;
		UpdateChickenInfo();
        HttpRequests.GetChatMessages();
		
		BulkyFacebook.Instance.GetPendingPayments();
	}

	public override void PrepareCloseInterface()
	{
		if (m_chicken != null)
        {
            // Releasing and then nulling lets a reopened menu create a new viewer instead of
            // reusing a released one.
            m_chicken.Release();
            m_chicken = null;
		}

        base.PrepareCloseInterface();
    }

	public override void Refresh()
	{
		base.Refresh ();
		
		UpdateChickenInfo();
		UpdateArrows();
	}
	
	/// <summary>
	/// Rewrites the screen in one of three modes: a locked slot (padlock and buy-slot label), a
	/// creatable slot (create label, name and level hidden), or an existing chicken (pick label,
	/// name and level).
	/// </summary>
	void UpdateChickenInfo()
	{
        string sChickenName = string.Empty;
        string level = UTextManager.GetText("txt__Stats_Level");
        int lvl = 0;

        Chicken lChicken = ChickenManager.Instance.CurrentChicken;
        if (lChicken != null)
        {
            sChickenName = lChicken.m_name;
            lvl = lChicken.LEVEL;
        }

        m_isSlotLocked = ChickenManager.Instance.IsSlotLocked();

        bool canCreateChicken = ChickenManager.Instance.CanCreateChicken();

        // Name and level are shown only for an unlocked slot that already holds a chicken, and the
        // padlock only when the slot is locked.
        Utils.SetClipVisible(m_movieClip, MC_TXT_LEVEL, !m_isSlotLocked && !canCreateChicken);
        Utils.SetClipVisible(m_movieClip, MC_TXT_CHIKEN_NAME, !m_isSlotLocked && !canCreateChicken);
        Utils.SetClipVisible(m_movieClip, MC_PADLOCK, m_isSlotLocked);

        if (m_isSlotLocked)
        {
            Utils.SetClipText(m_movieClip, BTN_CHOOSE, UTextManager.GetText("txt__BuyEggSlot"));
        }
        else if (canCreateChicken)
        {
            Utils.SetClipText(m_movieClip, BTN_CHOOSE, UTextManager.GetText("txt__create"));
        }
        else
        {
            Utils.SetClipText(m_movieClip, BTN_CHOOSE, UTextManager.GetText("txt__pick"));
            Utils.SetClipText(m_movieClip, "mc_txt_name_poulet", sChickenName);
            // For a level-5 chicken this gives the localized level label followed by " 5"; lvl
            // stays 0 when there is no current chicken.
            level = level + " " + lvl.ToString();
            Utils.SetClipText(m_movieClip, MC_TXT_LEVEL, level);
        }

        // The placeholder clip is hidden and only supplies the on-screen position for the chicken
        // viewer.
        UMovieClipBase clipCurrentChicken = guiMovieClip.FindByTag(MC_CURRENT_CHIKEN);
        clipCurrentChicken.Visible = false;

        // The viewer lives on its own new GameObject, created once and reused across refreshes
        // until PrepareCloseInterface releases it.
        if (m_chicken == null)
        {
            GameObject lGo = new GameObject();
            m_chicken = lGo.AddComponent<ChickenViewer>();
        }

		// Without a current chicken the viewer is created but given no parameters.
		if(m_chicken != null && lChicken != null)
        {
			m_chicken.SetParameters(lChicken, guiMovieClip.transform, clipCurrentChicken.transform.position, GetLayerID(), false, true, -10);
		}

        UpdateArrows ();

        // With CurrentChickenID 0 and ChickenCount 3 the counter reads "1/3".
        int CurChicken = ChickenManager.Instance.CurrentChickenID + 1;//because egg id starts from 0
        Utils.SetClipText(guiMovieClip, MC_TXT_CURRENT_IDX, CurChicken.ToString() + "/" + ChickenManager.Instance.ChickenCount.ToString());
    }

    /// <summary>
    /// Hides the previous arrow on the first chicken and the next arrow on the last, so with a
    /// single chicken both are hidden.
    /// </summary>
    void UpdateArrows()
    {
        bool bMovieVisible;
        bMovieVisible = true;
        if (ChickenManager.Instance.CurrentChickenID <= 0)
        {
            bMovieVisible = false;
        }
        Utils.SetClipVisible(m_movieClip, BTN_ARROW_PREVIOUS, bMovieVisible);

        bMovieVisible = true;
        if (ChickenManager.Instance.CurrentChickenID >= ChickenManager.Instance.ChickenCount - 1)
        {
            bMovieVisible = false;
        }
        Utils.SetClipVisible(m_movieClip, BTN_ARROW_NEXT, bMovieVisible);
    }

    /// <summary>
    /// Wires each known button name to its handler, and names not listed keep only what
    /// base.InitButton set up. The option button is hidden and gets no callback.
    /// </summary>
    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
        {
            return;
        }
        switch (_button.buttonName)
        {
            case BTN_HELP:
                _button.SetCallBack(OnBtnHelp, null, null, null, null);
                _button.Visible = true;
                break;
            case BTN_ARROW_PREVIOUS:
                _button.SetCallBack(OnBtnPrev, null, null, null, null);
                break;
            case BTN_ARROW_NEXT:
                _button.SetCallBack(OnBtnNext, null, null, null, null);
                break;
            case BTN_CREDITS:
                _button.SetCallBack(OnBtnCredits, null, null, null, null);
                break;
            case BTN_CHOOSE:
                // IsBtnChooseEnable returns true unconditionally, so this check does not disable
                // the choose button.
                _button.SetCallBack(OnBtnChoose, IsBtnChooseEnable, null, null, null);
                break;
            case BTN_CONNEXION:
                _button.SetCallBack(OnBtnConnect, null, null, null, null);
                break;
            case BTN_BULKYSHOP:
                _button.SetCallBack(OnBtnShop, null, null, null, null);
                break;
            case BTN_RULES:
                _button.SetCallBack(OnBtnRules, null, null, null, null);
                break;
            case BTN_FREE:
                _button.SetCallBack(OnBtnFree, null, null, null, null);
                break;
            case BTN_OPTION:
				_button.Visible = false;
                break;
            case BTN_MORE:
                _button.SetCallBack(OnBtnMore, null, null, null, null);
                break;
        }
    }

    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        // Arrow visibility is applied again after the base setup completes.
        UpdateArrows();
    }

	private bool OnBtnPrev(GUIButton _button)
	{
		// Moves the manager's current chicken, then redraws everything from the new selection.
		ChickenManager.Instance.NextorPreviousChicken(false);
        UpdateChickenInfo();

		return true;
	}

	bool OnBtnNext(GUIButton _button)
	{
		ChickenManager.Instance.NextorPreviousChicken(true);
        UpdateChickenInfo();

		return true;
	}

    bool OnBtnCredits(GUIButton _button)
    {
        GUIManager.GotoMenu(GUIConstants.MenuType.Credits);
        return true;
    }

	bool OnBtnChoose(GUIButton _button)
	{
        // Mirrors the three modes of UpdateChickenInfo: a locked slot opens the store, a creatable
        // slot creates a chicken or opens evolution, and an existing chicken enters the main menu.
        if (m_isSlotLocked)
        {
			GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
        }
        else if (ChickenManager.Instance.CanCreateChicken())
        {
			// A current chicken with ID 0 or less triggers creation, and any positive ID goes to
			// the evolution menu instead.
			if(ChickenManager.Instance.CurrentChicken.ID <= 0)
			{
            	ChickenManager.Instance.CreateChicken();
			}
			else
			{
				GUIManager.GotoMenu(GUIConstants.MenuType.Evolution);
			}
        }
        else
        {
            GUIManager.GotoMenu(GUIConstants.MenuType.Main);
        }

		return true;
    }

	bool OnBtnConnect(GUIButton _button)
	{		
		GUIManager.GotoMenu(GUIConstants.MenuType.ConnectionPage);
		
		return true;
	}

    bool OnBtnShop(GUIButton _button)
	{

		GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
		
		return true;
	}
	
	bool OnBtnRules(GUIButton _button)
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.Rules);
		
		return true;
	}

	bool OnBtnFree(GUIButton _button)
	{
		Tapjoy.ShowOffers();
        return true;
	}

	/// <summary>
	/// Shows a debug confirmation popup and passes the player's answer unchanged to
	/// MenuBase.ErasePlayerBackUp; nothing runs on close.
	/// </summary>
	bool OnBtnOption(GUIButton _button)
	{
		PopupBase.PopupConfig lContent = new PopupBase.PopupConfig();
		lContent.SetText("Title", "Debug");	
		lContent.SetText("Message", "Erase local backup ? \n(this will quit the game)");
		lContent.OnClose = null;
		lContent.OnAnswer = (a)=>
		{
			MenuBase.ErasePlayerBackUp(a);
			
		};
		lContent.displayTime = -1;
		GUIManager.OpenPopup(GUIConstants.PopupType.Confirm, false, new object[]{lContent});
		return true;
	}

	bool OnBtnMore(GUIButton _button)
	{
		GUIManager.GotoMenu(GUIConstants.MenuType.MoreApps);
		return true;
	}

	bool IsBtnChooseEnable(GUIButton _button)
	{
		return true;
	}
}
