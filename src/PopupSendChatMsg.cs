/*
 * Lets the player type a chat message and send it to the current opponent. InitInterface shows the
 * opponent's nickname when the opponent is a human found in the friend list. EndInitInterface adds
 * a GUITextEditor bound to the send_message text clip, and the send button posts the typed text
 * with HttpRequests.SendChatMessage. Leaving through OnSend or the no-opponent check goes via
 * CloseChat, which closes the popup and asks ChickenManager for the end-of-battle popup. A second
 * path selects preset messages by an int index stored on each message button.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

public class PopupSendChatMsg : PopupBase
{
	#region DATA
	// BTN NAME
	private const string BTN_SEND 				= "btn_envoyer";
	private const string BTN_ARROW_LEFT 		= "btn_fleche_blue01";
	private const string BTN_ARROW_RIGHT 		= "btn_fleche_blue02";

	private const string BTN_MSG_01			= "btn_ligne_message01";
	private const string BTN_MSG_02			= "btn_ligne_message02";
	private const string BTN_MSG_03			= "btn_ligne_message03";
	private const string BTN_MSG_04			= "btn_ligne_message04";

	private const string MC_TXT_PAGE		= "mc_txt_pagination";

	private const int NB_MSG_PAGE 			= 4;

	/// <summary>
	/// Slots for the preset message buttons, filled by InitBtnMsg at their index; an index of
	/// NB_MSG_PAGE or more throws.
	/// </summary>
	private GUIButton[] m_btnMessageList = new GUIButton[NB_MSG_PAGE];

	private const string MC_MSG_TEXT = "mc_txt_send_message";
	private const string MC_FRIEND_NAME = "mc_txt_name_friend";

	int m_indexPage = 0;
	/// <summary>
	/// The index of the selected preset message, which IsBtnMsgEnabled compares against each
	/// button's stored parameter.
	/// </summary>
	int	m_indexSelectedMsg = 0;

	List<string> m_MsgList = new List<string>();

	GUITextEditor m_textEditor = null;

	/// <summary>
	/// Passed to the text editor as its default text.
	/// </summary>
	private string INPUT_TXT_MSG = "Enter Text here";

	private string m_messageToSend = string.Empty;
	#endregion
	//----------------------------------------
	#region INIT
	public PopupSendChatMsg()
		: base(GUIConstants.PopupType.SendChatMsg, GUIConstants.POPUP_ASSET + "CLIP_mc_popup_message_prefab")
	{
	}

	protected override void InitInterface()
	{
		base.InitInterface();
		string friendName = "not available";
		Chicken opponent = ChickenManager.Instance.Opponent;
		// Each friend's m_uid is converted to int and compared with the opponent's UserId. A later
		// match overwrites an earlier one, and no match keeps "not available".
		if (opponent != null && !opponent.IsBot)
		{
			List<FriendsDatas> friendDatas = FriendsManager.Instance.GetListFriend();
			foreach (FriendsDatas data in friendDatas)
			{
				if (System.Convert.ToInt32(data.m_uid) == opponent.UserId)
				{
					friendName = data.m_nickname;
				}
			}
		}
		Utils.SetClipText(m_movieClip, MC_FRIEND_NAME, friendName);
	}

    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        InitTextEditor(INPUT_TXT_MSG, false);
		// The editor is created before this check, so a bot or a missing opponent still gets one
		// before CloseChat runs.
		if (ChickenManager.Instance.Opponent == null || ChickenManager.Instance.Opponent.IsBot)
		{
			CloseChat();
		}
	}

	void Update()
	{
	}
	
	#endregion
	//----------------------------------------
	#region METHODS
	private void SetMsgIndex(int _msgIndex)
	{
		// Clamped into the CHAT_MSG_LIST range, so -1 becomes 0 and any value past the end becomes
		// the last index.
		_msgIndex = Mathf.Clamp(_msgIndex, 0, TextKey.CHAT_MSG_LIST.Length - 1);

		m_indexSelectedMsg = _msgIndex;
		Utils.SetClipText(m_movieClip, MC_MSG_TEXT, UTextManager.GetText(TextKey.CHAT_MSG_LIST[m_indexSelectedMsg]));

		RefreshBtnMsg();
	}

	private void SetPage(int _page, bool _refresh = true)
	{
	}

	private void RefreshBtnMsg()
	{
	}

    #endregion
    //----------------------------------------
    #region override


    protected override void InitButton(GUIButton _button)
	{
        base.InitButton(_button);

		switch (_button.buttonName)
		{
            case BTN_SEND:
                _button.SetCallBack(OnSend, null, null, null, null);
                break;
        }
	}

    private void InitTextEditor(string defaultText, bool password)
    {
        m_textEditor = guiMovieClip.gameObject.AddComponent<GUITextEditor>();
        // Input is capped at 50 characters and starts from an empty string holder.
        m_textEditor.SetTextMaxLength(50);
        m_textEditor.SetTextHolder(new Utils.StringHolder(string.Empty));
        m_textEditor.SetDefaultText(defaultText);
        UMovieClipText[] t_array = ((MonoBehaviour)m_movieClip).gameObject.GetComponentsInChildren<UMovieClipText>(true);
        // Only the first text clip named send_message is bound; if there is none, SetClipText is
        // never called.
        for (int i = 0; i < t_array.GetLength(0); i++)
        {
            if (t_array[i].name == "send_message")
            {
                m_textEditor.SetClipText(t_array[i]);
                break;
            }
        }
        m_textEditor.SetPasswordMod(password);
        m_textEditor.EnableTextEdition(true);
    }

    public void InitBtnMsg(GUIButton _button, int _index)
    {
        // Locks the "on" state and binds the click and enabled callbacks. It stores the index as
        // the button parameter that OnMsgClick and IsBtnMsgEnabled read back.
        _button.LockState = "on";
        _button.SetCallBack(OnMsgClick, IsBtnMsgEnabled, null, null, null);
        // Button toggle is fundamental => Allow to make a button ungrey
        _button.togglable = true;
        // Store value
        _button.SetParam(_index);

        // Store list
        m_btnMessageList[_index] = _button;

    }

	public override void SetParams(params object[] _parameters)
	{
	}
	#endregion

	#region LIST CALLBACK

	private bool OnSend(GUIButton _button)
    {
        int userId = -1;

        Chicken opponent = ChickenManager.Instance.Opponent;
        userId = opponent.UserId;

        // A negative UserId skips the request, but the chat still closes.
        if (userId >= 0)
        {
            // The text sent is whatever the editor displays at the moment of the click.
            HttpRequests.SendChatMessage(userId.ToString(), m_textEditor.GetTextDisplayed());
        }

        CloseChat();
        return true;
    }

    /// <summary>
    /// A missing or non-int parameter is ignored. The method returns false in every case, unlike
    /// OnSend.
    /// </summary>
    private bool OnMsgClick(GUIButton _button)
	{
		if(_button != null)
		{
			object param = _button.GetParam();
			if( param != null && param is int)
			{
				int value = (int) param;

				SetMsgIndex(value);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Determines whether [is the btn msg enabled] [the specified button].
	/// </summary>
	/// <returns><c>true</c> if [is the btn msg enabled] [the specified button]; otherwise, <c>false</c>.</returns>
	/// <param name="button">Button.</param>
	private bool IsBtnMsgEnabled(GUIButton _button)
	{
		// The button that holds the selected index reports disabled and all others enabled; a
		// button without an int parameter counts as enabled.
		if(_button != null)
		{
			object param = _button.GetParam();
			if( param != null && param is int)
			{
				int value = (int) param;

				// disable the current selected message
				return value != m_indexSelectedMsg;
			}
		}
		
		return true;
	}
	#endregion

    /// <summary>
    /// Shared by OnSend and the no-opponent path in EndInitInterface; the false argument goes to
    /// OpenEndBattlePopup unchanged.
    /// </summary>
    private void CloseChat()
    {
        CloseInterface();
        ChickenManager.Instance.OpenEndBattlePopup(false);
    }
}
