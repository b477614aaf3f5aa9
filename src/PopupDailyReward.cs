/*
 * Daily reward popup that writes feather and egg reward texts from the config into their tagged
 * clips. It also rewires the valid button to a close-only handler and always hides back.
 */
using UnityEngine;
using BulkyPix.Unity;


public class PopupDailyReward : PopupBase
{
    /// <summary>
    /// This hides the inherited BTN_VALID but has the same value, so the switch matches the same
    /// button.
    /// </summary>
    const string BTN_VALID = "btn_valid";

    public const string MC_TXT_FEATHER = "mc_txt_recompense_plume";
    public const string MC_TXT_EGGS = "mc_txt_recompense_oeuf";

    UMovieClip m_textEggs;
    UMovieClip m_textFeather;

	public PopupDailyReward() : base(GUIConstants.PopupType.DailyReward, "chicken_popups_interface/mc_popup_daily_reward_prefab")
    {

	}    

    #region Main functions
    protected override void InitInterface()
    {
        base.InitInterface();
    }
    public override void SetParams(params object[] _parameters)
    {
        base.SetParams(_parameters);
    }

    protected override void EndInitInterface()
    {
        base.EndInitInterface();

        // Needs a non-null config, and an unset tag writes an empty text.
        Utils.SetClipText(guiMovieClip.FindByTag(MC_TXT_FEATHER),		m_popupConfig.GetText(MC_TXT_FEATHER));
        Utils.SetClipText(guiMovieClip.FindByTag(MC_TXT_EGGS),			m_popupConfig.GetText(MC_TXT_EGGS));
    }   
    protected override void InitButton(GUIButton _button)
    {
        if (_button == null)
            return;
        base.InitButton(_button);
        switch (_button.buttonName)
        {
            case BTN_VALID:
                // base.InitButton already set OnBtnValid, and OnValid only calls CloseInterface,
                // so if SetCallBack replaces the earlier callback, OnAnswer is not invoked.
                _button.SetCallBack(OnValid);
                break;
            case BTN_BACK:
                // This runs after the base applied any config visibility, so back stays hidden
                // even if the config asked for it.
                _button.Visible = false;
                break;
        }

    }

    bool OnValid(GUIButton _btn)
    {
        this.CloseInterface();
        return true;
    }
    #endregion
}
