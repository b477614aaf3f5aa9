/*
 * Lets the player pick one of the predefined messages in TextKey.CHAT_MSG_LIST and send its index
 * to a human opponent. Four message buttons show one page of four entries, the arrow buttons move
 * between pages, and a text clip shows the chosen message. InitBtnMsg registers the message
 * buttons. EndInitInterface then sets page 0 and message 0, which fills those buttons, and closes
 * the chat at once when there is no opponent or the opponent is a bot. Both sending and closing
 * end in the end-battle popup.
 */
using System.Collections.Generic;
using System.Collections.Generic;

using UnityEngine;

using BulkyPix.Unity;

public class MenuChat : MenuBase
{
  private string INPUT_TXT_MSG = "Enter Text here";
  void onGUI()
  {
    INPUT_TXT_MSG = GUI.TextField(new Rect(10, 10, 250, 50), INPUT_TXT_MSG, 25);
  }


  private const string BTN_SEND = "btn_envoyer";

  private const string BTN_ARROW_LEFT = "btn_fleche_blue01";
  private const string BTN_ARROW_RIGHT = "btn_fleche_blue02";


  private const string BTN_MSG_01 = "btn_ligne_message01";
  private const string BTN_MSG_02 = "btn_ligne_message02";
  private const string BTN_MSG_03 = "btn_ligne_message03";
  private const string BTN_MSG_04 = "btn_ligne_message04";

  private const string MC_TXT_PAGE = "mc_txt_pagination";

  private int m_indexPage = 0;

  private int m_indexSelectedMsg = 0;

  private const int NB_MSG_PAGE = 4;

  private const string MC_MSG_TEXT = "mc_txt_send_message";

  private const string MC_FRIEND_NAME = "mc_txt_name_friend";

  /// <summary>
  /// The slots hold the four on-screen message buttons in slot order. RefreshBtnMsg skips any slot
  /// that has not been registered.
  /// </summary>
  private GUIButton[] m_btnMessageList = new GUIButton[4];

  private List<string> m_MsgList = new List<string>();

  public MenuChat() : base(GUIConstants.MenuType.Chat, "chicken_popups_interface/CLIP_mc_popup_message_prefab")
  {
  }
  protected override void InitInterface()
  {
    m_btnMessageList = new GUIButton[4];

    string ChickenName = string.Empty;

    Chicken opponent = ChickenManager.Instance.Opponent;
    // The friend name is shown only for a human opponent; otherwise the field is blank.
    if (opponent != null && opponent.IsBot == false)
    {
      ChickenName = opponent.UserName;
    }

    Utils.SetClipText(m_movieClip, MC_FRIEND_NAME, ChickenName);
  }

  protected override void EndInitInterface()
  {
    base.EndInitInterface();

    // The page is set without a refresh because SetMsgIndex on the next line refreshes the buttons
    // anyway.
    SetPage(0, false);
    SetMsgIndex(0);

    Chicken opponent = ChickenManager.Instance.Opponent;
    if (opponent == null || opponent.IsBot)
    {
      CloseChat();
    }
  }


  // Update is called once per frame
  void Update()
  {

  }

  private void SetMsgIndex(int _msgIndex)
  {
    // An index outside the list snaps to the first or last message.
    _msgIndex = Mathf.Clamp(_msgIndex, 0, TextKey.CHAT_MSG_LIST.Length - 1);
    m_indexSelectedMsg = _msgIndex;

    Utils.SetClipText(m_movieClip, MC_MSG_TEXT, UTextManager.GetText(TextKey.CHAT_MSG_LIST[m_indexSelectedMsg]));
    RefreshBtnMsg();
  }

  private void SetPage(int _page, bool _refresh = true)
  {
    // Rounds up, so 10 messages give 2.5, which becomes 3 pages; the requested page is then
    // clamped into 0..2.
    int nbPages = Mathf.CeilToInt((TextKey.CHAT_MSG_LIST.Length * 1.0f) / NB_MSG_PAGE);
    m_indexPage = Mathf.Clamp(_page, 0, nbPages - 1);

    int pageNb = m_indexPage + 1;
    string pageString = pageNb.ToString() + "/" + nbPages.ToString();
    Utils.SetClipText(m_movieClip, MC_TXT_PAGE, pageString);

    // The left arrow is hidden on the first page and the right arrow on the last. With a single
    // page both are hidden.
    Utils.SetClipVisible(m_movieClip, BTN_ARROW_LEFT, pageNb != 1);
    Utils.SetClipVisible(m_movieClip, BTN_ARROW_RIGHT, pageNb != nbPages);

    if (_refresh)
    {
      RefreshBtnMsg();
    }
  }

