/*
 * Shows a paged leaderboard of three rows for one ranking type at a time, loaded from the server
 * in two steps. ShowRankingType raises a loading popup and asks for the page starting at
 * m_startIndex. ParseResultTopLeaderBoard keeps that reply and asks for the total count.
 * ParseResultNbPagesLeaderBoardRequest then builds the row data, commits the page into m_lastIndex
 * and calls RefreshBoards to fill the rows and arrows. The arrow, type and "my ranking" buttons
 * only change m_startIndex or the type and start this chain again, while a failure puts
 * m_startIndex back to m_lastIndex.
 */
using BulkyPix.Unity;
using System.Collections.Generic;
using UnityEngine;

public class MenuLeaderBoard : MenuBase
{
  private const string BTN_GREEN_ARROW_LEFT = "btn_fleche_monnaie01";
  private const string BTN_GREEN_ARROW_RIGHT = "btn_fleche_monnaie02";
  private const string BTN_SINGLE_PLAYER = "btn_single_player";
  private const string BTN_MULTI_FRIENDLY = "btn_multi_friendly";
  private const string BTN_MULTI_DEATH = "btn_multi_death";
  private const string BTN_MY_RANKING = "btn_mon_classement";
  private const string MC_NAME_CHICKEN = "mc_txt_name_poulet04";
  private const string MC_LVL_CHICKEN = "mc_txt_level01";
  private const string MC_NB_VICTORIE = "mc_txt_nbre_victoire";
  private const string MC_MEDAL = "mc_medaille";
  private const string MC_FAKE_CHICKEN = "mc_fake_tete_poulet";
  private const string MC_ENCART_ARENE_LEADER = "mc_encart_select_arenes_leader";
  private const string MC_BOARD_BASE = "mc_ligne_leaderboard";
  /// <summary>
  /// Rows per page; also the step each arrow moves m_startIndex and the length of m_chickenPreview.
  /// </summary>
  private const int NB_BOARD = 3;
  private typeLeaderBoard m_currentLeaderBoad;
  /// <summary>
  /// First rank of the requested page; it changes before a request and is reverted on failure.
  /// </summary>
  private int m_startIndex;
  /// <summary>
  /// Start index of the last page that loaded fully; failures fall back to it.
  /// </summary>
  private int m_lastIndex;
  private List<LeaderBoardInfos> m_infosLeader;
  private ChickenPreview[] m_chickenPreview;
  /// <summary>
  /// Total from the page-count request; RefreshBoards compares it with the page end to decide
  /// whether a next page exists.
  /// </summary>
  private int m_maxPlayers;
  /// <summary>
  /// Raw top-list reply, held between the two requests because the page-count callback parses it.
  /// </summary>
  private string m_resultRequest;
  /// <summary>
  /// True from a "my ranking" request until the next plain page request; lets re-pressing the current
  /// type's button leave that view.
  /// </summary>
  private bool m_myRanking;
  private GUIButton m_arrowLeft;
  private GUIButton m_arrowRight;

  public MenuLeaderBoard() : base(GUIConstants.MenuType.LeaderBoard, "chicken_interface/CLIP_mc_leaderboard_prefab")
  {
  }

  public override void PrepareCloseInterface()
  {
    // The previews only exist once InitInterface has run, so closing before that skips the
    // release.
    if (m_chickenPreview != null)
    {
      foreach (ChickenPreview preview in m_chickenPreview)
      {
        preview.Release();
      }
    }

    base.PrepareCloseInterface();
  }

  public override void CloseInterface()
  {
    base.CloseInterface();
  }

  protected override void InitInterface()
  {
    m_startIndex = 0;
    m_lastIndex = 0;
    m_currentLeaderBoad = typeLeaderBoard.FRIENDLY;
    m_infosLeader = new List<LeaderBoardInfos>();

    m_chickenPreview = new ChickenPreview[NB_BOARD];

    m_myRanking = false;

    string currentDepth;
    for (int index = 0; index < m_chickenPreview.Length; index++)
    {
      // Builds the row tag with a two-digit suffix: index 0 gives MC_BOARD_BASE + "01" and index 2
      // gives "03", while from index 9 on no zero is added, so index 9 would give "10".
      currentDepth = MC_BOARD_BASE + (index < 9 ? "0" : string.Empty) + (index + 1);
      UMovieClip mc = guiMovieClip.FindByTag(currentDepth) as UMovieClip;
      // Each row gets one preview wired to its viewer, level and name subclips; SetClipBoard later
      // only swaps the chicken it shows.
      ChickenPreview curCP = new ChickenPreview(null);
      curCP.SetClipChickenViewer(mc, MC_FAKE_CHICKEN, true);
      curCP.SetClipLevel(mc, MC_LVL_CHICKEN);
      curCP.SetClipName(mc, MC_NAME_CHICKEN);
      m_chickenPreview[index] = curCP;
    }
  }

