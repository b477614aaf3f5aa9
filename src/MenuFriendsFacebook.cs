/*
 * A menu screen that shows a page of Facebook friends, either to pick a friend's chicken to fight
 * or to send a gift accessory to a friend. Setup hides the clips of the other page and wires the
 * buttons by name. After setup the menu asks FriendsManager for the Facebook list, and Update
 * fills the four friend rows once the list is loaded. Clicking a row stores that friend and builds
 * the list of the friend's chickens allowed in the current fight type. The row offset, the chicken
 * offset and that index list are shared state behind all the arrow, preview and challenge
 * handlers.
 */
using System;
using System.Collections.Generic;
using BulkyPix.Unity;

public class MenuFriendsFacebook : MenuBase
{
  /// <summary>
  /// One opponent slot, filled in InitButton from "btn_opposants01"; UpdateChickenView hides, shows
  /// and fills it, and its length bounds the chicken-arrow clamp.
  /// </summary>
  private GUIButton[] m_opponents = new GUIButton[1];
  /// <summary>
  /// Created on first use in UpdateChickenView, reused after that through SetChicken, and released
  /// in PrepareCloseInterface.
  /// </summary>
  private ChickenPreview[] m_preview = new ChickenPreview[1];
  /// <summary>
  /// Index 0 is the left (back) arrow and index 1 the right (forward) arrow; UpdateChickenArrows
  /// sets their visibility.
  /// </summary>
  private UMovieClip[] m_chickenArrowTab = new UMovieClip[2];
  /// <summary>
  /// Same layout as the chicken arrows, driven by UpdateFriendArrows from the friend row offset.
  /// </summary>
  private UMovieClip[] m_friendArrowTab = new UMovieClip[2];
  /// <summary>
  /// Row buttons and the FriendsPreview at the same index run in parallel; both are built once in
  /// InitFriendsClip.
  /// </summary>
  private GUIButton[] m_mcListFriend;
  private FriendsPreview[] m_friendPreviews;
  /// <summary>
  /// Set when a list load is requested; Update clears it on the first frame the list is LOADED, so
  /// each request fills the rows once.
  /// </summary>
  private bool m_waitLoadList;
  /// <summary>
  /// Index in the friend list of the friend shown in the top row; the arrows move it by whole pages
  /// of 4.
  /// </summary>
  private int m_indexFriend;
  /// <summary>
  /// Position in m_validChickenIndexList, not in the friend's m_chickens.
  /// </summary>
  private int m_indexChicken;
  /// <summary>
  /// Indices into m_currentFriend.m_chickens of the chickens that pass isValidOpponent; null until
  /// a friend with a chicken list is chosen.
  /// </summary>
  private List<int> m_validChickenIndexList;
  private Chicken m_currentChicken;
  private SousMenuCompetence m_comp;
  private GUIButton m_btnFriendAffrontInvite;
  /// <summary>
  /// A new object built in OnFriendClick from four fields of the clicked row's data; it is also
  /// stored as the challenge button's parameter.
  /// </summary>
  private FriendsDatas m_currentFriend;
  private const string BTN_CHALLENGE = "btn_affronter";
  private const string BTN_DEATH_CHALLENGE = "btn_defier_mort";
  private const string BTN_CHICKEN_FRIEND = "btn_amis_application";
  private const string BTN_FACEBOOK_FRIEND = "btn_amis_facebook";
  private const string BTN_ARROW_CHICKEN_LEFT = "btn_fleche_monnaie01";
  private const string BTN_ARROW_CHICKEN_RIGHT = "btn_fleche_monnaie02";
  private const string BTN_OPPONENT_1 = "btn_opposants01";
  private const string BTN_OPPONENT_2 = "btn_opposants02";
  private const string BTN_BLUE_ARROW_1 = "btn_fleche_blue01";
  private const string BTN_BLUE_ARROW_2 = "btn_fleche_blue02";
  private const string MC_ENCART_FRIEND = "mc_encart_amis_facebook";
  private const string MC_COMPETENCE_FRIEND_CHICKEN = "mc_encart_vie_ami_facebook";
  private const string MC_FRIENDS_FACEBOOK_DEFIS = "mc_amis_facebook_defi";
  private const string MC_FRIENDS_GIFT = "mc_encart_amis_facebook_gift";
  private const string MC_BASE_FRIEND_DEFI = "mc_ligne_facebook_defi_";
  private const string MC_BASE_FRIEND_GIFT = "mc_ligne_facebook_";
  private const string MC_TXT_NAME_FRIEND = "mc_txt_defi_nom_joueur2";
  private const string MC_FAKE_PICTURE = "mc_fake_picture";
  private const string MC_TXT_NAME_CHICKEN = "mc_txt_name_poulet04";
  private const string MC_TXT_LEVEL_CHICKEN = "mc_txt_level04";
  private const string MC_FAKE_HEAD_CHICKEN = "mc_fake_tete_poulet";
  private const string MC_WEAPON = "mc_weapons_apercu";
  private const string MC_ARMOR = "mc_armures_apercu";
  private const string MC_HELMET = "mc_casques_apercu";
  /// <summary>
  /// Rows per page; the paging code writes this 4 as a literal for the row arrays, the arrow steps
  /// and the clamps.
  /// </summary>
  private const int NB_LIGNE_DEFIS = 4;
  private const int NB_CHICKEN_PREVIEW = 1;
  private const string LAYER_ARMOR_APERCU = "layer_armor_apercu";
  private const string LAYER_POTIONS = "layer_potions";
  private const string LAYER_FRIEND_GIFT = "layer_encart_amis_facebook_gift";
  private const string MC_TXT_X = "mc_txt_x";

