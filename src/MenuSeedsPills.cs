/*
 * Shows the seed or pill shop for the current chicken. One doping type is chosen when the screen
 * opens, arrows cycle through the items of that type, and a buy button pays for the shown item and
 * displays the stat gains. ChickenPillManager holds the selected item, and after each change
 * ShowPillsSeedsEffect re-reads its description, price, price currency and picture frame into
 * clips found in InitInterface. A SousMenuCompetence panel shows the chicken's stats and is
 * refreshed after a purchase.
 */
using System.Collections.Generic;
using BulkyPix.Unity;
using UnityEngine;

public class MenuSeedsPills : MenuBase
{
    const string MC_COMP = "mc_encart_comp_nourrir";
    const string MC_ENCART_LVL = "mc_encart_level";
    const string MC_PRICE_FEATHER = "mc_prix_plume";
    const string MC_PRICE_EGGS = "mc_prix_oeuf";
    const string LAYER_EGG_PRICE = "layer_oeuf";
    const string LAYER_FEATHER_PRICE = "layer_plume";
    const string MC_DESCRIPTION = "mc_txt_info_nourriture_chauffeuse";

    const string MC_ENCART_LEVEL = "mc_encart_level";
    const string MC_ACHAT_OBJECT = "mc_achat_objet";
    const string MC_POTION = "mc_potion";
    const string MC_SEED = "mc_graines";
    const string MC_PILLS = "mc_pilule";
    const string MC_DESC_PILLS = "mc_txt_info_general_labo";
    const string MC_DESC_SEEDS = "mc_txt_info_general_nourrir";

    const string BTN_BLUE_ARROW_LEFT = "btn_fleche_blue01";
    const string BTN_BLUE_ARROW_RIGHT = "btn_fleche_blue02";
    const string BTN_BUY = "btn_achat";

    /// <summary>
    /// Stat panel for the current chicken; it stays null until InitInterface builds it, which
    /// Refresh checks.
    /// </summary>
    SousMenuCompetence m_menuComp;


    /// <summary>
    /// The doping type on show, fixed in InitInterface and passed to every ChickenPillManager call
    /// in this menu.
    /// </summary>
    DopeType m_typeShow;
    UMovieClipBase m_txtDesc;
    UMovieClip m_txtPriceFeather;
    UMovieClip m_txtPriceEggs;
    UMovieClip m_pills;
    UMovieClip m_seeds;
    UMovieClip m_currentClipShow;

    public MenuSeedsPills() : base(GUIConstants.MenuType.SeedsWindow, "chicken_interface/CLIP_mc_ecran_achat_prefab")
    {
    }

    protected override void InitInterface()
    {
        Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
        // These lookups must come before ShowPillsSeedsEffect below, which writes into the found
        // clips.
        m_txtDesc = guiMovieClip.FindByTag(MC_DESCRIPTION);
        m_txtPriceFeather = guiMovieClip.FindByTag(MC_PRICE_FEATHER) as UMovieClip;
        m_txtPriceEggs = guiMovieClip.FindByTag(MC_PRICE_EGGS) as UMovieClip;
        UMovieClip compMc = guiMovieClip.FindByTag(MC_COMP) as UMovieClip;
        m_menuComp = new SousMenuCompetence(compMc, currentChicken, true);

        UMovieClip achatObjet = guiMovieClip.FindByTag(MC_ACHAT_OBJECT) as UMovieClip;
        m_pills = achatObjet.FindByTag(MC_PILLS) as UMovieClip;
        m_seeds = achatObjet.FindByTag(MC_SEED) as UMovieClip;


        // The seeds window opens on the moral stat with seeds; any other interface ID opens on
        // stamina with pills.
        if (this.m_interfaceID == (int)GUIConstants.MenuType.SeedsWindow)
        {
            ChickenPillManager.Instance.DisplayDopingOfType(ChickenStat.moral, DopeType.SEEDS);
            m_typeShow = DopeType.SEEDS;
        }
        else
        {
            ChickenPillManager.Instance.DisplayDopingOfType(ChickenStat.stamina, DopeType.PILLS);
            m_typeShow = DopeType.PILLS;
        }

        guiMovieClip.FindByTag(MC_DESC_PILLS).Visible = (m_typeShow == DopeType.PILLS);
        guiMovieClip.FindByTag(MC_DESC_SEEDS).Visible = (m_typeShow == DopeType.SEEDS);
        // Records on the shared static field whether seeds are the type on show.
        ChickenPillManager.m_seedDisplayed = (m_typeShow == DopeType.SEEDS);

        ShowPillsSeedsEffect();

        // SetNewMenu returns whether saving is needed; only a true result triggers the profile
        // update below.
        bool needToSave = false;
        switch (m_typeShow)
        {
        case DopeType.PILLS:
            needToSave = ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.PILLS, false);
            break;
        case DopeType.SEEDS:
            needToSave = ChickenManager.Instance.CurrentChicken.SetNewMenu(Chicken.NewMenu.SEEDS, false);
            break;
        }

