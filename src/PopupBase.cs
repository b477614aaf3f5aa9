/*
 * Base class for popups, driven by a PopupConfig passed as the first SetParams argument. The
 * config carries close and answer callbacks, per-tag button visibility, texts, layer visibility
 * and share settings. InitButton wires the standard buttons by name and then applies any explicit
 * visibility from the config. Close and Valid report the answer and then call CloseInterface,
 * which runs share-on-close, then OnClose, then the base close. Show and Hide disable and
 * re-enable the active menu page, and subclasses read the config in their own InitInterface or
 * EndInitInterface.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class PopupBase: InterfaceBase
{
    /// <summary>
    /// Unknown tags fall back to defaults: buttons and layers count as visible, and texts come back
    /// empty.
    /// </summary>
    public class PopupConfig
    {
        // systeme
        public MEAction OnClose;
        /// <summary>
        /// Receives true from the valid button and false from the close or back button.
        /// </summary>
        public System.Action<bool> OnAnswer;
        public float displayTime;

        // Chicken a afficher dans la popup
        public Chicken ChickenToShow;

        // bouton pour partager popup 
        private bool m_FacebookShare;
        /// <summary>
        /// These stay empty and FacebookShare stays false until SetShare is called.
        /// </summary>
        private string m_ShareTitle = string.Empty;
        private string m_ShareText = string.Empty;
        private string m_ShareCommand = string.Empty;

        private Dictionary<string, bool> m_btnVisibleList = new Dictionary<string, bool>();
        private Dictionary<string, string> m_txtList = new Dictionary<string, string>();
        private Dictionary<string, bool> m_layerVisible = new Dictionary<string, bool>();
        public PopupConfig()
        {
            OnClose = null;
            OnAnswer = null;

            ChickenToShow = null;

            displayTime = 0;
        }

        public bool FacebookShare
        {
            get { return m_FacebookShare; } 
        }
        public string ShareTitle
        {
            get { return m_ShareTitle; }
        }
        public string ShareText
        {
            get { return m_ShareText; }
        }
        public string ShareCommand
        {
            get { return m_ShareCommand; }
        }

        /// <summary>
        /// Only an explicit false hides a button, because an unconfigured tag reports true.
        /// </summary>
        public bool IsBtnVisible(string btnTag)
        {
            if(m_btnVisibleList.ContainsKey(btnTag))
            {
                return m_btnVisibleList[btnTag];
            }
            return true;
        }

        /// <summary>
        /// This separates an explicit setting from the default, so InitButton overrides its own
        /// choices only for tags the caller set.
        /// </summary>
        public bool IsBtnConfig(string btnTag)
        {
            if (m_btnVisibleList.ContainsKey(btnTag))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Setting the same tag again overwrites the earlier value, so the last call wins.
        /// </summary>
        public void SetBtnVisible(string btnTag, bool visible)
        {
            if (!m_btnVisibleList.ContainsKey(btnTag))
            {
                m_btnVisibleList.Add(btnTag, visible);
            }
            else
            {
                m_btnVisibleList[btnTag] = visible;
            }            
        }
        
        public bool IsLayerVisible(string _layerTag)
        {
            if (m_layerVisible.ContainsKey(_layerTag))
            {
                return m_layerVisible[_layerTag];
            }
            return true;
        }

        public void SetLayerVisible(string _layerTag, bool visible)
        {
            if (!m_layerVisible.ContainsKey(_layerTag))
            {
                m_layerVisible.Add(_layerTag, visible);
            }
            else
            {
                m_layerVisible[_layerTag] = visible;
            }
        }

        public string GetText(string txtTag)
        {
            if (m_txtList.ContainsKey(txtTag))
            {
                return m_txtList[txtTag];
            }
            return string.Empty;
        }

        public void SetText(string txtTag, string txt)
        {
            if (!m_txtList.ContainsKey(txtTag))
            {
                m_txtList.Add(txtTag, txt);
            }
            else
            {
                m_txtList[txtTag] = txt;
            }
        }

        /// <summary>
        /// Turns sharing on, and no shown member turns it off again.
        /// </summary>
        public void SetShare(string _command, string _title, string _text = "")
        {
            m_FacebookShare = true;
            m_ShareCommand = _command;
            m_ShareTitle = _title;
            m_ShareText = _text;
        }
    }


    protected PopupConfig m_popupConfig = null;
    protected string LAYER_BTN_FACEBOOK = "btn_partage_facebook";

    /// <summary>
    /// This starts true and becomes false only when a share button is initialized, so
    /// share-on-close applies only to popups whose layout contains that button.
    /// </summary>
    protected bool m_hasBeenShared = true;

    const string MC_EGG_COUNT_TXT = "mc_txt_nbre_achat_oeuf";
    const string MC_FEATHER_COUNT_TXT = "mc_txt_nbre_achat_plume";
    public const string BTN_VALID = "btn_valid";
    public const string BTN_CLOSE = "btn_close";
    public const string BTN_BACK = "btn_retour";
    public const string BTN_CHAT = "btn_envoi_message";
    public const string BTN_SHARE = "btn_partage_facebook";


    public PopupBase( GUIConstants.PopupType popupType, string strAssetName):
        base((int)popupType, strAssetName, GUIManager.GUI_ELEM_TYPE.NONE)
    {
        // Popups use layer 15, the same layer PickingContext activates while a popup is displayed.
        m_visibleLayerID = 15;
    }
    public override string name
    {
        get
        {
            // The name comes from the PopupType enum value that interfaceID was built from.
            return popupType.ToString();
        }
    }
    public GUIConstants.PopupType popupType
    {
        get { return (GUIConstants.PopupType)interfaceID; }
    }

    public override void Show()
    {
        base.Show();
        // Hide sets the page back to enabled, even if it was disabled before Show.
        if (MEMenu.pageActive != null)
            MEMenu.pageActive.enabled = false;
    }
    public override void Hide()
    {
        base.Hide();
        if (MEMenu.pageActive != null)
            MEMenu.pageActive.enabled = true;
    }

    public override void SetParams(params object[] parameters)
    {
        // An empty or null argument list keeps any earlier config, and a first argument that is
        // not a PopupConfig makes the cast throw.
        if (parameters == null || parameters.Length == 0)
            return;
        m_popupConfig = (PopupConfig)parameters[0];
    }

 
    protected override void InitInterface()
    {
        guiMovieClip.SetWrapMode(WrapMode.Once);
    }
    protected override void InitButton(GUIButton _button)
    {
        if (_button == null)
            return;

        base.InitButton(_button);
        switch (_button.buttonName)
        {
            case BTN_BACK:
                _button.SetCallBack(OnBtnClose);
                // The back button is shown only when a caller is waiting for an answer.
                if (m_popupConfig == null || m_popupConfig.OnAnswer == null)
                    _button.Visible = false;
                break;
            case BTN_CLOSE:
                _button.SetCallBack(OnBtnClose);
                break;
            case BTN_VALID:
                _button.SetCallBack(OnBtnValid);
                break;
            case BTN_CHAT:
                _button.SetCallBack(OnBtnChat);
                Chicken opponent = ChickenManager.Instance.Opponent;
                // The chat button is hidden when the end popup was already open, when there is no
                // opponent, or when the opponent is a bot.
                if(ChickenManager.Instance.WasPopupEndAlreadyOpen() || opponent == null || opponent.IsBot)
                    _button.Visible = false;
                break;
            case BTN_SHARE:
                _button.SetCallBack(OnShare);
                m_hasBeenShared = false;
                if (m_popupConfig != null)
                    _button.Visible = m_popupConfig.FacebookShare;
                break;
        }
        // An explicit config setting beats the switch above: for example, SetBtnVisible(BTN_BACK,
        // true) shows back even with no OnAnswer.
        if (m_popupConfig != null && m_popupConfig.IsBtnConfig(_button.buttonName))
        {
            _button.Visible = m_popupConfig.IsBtnVisible(_button.buttonName);
        }
    }
    public override void CloseInterface()
    {
        if (m_popupConfig != null)
        {
            if(m_popupConfig.FacebookShare)
            {
                // This shares with a final false argument only if the user never pressed share.
                OnCloseFacebook();
            }
            if (m_popupConfig.OnClose != null)
            {
                m_popupConfig.OnClose.ExecuteMethod();
            }
        }
        base.CloseInterface();
    }

    protected virtual void OnShareFacebook()
    {
        if (m_popupConfig != null && m_popupConfig.FacebookShare)
        {
            // The flag is set before sharing, so closing afterwards does not share a second time.
            m_hasBeenShared = true;
            BulkyFacebook.Instance.ShareThis(m_popupConfig.ShareCommand, m_popupConfig.ShareTitle, m_popupConfig.ShareText, true);
        }
    }

    protected virtual void OnCloseFacebook()
    {
        if (m_popupConfig != null && m_popupConfig.FacebookShare && !m_hasBeenShared)
        {
            BulkyFacebook.Instance.ShareThis(m_popupConfig.ShareCommand, m_popupConfig.ShareTitle, m_popupConfig.ShareText, false);
        }
    }
    #region Callback
    protected virtual bool OnBtnClose(GUIButton _button)
    {
        if(m_popupConfig != null && m_popupConfig.OnAnswer != null)
        {
            // OnAnswer runs before CloseInterface, so the answer handler fires before OnClose.
            m_popupConfig.OnAnswer(false);
        }
        CloseInterface();
        return true;
    }

    protected virtual bool OnBtnValid(GUIButton _button)
    {
        if (m_popupConfig != null && m_popupConfig.OnAnswer != null)
        {
            m_popupConfig.OnAnswer(true);
        }
        CloseInterface();
        return true;
    }

    protected virtual bool OnBtnChat(GUIButton _button)
    {
        // Asks PopupManager to close these three popup types before opening the chat popup,
        // without closing this popup.
        PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.DeathWarning);
        PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.DailyReward);
        PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.ConfirmPrice);
        GUIManager.OpenPopup(GUIConstants.PopupType.SendChatMsg, false);

        return true;
    }

    protected bool OnShare(GUIButton _button)
    {
        OnShareFacebook();
        return true;
    }
    #endregion
}