  public MenuFriendsFacebook()
    : base(GUIConstants.MenuType.FriendsPage, "chicken_interface/CLIP_mc_ecran_facebook_prefab")
  {
  }

  /// <summary>
  /// Each non-null chicken preview is released before the base close runs.
  /// </summary>
  public override void PrepareCloseInterface()
  {
    if (this.m_preview != null)
    {
      foreach (ChickenPreview chickenPreview in this.m_preview)
      {
        if (chickenPreview != null)
          chickenPreview.Release();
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
    // The potions layer is hidden on both pages.
    this.guiMovieClip.GetLayer("layer_potions").Visible = false;
    // Only the two listed interface IDs get a page setup; any other ID skips the row creation that
    // later methods index into.
    switch ((GUIConstants.MenuType) this.m_interfaceID)
    {
      case GUIConstants.MenuType.FriendsPage:
        this.InitFriendPage();
        break;
      case GUIConstants.MenuType.GiftPage:
        this.InitGiftPage();
        break;
    }
    // The arrow clips are looked up by the same tags that InitButton uses to wire their callbacks.
    this.m_friendArrowTab[0] = this.guiMovieClip.FindByTag("btn_fleche_blue01") as UMovieClip;
    this.m_friendArrowTab[1] = this.guiMovieClip.FindByTag("btn_fleche_blue02") as UMovieClip;
    this.m_chickenArrowTab[0] = this.guiMovieClip.FindByTag("btn_fleche_monnaie01") as UMovieClip;
    this.m_chickenArrowTab[1] = this.guiMovieClip.FindByTag("btn_fleche_monnaie02") as UMovieClip;
  }

  private void InitGiftPage()
  {
    // The gift page hides the chicken panel, the skill panel, both fight buttons and the challenge
    // frame, so only the gift rows and the accessory preview remain.
    this.guiMovieClip.GetLayer("mc_encart_poulets_amis_facebook").Visible = false;
    this.guiMovieClip.GetLayer("layer_encart_vie_ami_facebook").Visible = false;
    this.guiMovieClip.GetLayer("layer_btn_affronter").Visible = false;
    this.guiMovieClip.GetLayer("layer_btn_defier_mort").Visible = false;
    this.guiMovieClip.GetLayer("layer_encart_amis_facebook").Visible = false;
    this.guiMovieClip.GetLayer("layer_potions").Visible = false;
    Utils.SetClipText(this.guiMovieClip, "mc_txt_description_training", UTextManager.GetText("txt__DailyBonusChoice"));
    this.InitFriendsClip("mc_encart_amis_facebook_gift", "mc_ligne_facebook_");
  }

  /// <summary>
  /// The friend page hides the gift frame and all three accessory previews; each preview clip is
  /// null-checked before it is hidden.
  /// </summary>
  private void InitFriendPage()
  {
    this.guiMovieClip.FindByTag("mc_txt_x").Visible = false;
    this.guiMovieClip.GetLayer("layer_encart_amis_facebook_gift").Visible = false;
    this.guiMovieClip.GetLayer("layer_armor_apercu").Visible = false;
    UMovieClipBase umovieClipBase1 = this.guiMovieClip.FindByTag("mc_weapons_apercu");
    UMovieClipBase umovieClipBase2 = this.guiMovieClip.FindByTag("mc_armures_apercu");
    UMovieClipBase umovieClipBase3 = this.guiMovieClip.FindByTag("mc_casques_apercu");
    if ((UnityEngine.Object) umovieClipBase1 != (UnityEngine.Object) null)
      umovieClipBase1.Visible = false;
    if ((UnityEngine.Object) umovieClipBase2 != (UnityEngine.Object) null)
      umovieClipBase2.Visible = false;
    if ((UnityEngine.Object) umovieClipBase3 != (UnityEngine.Object) null)
      umovieClipBase3.Visible = false;
    this.InitFriendsClip("mc_amis_facebook_defi", "mc_ligne_facebook_defi_");
  }

  /// <summary>
  /// The row clips for the tag base must all exist in the prefab, because each result is
  /// dereferenced without a check.
  /// </summary>
  private void InitFriendsClip(string tagFriends, string baseLigne)
  {
    if (this.m_mcListFriend == null)
    {
      this.m_mcListFriend = new GUIButton[4];
      this.m_friendPreviews = new FriendsPreview[4];
    }
    for (int index = 0; index < this.m_mcListFriend.Length; ++index)
    {
      // Row tags use a 1-based, two-digit suffix: index 0 gives base+"01" and index 3 gives
      // base+"04"; from index 9 there is no zero, so index 9 would give base+"10".
      string tag = baseLigne + (index < 9 ? "0" : string.Empty) + (object) (index + 1);
      UMovieClip umovieClip = this.guiMovieClip.FindByTag(tag) as UMovieClip;
      // Components are added only once per row; on a later call the buttons stay on the clips
      // found the first time and are only hidden again.
      if ((UnityEngine.Object) this.m_mcListFriend[index] == (UnityEngine.Object) null)
      {
        this.m_mcListFriend[index] = umovieClip.gameObject.AddComponent<GUIButton>();
        this.m_mcListFriend[index].SetCallBack(new CallBackBtnMethod(this.OnFriendClick), null, null, null, null);
        this.m_friendPreviews[index] = umovieClip.gameObject.AddComponent<FriendsPreview>();
      }
      // Every row starts hidden until InitFriendList fills it from the loaded list.
      this.m_mcListFriend[index].Visible = false;
    }
  }

  /// <summary>
  /// Interface ID 13 redraws the chicken panel and ID 31 redraws the gift preview; any other ID
  /// draws nothing.
  /// </summary>
  private void updateCurrentView()
  {
    if (this.m_interfaceID == 13)
      this.UpdateChickenView();
    else if (this.m_interfaceID == 31)
      this.UpdateGift();
  }

  /// <summary>
  /// The first view is drawn before any friend exists, so the chicken panel starts hidden; then the
  /// Facebook list load starts and Update is armed to poll it.
  /// </summary>
  protected override void EndInitInterface()
  {
    base.EndInitInterface();
    this.updateCurrentView();
    this.m_waitLoadList = true;
    FriendsManager.Instance.initFriendsList(STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK);
  }

  private void Update()
  {
    // Does nothing until a load is pending and the manager reports LOADED; then both offsets go
    // back to the first page and the first chicken.
    if (!this.m_waitLoadList || FriendsManager.Instance.GetStateList() != STATE_FRIENDSLIST.LOADED)
      return;
    this.m_waitLoadList = false;
    this.m_indexFriend = 0;
    this.m_indexChicken = 0;
    this.InitFriendList();
  }

  /// <summary>
  /// Row i shows friend i + m_indexFriend when that friend exists. Example: with 6 friends at
  /// offset 4, rows 0 and 1 show friends 4 and 5, and rows 2 and 3 stay hidden.
  /// </summary>
  private void InitFriendList()
  {
    if (FriendsManager.Instance.GetStateList() == STATE_FRIENDSLIST.LOADED)
    {
      List<FriendsDatas> listFriend = FriendsManager.Instance.GetListFriend();
      for (int index = 0; index < this.m_mcListFriend.Length; ++index)
      {
        GUIButton mcListFriend = this.m_mcListFriend[index];
        FriendsPreview friendPreview = this.m_friendPreviews[index];
        if (listFriend.Count > index + this.m_indexFriend)
        {
          mcListFriend.Visible = true;
          FriendsDatas friendsDatas = listFriend[index + this.m_indexFriend];
          Utils.SetClipText(mcListFriend.GetMovieClip(), "mc_txt_defi_nom_joueur2", friendsDatas.m_nickname);
          mcListFriend.SetParam((object) friendsDatas);
          friendPreview.SetParams(friendsDatas);
          bool flag = true;
          // The scan stops at the first chicken that fails isValidOpponent, and the row turns
          // grey. A friend with no chickens stays ungreyed.
          for (int index1 = 0; index1 < friendsDatas.m_chickens.Count && flag; ++index1)
          {
            if (!this.isValidOpponent(friendsDatas.m_chickens[index1]))
              flag = false;
          }
          mcListFriend.SetGrey(!flag);
        }
        else
          mcListFriend.Visible = false;
      }
    }
    // Runs even when the list is not loaded, so the panel is redrawn on every call.
    this.updateCurrentView();
  }

  private void UpdateChickenView()
  {
    // Resets the selected chicken to the one at the current offset, replacing any slot picked
    // through OnOpponents.
    if (this.m_currentFriend != null && this.m_validChickenIndexList != null && this.m_validChickenIndexList.Count > this.m_indexChicken)
      this.m_currentChicken = this.m_currentFriend.m_chickens[this.m_validChickenIndexList[this.m_indexChicken]];
    else
      this.m_currentChicken = (Chicken) null;
    // The skill panel is created once on the friend-skill clip and then reused.
    if (this.m_comp == null)
      this.m_comp = new SousMenuCompetence(this.guiMovieClip.FindByTag("mc_encart_vie_ami_facebook") as UMovieClip, (Chicken) null, true);
    if (this.m_currentFriend != null && this.m_validChickenIndexList.Count > this.m_indexChicken)
    {
      this.m_comp.Visible = true;
      this.m_comp.SetChicken(this.m_currentChicken);
      for (int index = 0; index < this.m_preview.Length; ++index)
      {
        // The slot index is added to the offset; with the single slot, slot 0 shows valid chicken
        // m_indexChicken.
        int validChickenIndex = this.m_indexChicken + index;
        if (validChickenIndex < this.m_validChickenIndexList.Count)
        {
          this.m_opponents[index].Visible = true;
          if (this.m_preview[index] == null)
          {
            this.m_preview[index] = new ChickenPreview(this.m_currentFriend.m_chickens[this.m_validChickenIndexList[validChickenIndex]]);
          }
          else
          {
            this.m_preview[index].SetChicken(this.m_currentFriend.m_chickens[this.m_validChickenIndexList[validChickenIndex]]);
          }
          // The preview is bound to the slot button's clip again on each redraw, and the button
          // keeps the chicken as its parameter for OnOpponents.
          this.m_preview[index].SetClipChickenViewer(this.m_opponents[index].GetMovieClip(), "mc_fake_tete_poulet", true);
          this.m_preview[index].SetClipLevel(this.m_opponents[index].GetMovieClip(), "mc_txt_level04");
          this.m_preview[index].SetClipName(this.m_opponents[index].GetMovieClip(), "mc_txt_name_poulet04");
          this.m_opponents[index].SetParam((object) this.m_currentFriend.m_chickens[this.m_validChickenIndexList[validChickenIndex]]);
        }
        else
        {
          this.m_opponents[index].Visible = false;
        }
      }
    }
    else
    {
      // With no friend or no valid chicken at the offset, the slot and the skill panel are hidden.
      for (int index = 0; index < this.m_preview.Length; ++index)
      {
        this.m_opponents[index].Visible = false;
      }
      this.m_comp.Visible = false;
    }
    this.UpdateChickenArrows();
    this.UpdateFriendArrows();
  }

  private void UpdateGift()
  {
    // Shows only the preview clip for the gift accessory's type and sets its frame from m_frame;
    // the armor layer is shown only for armor, and any other type hides all three. GetAccessory
    // must return an accessory for this ID, because its fields are read without a check.
    int giftAccessoryId = FriendsManager.Instance.AccessoryGiftId;
    ChickenAccessory accessory = ChickenAccessoryManager.GetAccessory(giftAccessoryId, false);
    UMovieClip umovieClip1 = this.guiMovieClip.FindByTag("mc_armures_apercu") as UMovieClip;
    UMovieClip umovieClip2 = this.guiMovieClip.FindByTag("mc_casques_apercu") as UMovieClip;
    UMovieClip umovieClip3 = this.guiMovieClip.FindByTag("mc_weapons_apercu") as UMovieClip;
    UMovieClipLayer layer = this.guiMovieClip.GetLayer("layer_armor_apercu");
    if (accessory.m_type == typeAccessory.WEAPON)
    {
      umovieClip1.Visible = false;
      layer.Visible = false;
      umovieClip2.Visible = false;
      umovieClip3.Visible = true;
      umovieClip3.SetState(accessory.m_frame);
    }
    else if (accessory.m_type == typeAccessory.ARMOR)
    {
      umovieClip1.Visible = true;
      layer.Visible = true;
      umovieClip2.Visible = false;
      umovieClip3.Visible = false;
      umovieClip1.SetState(accessory.m_frame);
    }
    else if (accessory.m_type == typeAccessory.HELMET)
    {
      umovieClip1.Visible = false;
      layer.Visible = false;
      umovieClip2.Visible = true;
      umovieClip3.Visible = false;
      umovieClip2.SetState(accessory.m_frame);
    }
    else
    {
      umovieClip1.Visible = false;
      layer.Visible = false;
      umovieClip2.Visible = false;
      umovieClip3.Visible = false;
    }
    this.UpdateChickenArrows();
    this.UpdateFriendArrows();
  }

  /// <summary>
  /// An empty uid selects the invitation label; any other uid selects the fight label.
  /// </summary>
  private void UpdateFightBtn()
  {
    if (this.m_currentFriend.m_uid == string.Empty)
      Utils.SetClipText((UMovieClipBase) this.m_btnFriendAffrontInvite.GetMovieClip(), "txt__FriendsInvitation");
    else
      Utils.SetClipText((UMovieClipBase) this.m_btnFriendAffrontInvite.GetMovieClip(), "txt__Affront");
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);
    // Chicken arrows carry steps of -1 and +1, and friend arrows carry steps of -4 and +4 (one
    // page). The death-challenge button is hidden, and the in-app friends button is hidden but
    // still wired.
    switch (_button.buttonName)
    {
      case "btn_affronter":
        this.m_btnFriendAffrontInvite = _button;
        _button.SetCallBack(new CallBackBtnMethod(this.OnChallenge), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        break;
      case "btn_defier_mort":
        _button.Visible = false;
        break;
      case "btn_amis_application":
        _button.Visible = false;
        _button.SetParam((object) STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL);
        _button.SetCallBack(new CallBackBtnMethod(this.OnChickenFriend), new CallBackBtnMethod(this.OnCheckFriendBtn), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        break;
      case "btn_amis_facebook":
        _button.SetParam((object) STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_FACEBOOK);
        _button.SetCallBack(new CallBackBtnMethod(this.OnFacebookFriend), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        Utils.SetClipText((UMovieClipBase) _button.GetMovieClip(), UTextManager.GetText("txt__FriendsInvitation"));
        break;
      case "btn_fleche_monnaie01":
        _button.SetParam((object) -1);
        _button.SetCallBack(new CallBackBtnMethod(this.OnChickenArrows), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        break;
      case "btn_fleche_monnaie02":
        _button.SetCallBack(new CallBackBtnMethod(this.OnChickenArrows), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        _button.SetParam((object) 1);
        break;
      case "btn_opposants01":
        this.m_opponents[0] = _button;
        _button.SetCallBack(new CallBackBtnMethod(this.OnOpponents), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        break;
      case "btn_fleche_blue01":
        _button.SetCallBack(new CallBackBtnMethod(this.OnArrowFriend), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        _button.SetParam((object) -4);
        break;
      case "btn_fleche_blue02":
        _button.SetCallBack(new CallBackBtnMethod(this.OnArrowFriend), (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null, (CallBackBtnMethod) null);
        _button.SetParam((object) 4);
        break;
    }
  }

  /// <summary>
  /// Parameters are ignored; the page content comes from FriendsManager and the interface ID.
  /// </summary>
  public override void SetParams(params object[] _parameters)
  {
  }

  private bool OnChallenge(GUIButton _button)
  {
    // With no friend picked, the friend is read from this button's parameter, which OnFriendClick
    // set.
    if (this.m_currentFriend == null)
      this.m_currentFriend = (FriendsDatas) _button.GetParam();
    if (this.m_validChickenIndexList == null)
      this.generateValidChickenList();
    if (this.m_currentChicken == null && this.m_validChickenIndexList != null && this.m_validChickenIndexList.Count > this.m_indexChicken)
      this.m_currentChicken = this.m_currentFriend.m_chickens[this.m_validChickenIndexList[this.m_indexChicken]];
    // An empty uid means an invitation, not a fight.
    if (this.m_currentFriend != null && this.m_currentFriend.m_uid == string.Empty)
    {
      FriendsManager.Instance.InviteFacebookFriend(this.m_currentFriend);
    }
    else if (this.m_currentFriend != null && this.m_currentChicken != null)
    {
      GUIManager.Instance.m_fightingFlow = GUIManager.fightFlow.FightFlowFriend;
      // The uid must be decimal integer text within int range, because int.Parse throws otherwise.
      // Slot 0 gets the friend uid and slot 1 gets the chosen chicken ID, before the menu moves to
      // weapon selection.
      GUIManager.Instance.m_fightFlowData[0] = int.Parse(this.m_currentFriend.m_uid);
      GUIManager.Instance.m_fightFlowData[1] = this.m_currentChicken.ID;
      ChickenManager.Instance.Opponent = this.m_currentChicken;
      GUIManager.GotoMenu(GUIConstants.MenuType.WeaponSelection, new object[0]);
    }
    return true;
  }

  private bool OnChickenFriend(GUIButton _button)
  {
    // The list type changes to in-app friends, and the re-armed poll in Update refills the rows
    // from the first page once the state is LOADED.
    this.m_waitLoadList = true;
    FriendsManager.Instance.setTypeOfList(STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL);
    return true;
  }

  private bool OnFacebookFriend(GUIButton _button)
  {
    // With a valid session, the hosting page's JavaScript function is called and the invite is
    // also sent through BulkyFacebook. Without one, a popup offers to link the account.
    if (BulkyFacebook.Instance.isSessionValid)
    {
      UnityEngine.Application.ExternalCall("inviteFriendsOnFacebook", new object[0]);
      BulkyFacebook.Instance.InviteFriends();
    }
    else
    {
      PopupBase.PopupConfig config = new PopupBase.PopupConfig();
      config.SetText("Title", UTextManager.GetText("txt__facebook_not_linked_title"));
      config.SetText("Message", UTextManager.GetText("txt__facebook_not_linked"));
      config.SetBtnVisible("btn_valid", true);
      config.SetBtnVisible(BTN_BACK, true);
      // A false answer (back) closes with no action. Confirming runs Login, then GetMyInfos, then
      // account association; failures at either step do nothing.
      config.OnAnswer = (Action<bool>) (obj =>
      {
        if (!obj)
          return;
        BulkyFacebook.Instance.Login(new Action(this.OnLoginSuccessful), new Action<string>(this.OnLoginFailed));
      });
      GUIManager.OpenPopup(GUIConstants.PopupType.Generic, false, new object[1]
      {
        (object) config
      });
    }
    return true;
  }

  private void OnLoginSuccessful()
  {
    BulkyFacebook.Instance.GetMyInfos(new Action(this.OnInfosSuccessful), new Action(this.OnInfosFailed));
  }

  private void OnLoginFailed(string error)
  {
  }

  private void OnInfosSuccessful()
  {
    CFMain.Instance.BulkyAssociateCurrentAccount(false);
  }

  private void OnInfosFailed()
  {
  }

  private bool OnCheckFriendBtn(GUIButton _button)
  {
    // The parameter is the list type this button stands for; the result is false when that list is
    // already the current one.
    STATE_CURRENT_FRIENDSLIST _state = (STATE_CURRENT_FRIENDSLIST) _button.GetParam();
    return !FriendsManager.Instance.isCurrentState(_state);
  }

  private bool OnChickenArrows(GUIButton _button)
  {
    int int32 = Convert.ToInt32(_button.GetParam());
    if (this.m_currentFriend != null && this.m_validChickenIndexList != null && this.m_opponents != null)
    {
      // The offset is kept in [0, validCount - slots]. Example: with 5 valid chickens and 1 slot,
      // 3 + 1 gives 4, and 4 + 1 stays 4.
      this.m_indexChicken = UnityEngine.Mathf.Clamp(this.m_indexChicken + int32, 0, this.m_validChickenIndexList.Count - this.m_opponents.Length);
      this.UpdateChickenView();
    }
    return true;
  }

  private bool OnOpponents(GUIButton _button)
  {
    // The slot parameter is the chicken placed there by UpdateChickenView; the skill panel shows
    // it until the next redraw resets the selection to the offset's chicken.
    this.m_currentChicken = (Chicken) _button.GetParam();
    if (this.m_comp != null)
      this.m_comp.SetChicken(this.m_currentChicken);
    this.UpdateChickenArrows();
    this.UpdateFriendArrows();
    return true;
  }

  private bool OnFriendClick(GUIButton _button)
  {
    // A row without data changes nothing but the arrow visibility.
    FriendsDatas valueOrNull = (FriendsDatas) _button.GetParam();
    if (valueOrNull != null)
    {
      this.m_currentFriend = new FriendsDatas();
      this.m_currentFriend.m_chickens = valueOrNull.m_chickens;
      this.m_currentFriend.m_fid = valueOrNull.m_fid;
      this.m_currentFriend.m_nickname = valueOrNull.m_nickname;
      this.m_currentFriend.m_uid = valueOrNull.m_uid;
      this.m_btnFriendAffrontInvite.SetParam((object) this.m_currentFriend);
      // The valid list is rebuilt for this friend. On interface 13 the view returns to the first
      // valid chicken; on any other interface the gift goes to the friend at once.
      this.generateValidChickenList();
      if (this.m_interfaceID == 13)
      {
        this.m_indexChicken = 0;
        this.UpdateChickenView();
      }
      else
        FriendsManager.Instance.GiveAccessoryToFriend(this.m_currentFriend);
    }
    this.UpdateChickenArrows();
    this.UpdateFriendArrows();
    return true;
  }

  private bool OnArrowFriend(GUIButton _btn)
  {
    List<FriendsDatas> listFriend = FriendsManager.Instance.GetListFriend();
    // One step moves a whole page, then the offset is clamped to [0, count - 4]. Example: with 10
    // friends at offset 4, +4 gives 8, which clamps to 6, so the last page shows friends 6 to 9.
    this.m_indexFriend += Convert.ToInt32(_btn.GetParam());
    this.m_indexFriend = UnityEngine.Mathf.Clamp(this.m_indexFriend, 0, listFriend.Count - 4);
    this.InitFriendList();
    this.UpdateChickenArrows();
    this.UpdateFriendArrows();
    return true;
  }

  public override void Refresh()
  {
    base.Refresh();
    // The skill panel is refreshed only after UpdateChickenView has created it.
    if (this.m_comp == null)
      return;
    this.m_comp.Refresh();
  }

  public void UpdateChickenArrows()
  {
    // The && tests read the valid list only when a friend is set. The right arrow shows while at
    // least one valid chicken lies past the offset, which matches the single slot.
    this.m_chickenArrowTab[0].Visible = this.m_currentFriend != null && this.m_indexChicken > 0;
    this.m_chickenArrowTab[1].Visible = this.m_currentFriend != null && this.m_indexChicken + 1 < this.m_validChickenIndexList.Count;
  }

  public void UpdateFriendArrows()
  {
    // The right arrow shows while friends remain past this page. Example: with 10 friends, offset
    // 4 gives 8 < 10 and the arrow shows; offset 6 gives 10 < 10 and it is hidden.
    this.m_friendArrowTab[0].Visible = this.m_indexFriend > 0;
    this.m_friendArrowTab[1].Visible = this.m_indexFriend + 4 < FriendsManager.Instance.GetListFriend().Count;
  }

  public bool isValidOpponent(Chicken _chicken)
  {
    // Death fight types accept only chickens of level 15 or more; every other fight type accepts
    // any chicken. The result depends on the fight type at the time of the call.
    FightType currentFightType = SelectOpponent.Instance._currentFightType;
    if ((currentFightType == FightType.DEATH || currentFightType == FightType.DEATH_FRIENDS) && !(_chicken.m_stats[ChickenStat.level] >= 15))
      return false;
    return true;
  }

  public void generateValidChickenList()
  {
    // Reset to null first, so a missing friend or chicken list leaves no stale indices.
    this.m_validChickenIndexList = (List<int>) null;
    if (this.m_currentFriend == null || this.m_currentFriend.m_chickens == null)
      return;
    this.m_validChickenIndexList = new List<int>();
    // Indices are kept in chicken order. Example: levels 20, 10 and 16 in a death fight give [0,
    // 2].
    for (int index = 0; index < this.m_currentFriend.m_chickens.Count; ++index)
    {
      if (this.isValidOpponent(this.m_currentFriend.m_chickens[index]))
        this.m_validChickenIndexList.Add(index);
    }
  }
}