        if (needToSave)
        {
            ChickenManager.Instance.UpdateChickenProfile(true, false, false);
        }
    }

    public override void SetParams(object[] _parameters)
    {

    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

       switch (_button.buttonName)
       {
           case BTN_BLUE_ARROW_LEFT:
		       _button.SetCallBack(new CallBackBtnMethod(OnArrows), null, null);
               // The stored flag is read back by OnArrows and handed to PreviousOrNextPill as the
               // direction: false for the left arrow, true for the right.
               _button.SetParam(false);
               break;
            case BTN_BLUE_ARROW_RIGHT:
		       _button.SetCallBack(new CallBackBtnMethod(OnArrows), null, null);
               _button.SetParam(true);
               break;
            case BTN_BUY:
		       _button.SetCallBack(new CallBackBtnMethod(OnBuy), null, null);
               break;
        }
    }

    bool OnArrows(GUIButton _button)
    {
        bool nextState = (bool)_button.GetParam();
        ChickenPillManager.Instance.PreviousOrNextPill(m_typeShow, nextState);
        // Re-reads the newly selected item into the description, price and picture clips.
        this.ShowPillsSeedsEffect();

        return true;
    }

    bool OnBuy(GUIButton _button)
    {

        // On success BuyDoping returns the gain per stat; the panel is refreshed first, then each
        // gain is shown over it. Otherwise a popup offers to go to the store menu.
        if (ChickenPillManager.Instance.canPayDoping(this.m_typeShow) == true)
        {
            Dictionary<ChickenStat, int> gainList = ChickenPillManager.Instance.BuyDoping(this.m_typeShow);
            this.m_menuComp.Refresh();
            foreach (KeyValuePair<ChickenStat, int> kv in gainList)
            {
                this.m_menuComp.ShowGain(kv.Key, kv.Value);
            }
        }
        else
        {
            PopupBase.PopupConfig config = new PopupBase.PopupConfig();
            config.SetText("Title", UTextManager.GetText("txt__NotEnoughMoneyTitle"));
            config.SetText("Message", UTextManager.GetText("txt__NotEnoughMoney"));
            config.SetBtnVisible("btn_valid", true);
            config.SetBtnVisible(BTN_BACK, true);
            config.OnAnswer = (_obj) =>
            {
                // A true answer opens the store menu; a false answer does nothing here.
                if (_obj)
                {
                    GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
                }
            };
            GUIManager.OpenPopup(GUIConstants.PopupType.Generic, false, config);
        }

        return true;
    }

    /// <summary>
    /// Shows only the clip of the current type and keeps it as the target for the frame change; any
    /// other type leaves no target, so the frame step in ShowPillsSeedsEffect is skipped.
    /// </summary>
    void UpdateClipShow()
    {
        this.m_seeds.Visible = m_typeShow == DopeType.SEEDS;
        this.m_pills.Visible = m_typeShow == DopeType.PILLS;

        switch (m_typeShow)
        {
            case DopeType.PILLS:
            this.m_currentClipShow = this.m_pills;
            break;
            case DopeType.SEEDS:
            this.m_currentClipShow = this.m_seeds;
            break;
            default:
            this.m_currentClipShow = null;
            break;
        }
    }


    void ShowPillsSeedsEffect()
    {
        UpdateClipShow();

        Dictionary<ChickenStat, int> boost = ChickenPillManager.Instance.GetActualDopingBoosts();
        Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
        // The description key is built by prefixing "txt_" to the name ChickenPillManager returns
        // for the selected item.
        Utils.SetClipText(this.m_txtDesc, UTextManager.GetText("txt_" + ChickenPillManager.Instance.GetActualDopingDescription(this.m_typeShow)));
        int price = ChickenPillManager.Instance.GetActualDopingPrice(this.m_typeShow);
        // The same price goes into both clips, but only one stays visible: the egg price when
        // IsHighPriced is true, the feather price otherwise.
        Utils.SetClipText(this.m_txtPriceFeather, price.ToString());
        Utils.SetClipText(this.m_txtPriceEggs, price.ToString());
        this.m_txtPriceEggs.Visible = ChickenPillManager.Instance.IsHighPriced(this.m_typeShow) == true;
        this.m_txtPriceFeather.Visible = !ChickenPillManager.Instance.IsHighPriced(this.m_typeShow);

        if (this.m_currentClipShow != null)
        {
            int showFrame = ChickenPillManager.Instance.GetActualDopingFrame(this.m_typeShow);
            // The frame is kept inside the clip's states: frame 7 on a clip with 5 states becomes
            // 4, and a negative frame becomes 0.
            showFrame = Mathf.Clamp(showFrame, 0, this.m_currentClipShow.NbStates - 1);
            this.m_currentClipShow.SetState(showFrame);
        }
    }

    public override void Refresh()
    {
        base.Refresh();

        // m_menuComp is null until InitInterface builds it, so the panel refresh is guarded.
        if(this.m_menuComp != null)
        {
            this.m_menuComp.Refresh();
        }
    }
}
