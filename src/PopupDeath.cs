/*
 * Death popup with three choices: resurrect for m_resurrectPrice, lay a replacement egg for
 * m_reproducePrice, or abandon. Each choice calls ChickenManager and then closes. The two paid
 * buttons get an enable check through CanPay, and their price is written into the button's own
 * clip. SetParams is emptied, so m_popupConfig is never assigned here.
 */
using UnityEngine;

public class PopupDeath : PopupBase
{

    const string BTN_JESUS = "btn_ressucite";
    const string BTN_DIIIIE = "btn_adieu";
    const string BTN_PUSH_HARD = "btn_pondre";

    int m_reproducePrice = 1;
    int m_resurrectPrice = 200;

	public PopupDeath() : base(GUIConstants.PopupType.Death, "chicken_popups_interface/mc_popup_mort_prefab")
    {

	}   

    #region Main functions
    public override void SetParams(params object[] _parameters)
    {
    }

    protected override void InitInterface()
    {
        base.InitInterface();
    }

    protected override void InitButton(GUIButton _button)
    {
        // The base call comes before the null check, which is harmless because the base returns on
        // null itself.
        base.InitButton(_button);

        if (_button == null)
            return;

        switch (_button.buttonName)
        {
            case BTN_JESUS:
                // The second argument is the enable check, so the button depends on IsJesusEnable.
                _button.SetCallBack(OnBtnCallJesus, IsJesusEnable);
                Utils.SetClipText(_button.GetMovieClip(), "mc_txt_mort_price", m_resurrectPrice.ToString());                
                break;
            case BTN_DIIIIE:
                _button.SetCallBack(OnBtnDiiiie);
                break;
            case BTN_PUSH_HARD:
                // Laying an egg that replaces the dead chicken needs 1 of the second currency.
                _button.SetCallBack(OnBtnPushHard, CanReproduce);
                Utils.SetClipText(_button.GetMovieClip(), "mc_txt_mort_price", m_reproducePrice.ToString());
                break;
        }

    }

    bool OnBtnCallJesus(GUIButton _button)
    {
        ChickenManager.Instance.Resurrect();
        CloseInterface();
        return true;
    }

    bool IsJesusEnable(GUIButton _button)
    {
        // Both paid choices pass 0 as the first CanPay argument and their price as the second,
        // here 200.
        return ChickenManager.Instance.CanPay(0, m_resurrectPrice);
    }

    bool OnBtnPushHard(GUIButton _button)
    {
        ChickenManager.Instance.Reproduce();
        CloseInterface();
        return true;
    }

    bool CanReproduce(GUIButton _button)
    {
        return ChickenManager.Instance.CanPay(0, m_reproducePrice);
    }

    /// <summary>
    /// Abandoning has no cost check.
    /// </summary>
    bool OnBtnDiiiie(GUIButton _button)
    {
        ChickenManager.Instance.Abandon();        
        CloseInterface();
        return true;
    }
    #endregion //Main functions
}
