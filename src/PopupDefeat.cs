/*
 * Defeat popup that can take a FightBenefits as its second parameter to show reward amounts. Its
 * valid button closes the popup, goes to the main menu and checks for a level-up.
 */
using UnityEngine;

public class PopupDefeat : PopupBase
{
    const string TAG_TXT_WEATHER = "mc_txt_recompense_plume";
    const string TAG_TXT_EGG = "mc_txt_recompense_oeuf";
    const string TAG_TXT_XP = "mc_txt_recompense_xp";

    const string LAYER_FEATHERS = "layer_plumes";
    const string LAYER_EGGS     = "layer_oeuf";
    const string LAYER_EXP      = "layer_exp";

    FightBenefits m_benefits = null;

	public PopupDefeat() : base(GUIConstants.PopupType.Defeat, "chicken_popups_interface/mc_popup_loose_prefab")
    {
	}

    public override void SetParams(params object[] parameters)
    {
        base.SetParams(parameters);
        // The benefits are optional, and a second argument of another type becomes null through
        // as.
        if (parameters.Length > 1)
        {
            m_benefits = parameters[1] as FightBenefits;
        }
    }

    protected override void InitInterface()
    {
        base.InitInterface();
    }
    protected override void EndInitInterface()
    {
        base.EndInitInterface();

        string textEgg		= string.Empty;
        string textFeather	= string.Empty;
        string xp			= string.Empty;

        // With no benefits, all three reward layers are hidden and the texts below are written
        // empty.
        if (m_benefits == null)
        {
            guiMovieClip.GetLayer(LAYER_FEATHERS).Visible = false;
            guiMovieClip.GetLayer(LAYER_EGGS).Visible = false;
            guiMovieClip.GetLayer(LAYER_EXP).Visible = false;
        }
        else
        {
            // Egg, feather and XP amounts come from m_lowPrice, m_HighPrice and m_xp.
            textEgg		= m_benefits.m_lowPrice.ToString();
            textFeather = m_benefits.m_HighPrice.ToString();
            xp = m_benefits.m_xp.ToString();
        }

        Utils.SetClipText(m_movieClip, TAG_TXT_WEATHER, textEgg);
        Utils.SetClipText(m_movieClip, TAG_TXT_EGG, textFeather);
        Utils.SetClipText(m_movieClip, TAG_TXT_XP, xp);
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
    }

    protected override bool OnBtnValid(GUIButton _button)
    {
        // OnAnswer is not called. CloseInterface runs OnClose first, then the menu changes, then
        // the level-up check runs.
        CloseInterface();
        GUIManager.GotoMenu(GUIConstants.MenuType.Main);
        ChickenManager.Instance.CheckLvlUp();
        return true;
    }
}
