/*
 * Runs the account-creation form with four text fields: name, email, password and password
 * confirmation. Each field button gets its own GUITextEditor, bound to a StringHolder in m_string,
 * so typed text lands in that holder. Only the editor at m_currentIndex has editing turned on.
 * Clicking a field or pressing Tab moves that index, and UpdateCurrentFocus applies it.
 * OnCreateAccount reads the four holders and shows an alert popup if the name is empty or
 * forbidden; otherwise it passes all four strings to CFMain.CreateAccount.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuCreateAccount : MenuBase
{
  /// <summary>
  /// NbTxt is not a field; it is the count (4) that sizes both arrays and wraps Tab focus.
  /// </summary>
  private enum IndexTxt
  {
    Name = 0,
    Email,
    Password,
    PasswordConfirm,

    NbTxt,
  }

  private const string BTN_PSEUDO = "btn_entrer_nom";
  private const string BTN_EMAIL = "btn_entrer_email";
  private const string BTN_MDP = "btn_mdp";
  private const string BTN_MDP_CONFIRM = "btn_confirm_mdp";

  private const string BTN_CREATE_ACCOUNT = "btn_creation_compte";


  private int m_currentIndex;

  /// <summary>
  /// One holder per field, indexed by IndexTxt.
  /// </summary>
  private global::Utils.StringHolder[] m_string = new global::Utils.StringHolder[(int)IndexTxt.NbTxt];

  private GUITextEditor[] m_txtToComplete = new GUITextEditor[(int)IndexTxt.NbTxt];

  public MenuCreateAccount()
    : base(GUIConstants.MenuType.CreateUser, "chicken_interface/CLIP_mc_creation_compte_prefab")
  {
    // The holders are created in the constructor so that SetParams can write a name before the
    // editors bind to these same objects.
    for (int i = 0; i < (int)IndexTxt.NbTxt; ++i)
    {
      m_string[i] = new  global::Utils.StringHolder(string.Empty);
    }


    m_currentIndex = (int)IndexTxt.Name;
  }

  public override void SetParams(params object[] _parameters)
  {
    if (_parameters.Length > 0)
    {
      // The first parameter pre-fills the name as a string.
      m_string[(int)IndexTxt.Name].str = (string)_parameters[0];
    }
  }

  protected override void InitInterface()
  {
    if (m_string[(int)IndexTxt.Name] != null && m_string[(int)IndexTxt.Name].str != string.Empty)
    {
      // With a name already filled in, focus starts on the password field and skips email.
      m_currentIndex = (int)IndexTxt.Password;
    }
    else
    {
      m_currentIndex = (int)IndexTxt.Name;
    }
  }

  protected override void EndInitInterface()
  {
    base.EndInitInterface();

    UpdateCurrentFocus();
  }

  void Update()
  {
    if (Input.GetKeyDown(KeyCode.Tab))
    {
      m_currentIndex++;
      // Tab from PasswordConfirm (3) gives 4 % 4 = 0, so focus wraps back to Name.
      m_currentIndex = m_currentIndex % (int)IndexTxt.NbTxt;
      UpdateCurrentFocus();
    }
  }

  private void UpdateCurrentFocus()
  {
    int i = 0;
    // Walks all four slots and turns editing on only where the slot number equals m_currentIndex.
    // Every slot must already hold an editor from InitButton.
    foreach (GUITextEditor txtEditor in m_txtToComplete)
    {
      txtEditor.EnableTextEdition(i == m_currentIndex);
      ++i;
    }
  }

  private void InitTextEditor(UMovieClipText textToEdit, string defaultText, int index, bool password, int lengthText = -1)
  {
    // Each field adds its own editor component to the menu's movie clip object.
    GUITextEditor txtEdit = guiMovieClip.gameObject.AddComponent<GUITextEditor>();
    // Only the name field passes Const.CHICKEN_NAME_MAX_LENGTH; the other fields keep the default
    // of -1.
    txtEdit.SetTextMaxLength(lengthText);
    txtEdit.SetTextHolder(m_string[index]);
    txtEdit.SetDefaultText(defaultText);
    txtEdit.SetClipText(textToEdit);
    txtEdit.SetPasswordMod(password);

    m_txtToComplete[index] = txtEdit;
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);
    switch (_button.buttonName)
    {
      case BTN_PSEUDO:
        {
          // The parameter is a boxed IndexTxt. OnChangeTxt unboxes it as int, which works because
          // the enum's underlying type is int.
          _button.SetParam(IndexTxt.Name);
          _button.SetCallBack(OnChangeTxt, null, null, null, null);
          InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), UTextManager.GetText("txt__login_field"), (int)IndexTxt.Name, false, Const.CHICKEN_NAME_MAX_LENGTH);
        }
        break;
      case BTN_EMAIL:
        {
          _button.SetParam(IndexTxt.Email);
          _button.SetCallBack(OnChangeTxt, null, null, null, null);
          InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), UTextManager.GetText("txt__email_field"), (int)IndexTxt.Email, false);
        }
        break;
      case BTN_MDP:
        {
          _button.SetParam(IndexTxt.Password);
          _button.SetCallBack(OnChangeTxt, null, null, null, null);
          InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), UTextManager.GetText("txt__password_field"), (int)IndexTxt.Password, true);
        }
        break; 
      case BTN_MDP_CONFIRM:
        {
          _button.SetParam(IndexTxt.PasswordConfirm);
          _button.SetCallBack(OnChangeTxt, null, null, null, null);
          InitTextEditor(Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip()), UTextManager.GetText("txt__password_field"), (int)IndexTxt.PasswordConfirm, true);
        }
        break;


      case BTN_CREATE_ACCOUNT:
        {
          _button.SetCallBack(OnCreateAccount, null, null, null, null);
        }
        break;
    }
  }

  private bool OnChangeTxt(GUIButton _button)
  {
    m_currentIndex = (int)_button.GetParam();
    UpdateCurrentFocus();

    return true;
  }

  private bool OnCreateAccount(GUIButton _button)
  {
    string name = m_string[(int)IndexTxt.Name].str;

    string email = m_string[(int)IndexTxt.Email].str;

    string mdpRead = m_string[(int)IndexTxt.Password].str;
    string mdpConfirm = m_string[(int)IndexTxt.PasswordConfirm].str;


    // Only the name is checked here; email and both passwords go unchecked to CreateAccount. A
    // forbidden name shows the invalid-name text, and an empty name shows the already-exists text.
    if (Utils.IsForbiddenWord(name) || name.Length==0)
    {
      PopupBase.PopupConfig conf = new PopupBase.PopupConfig();
      conf.SetText("Title", UTextManager.GetText("txt__INVALID_NAME_TITLE"));
      if (Utils.IsForbiddenWord(name)) conf.SetText("Message", UTextManager.GetText("txt__INVALID_NAME_TXT"));
      else conf.SetText("Message", UTextManager.GetText("txt__ConnectionErrorAlreadyExists"));
      // The alert is shown without its back button, and no answer callback is set.
      conf.SetBtnVisible(BTN_BACK, false);
      conf.OnAnswer = null;
      GUIManager.OpenPopup(GUIConstants.PopupType.Alert, true, conf);
      return true;
    }

    CFMain.Instance.CreateAccount(name, email, mdpRead, mdpConfirm);


    return true;
  }
}