  protected override void EndInitInterface()
  {
    base.EndInitInterface();
    // The first load is the FRIENDLY list from rank 0, both set in InitInterface.
    ShowRankingType(m_currentLeaderBoad, m_startIndex);
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);
    switch (_button.buttonName)
    {
      case BTN_GREEN_ARROW_LEFT:
        m_arrowLeft = _button;
        _button.SetCallBack(new CallBackBtnMethod(OnArrows));
        // The arrow params are signed one-page steps that OnArrows adds to m_startIndex.
        _button.SetParam(-NB_BOARD);
        break;

      case BTN_GREEN_ARROW_RIGHT:
        m_arrowRight = _button;
        _button.SetCallBack(new CallBackBtnMethod(OnArrows));
        _button.SetParam(NB_BOARD);
        break;

      case BTN_SINGLE_PLAYER:
        _button.SetCallBack(new CallBackBtnMethod(OnChangeRankingType));
        _button.SetParam(typeLeaderBoard.FRIENDLY);
        Utils.SetClipText(_button.GetMovieClip(), UTextManager.GetText("txt__BT_FriendFight"));
        break;

      case BTN_MULTI_FRIENDLY:
        _button.SetCallBack(new CallBackBtnMethod(OnChangeRankingType));
        _button.SetParam(typeLeaderBoard.TOURNAMENT);
        Utils.SetClipText(_button.GetMovieClip(), UTextManager.GetText("txt__Tournament"));
        break;

      case BTN_MULTI_DEATH:
        _button.SetCallBack(new CallBackBtnMethod(OnChangeRankingType));
        _button.SetParam(typeLeaderBoard.DEATH);
        Utils.SetClipText(_button.GetMovieClip(), UTextManager.GetText("txt__BT_DeathFight"));
        break;

      case BTN_MY_RANKING:
        _button.SetCallBack(new CallBackBtnMethod(OnShowMyChicken));
        break;
    }
  }

  #region SelectRanking

  private bool OnArrows(GUIButton _button)
  {
    // Moves one page and clamps at 0: from 0 the left arrow gives -3, which is clamped to 0, so
    // the first page is requested again.
    m_startIndex += (int)_button.GetParam();
    m_startIndex = Mathf.Max(0, m_startIndex);

    ShowRankingType(m_currentLeaderBoad, m_startIndex);
    return true;
  }

  private bool OnChangeRankingType(GUIButton _button)
  {
    typeLeaderBoard type = (typeLeaderBoard)(int)_button.GetParam();
    // Pressing the button of the type already shown does nothing unless the "my ranking" view is
    // up, in which case it returns to that type's first page.
    if (m_currentLeaderBoad != type || m_myRanking)
    {
      m_startIndex = 0;
      ShowRankingType(type, m_startIndex);
    }

    return true;
  }

  private bool OnShowMyChicken(GUIButton _button)
  {
    m_startIndex = 0;
    ShowMyRankingType(m_currentLeaderBoad);
    return true;
  }

  private void ShowMyRankingType(typeLeaderBoard _typeToShow)
  {
    m_currentLeaderBoad = _typeToShow;
    m_myRanking = true;
    MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);

    // Asks for the current chicken's rank in this type; ParseMyRanking handles the reply and
    // ErrorRanking handles a failure.
    HttpRequests.GetMyPositionLeaderBoard(ChickenManager.Instance.CurrentChicken.ID, _typeToShow, ParseMyRanking, ErrorRanking);
  }

  private void ParseMyRanking(string _myResult)
  {
    int outResult;
    bool success = int.TryParse(_myResult, out outResult);

    if (success)
    {
      // The rank becomes the page start, so the player's own row is the first row shown; for
      // example, a reply of "42" requests the page from 42.
      m_startIndex = outResult;
      ShowRankingType(m_currentLeaderBoad, m_startIndex);
      // Set after ShowRankingType, which clears the flag, so that the type buttons can still leave
      // this view.
      m_myRanking = true;
    }
    else
    {
      outResult = m_startIndex;
      // Only this code gets a message; any other non-numeric reply leaves the list as it was.
      if (_myResult == "chicken_not_classified")
      {
        MEMenu.AddPopup(UTextManager.GetText("txt__Classements"), UTextManager.GetText("txt__leaderboard_no_player_info"), MEPopupType.Alert);
      }
    }
  }

  private void ShowRankingType(typeLeaderBoard _typeToShow, int _start)
  {
    // A plain page request ends the "my ranking" view.
    m_myRanking = false;

    m_currentLeaderBoad = _typeToShow;
    MEMenu.AddPopup(UTextManager.GetText("txt__Loading"), UTextManager.GetText("txt__PleaseWait"), MEPopupType.Load);

    HttpRequests.GetTopLeaderBoard(_start, _typeToShow, ParseResultTopLeaderBoard, ErrorRanking);
  }

  private void ErrorRanking(string _error)
  {
    PopupManager.instance.CloseInterface((int)GUIConstants.PopupType.Load);

    var config = new PopupBase.PopupConfig();
    config.SetText("Title", UTextManager.GetText("txt__ERROR"));
    config.SetText("Message", UTextManager.GetText("txt__LEADERBOARDERROR"));
    // With the back button hidden, the alert's only answer leaves this menu through OnErrorClose.
    config.SetBtnVisible(BTN_BACK, false);
    config.OnAnswer = OnErrorClose;
    GUIManager.OpenPopup(GUIConstants.PopupType.Alert, true, config);

    // Reverts the failed page step, so the next arrow press counts from the page on screen.
    m_startIndex = m_lastIndex;
  }

  private void OnErrorClose(bool b)
  {
    GUIManager.GoBackMenu();
  }

  #region Parsing results

  private void ParseResultTopLeaderBoard(string a_result)
  {
    // This reply keeps the current rows, reverts the start and shows an error alert.
    if (a_result == "chicken_not_classified")
    {
      m_startIndex = m_lastIndex;
      MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
    }
    else if (a_result.StartsWith("no"))
    {
      // Replies starting with "no" are failures too: the loading popup is removed, an alert is
      // shown and the start is reverted.
      MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
      MEMenu.AddPopup(UTextManager.GetText("txt__ERROR"), UTextManager.GetText("txt__LEADERBOARDERROR"), MEPopupType.Alert);
      m_startIndex = m_lastIndex;
    }
    else
    {
      m_resultRequest = a_result;
      // Any other reply is the page data; it is stored, and the total count is requested before
      // anything is parsed.
      HttpRequests.GetNbPagesLeaderboard(m_currentLeaderBoad, ParseResultNbPagesLeaderBoardRequest, (string a_subError) =>
      {
        MEMenu.RemovePopup(UTextManager.GetText("txt__Loading"), true);
        MEMenu.AddPopup("_ERROR", "_LEADERBOARDERROR", MEPopupType.Alert);
      });
    }
	
	// Runs after every branch, so the loading popup is closed whether the reply was data or an
	// error code.
	PopupManager.instance.CloseInterface((int) GUIConstants.PopupType.Load);
  }

  private void ParseResultNbPagesLeaderBoardRequest(string _subResult)
  {
    m_maxPlayers = int.Parse(_subResult);
    // Only here, once both replies are in, is the requested start committed as the last good page.
    m_lastIndex = m_startIndex;

    // The reply is a set of '\x01'-separated segments: one per row, each holding '\x02'-separated
    // fields, with the XML of all chickens as the last segment.
    string[] leader = m_resultRequest.Split('\x01');
    m_infosLeader.Clear();
    System.Xml.XmlDocument document = MEData.LoadXML(leader[leader.Length - 1], false);
    foreach (System.Xml.XmlNode chicken in document.GetElementsByTagName("chicken"))
    {
      LeaderBoardInfos info = new LeaderBoardInfos(new Chicken(true));
      info.m_chicken.SetFromXmlNode(chicken);
      // Chickens with a category below 1 are shown as YOUNG at level 2, with their XP reset for
      // that category.
      if ((int)info.m_chicken.CATEGORY < 1)
      {
        info.m_chicken.CATEGORY = Category.YOUNG;
        info.m_chicken.ReinitXPFromCategory(Category.YOUNG);
        info.m_chicken.m_stats[ChickenStat.level] = 2;
        info.m_chicken.EvolveCategory(Category.YOUNG, true);
      }
      m_infosLeader.Add(info);
    }

    // Row fields are matched to chickens by position, so segment i fills the i-th chicken from the
    // XML, with field 0 as the rank and field 2 as the win count; field 1 is not read.
    for (int i = 0; i < leader.Length - 1; i++)
    {
      string[] values = leader[i].Split('\x02');
      m_infosLeader[i].pos = int.Parse(values[0]);
      m_infosLeader[i].nb_Wins = int.Parse(values[2]);
    }

    RefreshBoards();
  }

  #endregion

  #endregion SelectRanking

  private void RefreshBoards()
  {
    string currentDepth;
    for (int index = 0; index < m_chickenPreview.Length; index++)
    {
      currentDepth = MC_BOARD_BASE + (index < 9 ? "0" : string.Empty) + (index + 1);
      UMovieClip mc = guiMovieClip.FindByTag(currentDepth) as UMovieClip;
      SetClipBoard(mc, index);
    }

    // The left arrow shows past the first page, and the right arrow shows while the count reaches
    // this page's end: with 7 players, start 3 gives 7 >= 6 and shows it, while start 6 gives 7 >=
    // 9 and hides it.
    m_arrowLeft.Visible = m_startIndex > 0;
    m_arrowRight.Visible = m_maxPlayers >= m_startIndex + m_chickenPreview.Length;
  }

  private void SetClipBoard(UMovieClip _clipBoard, int _index)
  {
    // Rows past the number of parsed entries are hidden, so a last page with 2 entries hides the
    // third row.
    if (m_infosLeader.Count > _index)
    {
      _clipBoard.Visible = true;

      LeaderBoardInfos info = m_infosLeader[_index];

      Utils.SetClipText(_clipBoard, MC_NB_VICTORIE, info.nb_Wins.ToString());
      Utils.SetClipText(_clipBoard, MC_MEDAL, info.pos.ToString());
      m_chickenPreview[_index].SetChicken(info.m_chicken);
    }
    else
    {
      _clipBoard.Visible = false;
    }
  }
}
