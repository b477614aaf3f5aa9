/*
 * Runs a login screen with a login field and a password field. Each field is a GUITextEditor added
 * to the clip's object and bound to a StringHolder that keeps the typed text. Only the field at
 * m_currentIndex accepts typing; pressing a field's button or Tab moves the focus. The connect
 * button passes both holders' text to CFMain's BulkyLogin, and the Facebook button logs in through
 * BulkyFacebook, then calls BulkyLogin with empty credentials and the flag set once the user's
 * infos arrive.
 */
using BulkyPix.Unity;

public class MenuLogIn : MenuBase
{
  private const string BTN_LOGIN = "btn_login";
  private const string BTN_MDP = "btn_mdp";
  private const string BTN_CONNEXION = "btn_connexion_compte";
  private const string BTN_CREATE_COMPTE = "btn_creation_compte";
  private const string BTN_FACEBOOK_CONN = "btn_connexion_facebook";
  private const string BTN_HELP = "btn_help";
  private const int INDEX_PSEUDO = 0;
  private const int INDEX_MDP = 1;

  /// <summary>
  /// Index of the focused field: INDEX_PSEUDO (0) or INDEX_MDP (1).
  /// </summary>
  private int m_currentIndex;
  private GUITextEditor[] m_txtToComplete = new GUITextEditor[2];
  private Utils.StringHolder[] m_holders = new Utils.StringHolder[2];

  public MenuLogIn() : base(GUIConstants.MenuType.ConnectionPage, "chicken_interface/CLIP_mc_login_prefab")
  {
  }

  protected override void InitInterface()
  {
    m_currentIndex = 0;
    // InitTextEditor binds each editor to m_holders[index], so these holders carry the text that
    // OnConnexion reads.
    m_holders[0] = new Utils.StringHolder(string.Empty);
    m_holders[1] = new Utils.StringHolder(string.Empty);

    // Strips any GUITextEditor components already on the clip's object.
    ResetTextEditors();
  }

  protected override void EndInitInterface()
  {
    base.EndInitInterface();
    UpdateFocus();
  }

  private void Update()
  {
    if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Tab))
    {
      m_currentIndex++;
      // Tab cycles the focus 0, 1, 0.
      m_currentIndex = m_currentIndex % 2;
      UpdateFocus();
    }
  }

  private void InitTextEditor(UMovieClipText textToEdit, int index, string defaultText, bool password)
  {
    GUITextEditor et = guiMovieClip.gameObject.AddComponent<GUITextEditor>();
    // Both fields share the chicken-name length limit.
    et.SetTextMaxLength(Const.CHICKEN_NAME_MAX_LENGTH);
    et.SetTextHolder(m_holders[index]);
    et.SetDefaultText(defaultText);
    et.SetClipText(textToEdit);
    et.SetPasswordMod(password);
    m_txtToComplete[index] = et;
  }

  private void ResetTextEditors()
  {
    Utils.RemoveComponents<GUITextEditor>(guiMovieClip.gameObject);
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);

    switch (_button.buttonName)
    {
      case BTN_LOGIN:
        _button.SetParam(0);
        _button.SetCallBack(new CallBackBtnMethod(OnChangeCurrent));
        InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), 0, UTextManager.GetText("txt__login_field"), false);
        break;

      case BTN_MDP:
        _button.SetParam(1);
        _button.SetCallBack(new CallBackBtnMethod(OnChangeCurrent));
        InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), 1, UTextManager.GetText("txt__password_field"), true);
        break;

      case BTN_CONNEXION:
        _button.SetCallBack(new CallBackBtnMethod(OnConnexion));
        break;

      case BTN_CREATE_COMPTE:
        _button.SetCallBack(new CallBackBtnMethod(OnCreateAccount));
        break;

      case BTN_FACEBOOK_CONN:
        _button.SetCallBack(new CallBackBtnMethod(OnFacebookConn));
        break;

      case BTN_HELP:
        break;
    }
  }

  private void UpdateFocus()
  {
    int index = 0;
    foreach (GUITextEditor et in m_txtToComplete)
    {
      // Enables editing on the editor at m_currentIndex and disables the other.
      et.EnableTextEdition(m_currentIndex == index);
      index++;
    }
  }

  private bool OnChangeCurrent(GUIButton _button)
  {
    m_currentIndex = (int)_button.GetParam();
    UpdateFocus();
    return true;
  }

  private bool OnConnexion(GUIButton _button)
  {
    string pseudo = m_holders[INDEX_PSEUDO].str;
    string password = m_holders[INDEX_MDP].str;

    CFMain.Instance.BulkyLogin(pseudo, password, false);

    return true;
  }

  protected override bool OnBtnBack(GUIButton _button)
  {
    // Back is handled here without calling the base handler; it runs ChickenManager's last-save
    // check instead.
    ChickenManager.Instance.CheckLastSave(false, false, false);
    return true;
  }

  private bool OnCreateAccount(GUIButton _button)
  {
    GUIManager.GotoMenu(GUIConstants.MenuType.CreateUser);
    return true;
  }

  private bool OnFacebookConn(GUIButton _button)
  {
    // An existing session is logged out first, so Login starts a new one.
    if (BulkyFacebook.Instance.isSessionValid)
    {
      BulkyFacebook.Instance.Logout();
    }

    BulkyFacebook.Instance.Login(OnLoginSuccessful, OnLoginFailed);

    return true;
  }

  private void OnLoginSuccessful()
  {
    // A successful Facebook login only requests the user's infos; the game login waits for them in
    // OnInfosSuccessful.
    BulkyFacebook.Instance.GetMyInfos(OnInfosSuccessful, OnInfosFailed);
  }

  private void OnLoginFailed(string error)
  {
  }

  private void OnInfosSuccessful()
  {
    CFMain.Instance.BulkyLogin(string.Empty, string.Empty, true);
  }

  private void OnInfosFailed()
  {
  }
}
