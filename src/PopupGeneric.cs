/*
 * Backs the simple popup types (alerts, confirms, notices, load screens) with one layout that
 * shows a title and a message. It shows or hides the back and valid buttons according to the popup
 * type. SetParams lets the base class read the parameters, makes sure a PopupConfig exists, then
 * sets button visibility. InitInterface copies the configured title and message into the clip, and
 * OnGUI closes load-style popups once PopupManager reports a waiting interface.
 */
using UnityEngine;
using BulkyPix.Unity;

public class PopupGeneric : PopupBase
{
    #region DATA

    /// <summary>
    /// Keys passed to PopupConfig.GetText to read the title and the message.
    /// </summary>
    public const string TEXT_TITLE_TAG = "Title";
    public const string TEXT_MESSAGE_TAG = "Message";

    #endregion
    //----------------------------------------
    #region INIT

    public PopupGeneric()
        : base(GUIConstants.PopupType.Generic, GUIConstants.POPUP_ASSET + "mc_popup_generique_prefab")
    {

    }

    public override void SetParams(params object[] parameters)
    {
        base.SetParams(parameters);

        // A config is created when the base left none, so the visibility calls below always have a
        // target.
        if (m_popupConfig == null)
        {
            m_popupConfig = new PopupConfig();
        }

        switch (popupType)
        {
            // Transition, notification and loading types show neither button.
            case GUIConstants.PopupType.Transition:
            case GUIConstants.PopupType.Notif:
            case GUIConstants.PopupType.Load:
            case GUIConstants.PopupType.Chargement:
                m_popupConfig.SetBtnVisible(BTN_BACK, false);
                m_popupConfig.SetBtnVisible(BTN_VALID, false);
                break;
            // These types show only the valid button.
            case GUIConstants.PopupType.Alert:
            case GUIConstants.PopupType.Tuto:
            case GUIConstants.PopupType.ChatPopup:
                m_popupConfig.SetBtnVisible(BTN_BACK, false);
                m_popupConfig.SetBtnVisible(BTN_VALID, true);
                break;
            // These types show both buttons, so the user can go back or validate.
            case GUIConstants.PopupType.Confirm:
            case GUIConstants.PopupType.Ask:
            case GUIConstants.PopupType.Action:
                m_popupConfig.SetBtnVisible(BTN_BACK, true);
                m_popupConfig.SetBtnVisible(BTN_VALID, true);
                break;
            // Generic and unlisted types leave button visibility as the config already had it.
            case GUIConstants.PopupType.Generic:
            default:
                break;
        }

    }

    protected override void InitInterface()
    {
        base.InitInterface();

        // Text is set only when a config exists; otherwise the two text clips are left unchanged.
        if (m_popupConfig != null)
        {
            // TITLE
            string titleTxt = m_popupConfig.GetText(TEXT_TITLE_TAG);
            // MESSAGE
            string msgTxt = m_popupConfig.GetText(TEXT_MESSAGE_TAG);
            // Affichage
            Utils.SetClipText(m_movieClip, "mc_txt_titre", titleTxt);
            Utils.SetClipText(m_movieClip, "mc_txt_standard", msgTxt);
        }
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
        {
            return;
        }

       
    }

    #endregion
    //----------------------------------------
    #region METHODS

    public void OnGUI()
    {
        // Runs on every GUI event and does nothing while isClosing is set.
        if (!isClosing)
        {
            switch (popupType)
            {
                case GUIConstants.PopupType.Transition:
                case GUIConstants.PopupType.Load:
                case GUIConstants.PopupType.Chargement:

                    // Load-style popups show no buttons, so this is how they close: once the
                    // manager reports a waiting interface, the popup closes itself.
                    if (PopupManager.instance.IsInterfaceWaiting)
                    {
                        CloseInterface();
                    }
                    break;
                default:
                    break;
            }
        }
    }


    #endregion

}
