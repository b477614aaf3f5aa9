/*
 * Reads three text fields typed straight from the keyboard: a name, a Facebook login and a
 * Facebook password. InitButton ties each field button to its text clip and index, a tap on a
 * field makes it current, and Update edits only the current field each frame. The two action
 * buttons call CFMain.BulkyAssociateAccount, creating an account from the name alone or linking
 * with all three values.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuFacebookLink : MenuBase
{
    private enum IndexTxt { Name = 0, FacebookLogin, FacebookPsw, NbTxt }

    private const string BTN_LOGIN = "btn_login";
    private const string BTN_CREATE_ACCOUNT = "btn_creation_compte";
    private const string BTN_LOGIN_FACEBOOK = "btn_login_facebook";
    private const string BTN_MDP = "btn_mdp";
    private const string BTN_ASSOCIATE_ACCOUNT = "btn_connexion_associer_compte";

    /// <summary>
    /// Index of the field being typed into; starts at 0, the name.
    /// </summary>
    private int m_currentIndex;

    /// <summary>
    ///     0 --> Nom
    ///     1 --> Login Facebook
    ///     2 --> Mot de passe Facebook
    /// </summary>
    private string[] m_string = new string[(int)IndexTxt.NbTxt];
    /// <summary>
    /// Text clip for each field, filled by InitButton and written by Update when its string
    /// changes.
    /// </summary>
    private UMovieClipText[] m_txtToComplete = new UMovieClipText[(int)IndexTxt.NbTxt];

    public MenuFacebookLink()
        : base(GUIConstants.MenuType.CreateAssociate, "chicken_interface/CLIP_mc_login_facebook_prefab")
    {
        for (int i = 0; i < (int)IndexTxt.NbTxt; ++i)
        {
            m_string[i] = string.Empty;
        }
    }
    void Update()
    {
        // Tab moves through the fields and wraps around: 0, 1, 2, then 0 again.
        if (Input.GetKeyUp(KeyCode.Tab))
        {
            ++m_currentIndex;
            m_currentIndex = m_currentIndex % (int)IndexTxt.NbTxt;
        }

        string _string = m_string[m_currentIndex];
        // Backspace pressed
        if (Input.GetKeyDown(KeyCode.Backspace))
        {
            // String non-empty
            if (_string.Length > 0)
            {
                _string = _string.Substring(0, _string.Length - 1);
            }
        }
        else
        {
            // Backspace and tab characters are removed, so only printable input is added. A frame
            // with Backspace down adds no other typed text.
            string _realInput = Input.inputString.Replace("\b", string.Empty).Replace("\t", string.Empty);
            // Wasn't backspace or tab
            if (_realInput != null && _realInput != string.Empty)
            {
                _string += _realInput;
            }
        }

        // If things have changed, display and cache
        if (_string != m_string[m_currentIndex])
        {
            // The clip is updated only on a change. For example, "Bob" plus one Backspace shows
            // and stores "Bo".
            m_txtToComplete[m_currentIndex].SetText(_string);
            m_string[m_currentIndex] = _string;
        }
    }
    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
        // Each field button records its IndexTxt as parameter, so OnChangeTxt can make it current.
        switch (_button.buttonName)
        {
            case BTN_LOGIN:
                _button.SetParam(IndexTxt.Name);
                _button.SetCallBack(OnChangeTxt);
                m_txtToComplete[(int)IndexTxt.Name] = Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip());
                break;
            case BTN_LOGIN_FACEBOOK:
                _button.SetParam(IndexTxt.FacebookLogin);
                _button.SetCallBack(OnChangeTxt);
                m_txtToComplete[(int)IndexTxt.FacebookLogin] = Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip());
                break;
            case BTN_MDP:
                _button.SetParam(IndexTxt.FacebookPsw);
                _button.SetCallBack(OnChangeTxt);
                m_txtToComplete[(int)IndexTxt.FacebookPsw] = Utils.GetComponentInChildren<UMovieClipText>(_button.GetMovieClip());
                break;
            case BTN_CREATE_ACCOUNT:
                _button.SetCallBack(OnCreateAccount);
                break;
            case BTN_ASSOCIATE_ACCOUNT:
                _button.SetCallBack(OnAssociate);
                break;
        }
    }
    bool OnCreateAccount(GUIButton _button)
    {
        // true with the name only creates a new account; the login and password are passed empty.
        CFMain.Instance.BulkyAssociateAccount(true, m_string[(int)IndexTxt.Name], string.Empty, string.Empty);
        return true;
    }
    bool OnAssociate(GUIButton _button)
    {
        // false with name, login and password links to an existing Facebook account.
        CFMain.Instance.BulkyAssociateAccount(false, m_string[(int)IndexTxt.Name], m_string[(int)IndexTxt.FacebookLogin], m_string[(int)IndexTxt.FacebookPsw]);
        return true;
    }
    bool OnChangeTxt(GUIButton _button)
    {
        // A tapped field becomes current; its existing text is kept and new typing is added to it.
        m_currentIndex = (int)_button.GetParam();
        return true;
    }
}