  void RefreshBtnMsg()
  {
    for (int i = 0; i < NB_MSG_PAGE; ++i)
    {
      // Converts a slot to an absolute message index: page index 1, slot 2 gives message 6. Slots
      // past the end of the list are hidden.
      int msgIndex = m_indexPage * NB_MSG_PAGE + i;

      GUIButton btn = m_btnMessageList[i];
      if(btn != null)
      {
          if (msgIndex < TextKey.CHAT_MSG_LIST.Length)
          {
            btn.Visible = true;

            // Replaces the 0..3 slot parameter set in InitBtnMsg with the absolute message index,
            // which OnMsgClick and IsBtnMsgEnabled then read.
            Utils.SetClipText(btn.GetMovieClip(), UTextManager.GetText(TextKey.CHAT_MSG_LIST[msgIndex]));
            btn.SetParam(msgIndex);
            if (msgIndex == m_indexSelectedMsg)
            {
              btn.ToggleOn();
            }
            else
            {
              btn.ToggleOff();
            }
          }
          else
          {
            btn.Visible = false;
          }

      }
    }
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);
    switch (_button.buttonName)
    {
      case BTN_ARROW_LEFT:
        {
          // The parameter is a page step of -1 or +1. OnChickenArrows adds it to the current page,
          // and SetPage clamps the result.
          _button.SetParam(-1);
          _button.SetCallBack(OnChickenArrows, null, null, null, null);
        }
        break;

      case BTN_ARROW_RIGHT:
        {
          _button.SetCallBack(OnChickenArrows, null, null, null, null);
          _button.SetParam(1);
        }
        break;

      case BTN_SEND:
        {
          _button.SetCallBack(OnSend, null, null, null, null);
        }
        break;

      case BTN_MSG_01:
        InitBtnMsg(_button, 0);
        break;

      case BTN_MSG_02:
        InitBtnMsg(_button, 1);
        break;

      case BTN_MSG_03:
        InitBtnMsg(_button, 2);
        break;

      case BTN_MSG_04:
        InitBtnMsg(_button, 3);
        break;
    }
  }
  public void InitBtnMsg(GUIButton _button, int _index)
  {
    _button.LockState = "on";
    // IsBtnMsgEnabled reports false for the button that holds the selected message and true for
    // the others.
    _button.SetCallBack(OnMsgClick, IsBtnMsgEnabled, null, null, null);
    _button.togglable = true;
    _button.SetParam(_index);

    m_btnMessageList[_index] = _button;
  }

  public override void SetParams(params object[] _parameters)
  {
  }

  private bool OnChickenArrows(GUIButton _button)
  {
    int dir = (int)_button.GetParam();

    SetPage(m_indexPage + dir);

    return true;
  }

  private bool OnSend(GUIButton _button)
  {
    int playerId = -1;
    Chicken chicken = ChickenManager.Instance.Opponent;


    playerId = chicken.m_user_id;


    if (playerId >= 0)
    {
      // Sends the opponent's user id and the chosen message index as strings, with no callbacks. A
      // negative id skips the send, but the chat still closes.
      HttpRequests.SendChatMessage(playerId.ToString(), m_indexSelectedMsg.ToString(), null, null);
    }

    CloseChat();

    return true;
  }

  private bool OnMsgClick(GUIButton _button)
  {
    if (_button != null)
    {
      object oParam = _button.GetParam();
      if (oParam != null && oParam is int)
      {
        int index = (int)oParam;

        SetMsgIndex(index);
      }
    }
    return false;
  }

  private bool IsBtnMsgEnabled(GUIButton _button)
  {
    if (_button != null)
    {
      object oParam = _button.GetParam();
      if (oParam != null && oParam is int)
      {
        int index = (int)oParam;

        return index != m_indexSelectedMsg;
      }
    }
    return true;
  }

  private void CloseChat()
  {
    // Every path out of the chat opens the end-battle popup with false.
    ChickenManager.Instance.OpenEndBattlePopup(false);
  }
}
