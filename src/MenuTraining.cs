/*
 * Training screen offering a mind session and a physical session for the current chicken.
 * InitInterface shows, on each session's panel, up to five icons for the stats it boosts, and
 * writes both prices from the chicken after SetNotes. Each session button checks the price through
 * ChickenManager, then either pays it and opens that session's mini-game or opens a popup that can
 * lead to the store.
 */
using System.Collections.Generic;
using BulkyPix.Unity;


public class MenuTraining : MenuBase
{
    private const string BTN_TRAIN_PHYSYC = "btn_encart_training_physique";
	private const string BTN_TRAIN_MIND = "btn_encart_training_cerebral";
	
	private const string TXT_PRICE_MIND = "mc_txt_price_training02";
	private const string TXT_PRICE_PHYSICS = "mc_txt_price_training01";

    private const string MC_COMP_BONUS = "mc_comp_bonus";
    private const string MC_ELEMENT_COMP = "mc_elements_comp";
    /// <summary>
    /// Number of icon layers in each bonus panel; stats past the fifth in a boost array are not
    /// shown.
    /// </summary>
    private const int NB_ELEMENT_COMP = 5;

    /// <summary>
    /// Maps each stat to the state name its icon layer is set to; any stat passed to
    /// SetLayerStatVisible must be a key here.
    /// </summary>
    private static readonly Dictionary<ChickenStat, string> STATE_STAT =
        new Dictionary<ChickenStat, string> {
                {ChickenStat.strength, "comp_attaque"},
                {ChickenStat.stamina, "comp_defense"},
                {ChickenStat.speed, "comp_vitesse"},
                {ChickenStat.HP, "comp_vie"},
                {ChickenStat.intelligence, "comp_apprentissage"},
                {ChickenStat.moral, "comp_faim"},
                {ChickenStat.fatigue, "comp_energie"}
        };

    public MenuTraining() : base(GUIConstants.MenuType.Training, "chicken_interface/CLIP_mc_ecran_entrainement_prefab")
    {
    }

    

    protected override void InitInterface()
    {
        UMovieClip physicMc = this.guiMovieClip.FindByTag(BTN_TRAIN_PHYSYC) as UMovieClip;
        UMovieClip mindMc =  this.guiMovieClip.FindByTag(BTN_TRAIN_MIND) as UMovieClip;

        this.SetLayerStatVisible(mindMc, MC_COMP_BONUS, Const.MIND_BOOST);
        this.SetLayerStatVisible(physicMc, MC_COMP_BONUS, Const.PHYSIC_BOOST);

        this.SetLayerStatVisible(mindMc, MC_COMP_BONUS, Const.MIND_BOOST);
        this.SetLayerStatVisible(physicMc, MC_COMP_BONUS, Const.PHYSIC_BOOST);
        // SetNotes is called before the prices are read here, and again before each payment.
        ChickenManager.Instance.CurrentChicken.SetNotes();
        Utils.SetClipText(guiMovieClip.FindByTag(TXT_PRICE_MIND), ChickenManager.Instance.CurrentChicken.m_priceTrainIntelligence.ToString());
        Utils.SetClipText(guiMovieClip.FindByTag(TXT_PRICE_PHYSICS), ChickenManager.Instance.CurrentChicken.m_priceTrainPhysics.ToString());
        Utils.SetClipText(guiMovieClip, "mc_txt_description_training", UTextManager.GetText("txt__RETURN_FIRST_FIGHT5Title"));
    }

    /// <summary>
    /// For layers 1 to 5, the i-th layer shows the icon of the i-th stat in the array, and layers
    /// past its end are hidden: a two-stat array shows layers 01 and 02 and hides 03 to 05.
    /// </summary>
    void SetLayerStatVisible(UMovieClip clipToModifie, string tagToGet, ChickenStat[] tabToSearch)
    {
        UMovieClip comMC = clipToModifie.FindByTag(tagToGet) as UMovieClip;

        UMovieClip layer;
        for (int i = 0; i < NB_ELEMENT_COMP; i++) {
            // Pads the number to two digits, so i = 2 gives the tag "mc_elements_comp03"; with
            // five layers every number is padded.
            string s = (i < 9 ? "0" : string.Empty) + (i + 1).ToString();
            layer = comMC.FindByTag(MC_ELEMENT_COMP + s) as UMovieClip;
            if (tabToSearch.Length > i) {
                layer.Visible = true;
                layer.SetState(STATE_STAT[tabToSearch[i]]);
            } else {
                layer.Visible = false;
            }
        }
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

		switch (_button.buttonName)
		{
            case BTN_TRAIN_MIND:
                _button.SetCallBack(new CallBackBtnMethod(this.OnTrainMind), null, null);
                // The flag stored on each button is what OnCheckTraining hands to CanPayTraining:
                // false on the mind button, true on the physical one.
                _button.SetParam(false);
                break;

            case BTN_TRAIN_PHYSYC:
                _button.SetCallBack(new CallBackBtnMethod(this.OnTrainPhysic), null, null);
                _button.SetParam(true);
                break;
        }
    }

    bool OnTrainMind( GUIButton _button)
	{
        if (!this.OnCheckTraining(_button))
        {
            NoEnoughtMoney();
        }
        else
        {
            ChickenManager.Instance.CurrentChicken.SetNotes();
            // Payment is a negative AddLowMoney of the chicken's intelligence training price, made
            // before switching to the mind mini-game.
            ChickenManager.AddLowMoney(-ChickenManager.Instance.CurrentChicken.m_priceTrainIntelligence, true);
            GUIManager.GotoMenu(GUIConstants.MenuType.MiniGame_2);
        }
		return true;
	}
	
	bool OnTrainPhysic(GUIButton _button)
	{
        if (!OnCheckTraining(_button))
        {
            NoEnoughtMoney();
        }
        else
        {
            ChickenManager.Instance.CurrentChicken.SetNotes();
            // Same steps with the physical training price and the other mini-game.
            ChickenManager.AddLowMoney(-ChickenManager.Instance.CurrentChicken.m_priceTrainPhysics, true);
            GUIManager.GotoMenu(GUIConstants.MenuType.MiniGame_1);
        }
		
		return true;
	}

    bool OnCheckTraining(GUIButton _button)
    {
        bool isMindTraining = (bool)_button.GetParam();
        return ChickenManager.Instance.CanPayTraining(isMindTraining);
    }

    void NoEnoughtMoney()
    {
        PopupBase.PopupConfig config = new PopupBase.PopupConfig();
        config.SetText("Message", UTextManager.GetText("txt__NotEnoughMoney"));
        config.SetText("Title", UTextManager.GetText("txt__NotEnoughMoneyTitle"));
        config.SetBtnVisible("btn_valid", true);
        config.SetBtnVisible(BTN_BACK, true);
        // A true answer opens the store menu; a false answer does nothing here.
        config.OnAnswer = (_obj) =>
        {
            if (_obj)
            {
                GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
            }
        };
        GUIManager.OpenPopup(GUIConstants.PopupType.Generic, true, config);
    }

}
