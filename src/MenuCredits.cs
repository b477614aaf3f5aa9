/*
 * Shows the credits screen with localized credits text and two buttons that open the
 * privacy-policy and terms-of-use documents in the system browser. French-language documents are
 * chosen when the current language's two-letter code is "fr".
 */
using System;
using BulkyPix.Unity;
using UnityEngine;

public class MenuCredits : MenuBase
{
  const string MC_TXT_CREDITS = "mc_txt_credits";

  const string BTN_LEGALS = "btn_legals";
  const string BTN_USER = "btn_user";

  const string LEGAL_URL = "http://static.game-publisher.example/legal/Privacy_Policy.pdf";
  const string USER_URL = "http://static.game-publisher.example/legal/Terms_of_Use.pdf";

  const string LEGAL_URL_FR = "http://static.game-publisher.example/legal/Politique_de_confidentialite.pdf";
  const string USER_URL_FR = "http://static.game-publisher.example/legal/Conditions_d_utilisation.pdf";

  public MenuCredits()
    : base(GUIConstants.MenuType.Credits, "chicken_interface/CLIP_mc_ecran_credits_prefab")
  {
  }

  protected override void InitInterface()
  {
    string txtCredits = UTextManager.GetText("txt__CreditsDescript");
    // Every occurrence of the first literal in the localized text is replaced by the second before
    // the text is shown.
    txtCredits = txtCredits.Replace("0.83", "1.0.21");
    Utils.SetClipText(guiMovieClip, MC_TXT_CREDITS, txtCredits); 
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);

    switch (_button.buttonName)
    {
      case BTN_LEGALS:
        {
          _button.SetCallBack(OnClickLegal, null, null, null, null);
        }
        break;
      case BTN_USER:
        {
          _button.SetCallBack(OnClickUser, null, null, null, null);
        }
        break;
    }
  }

  private bool OnClickLegal(GUIButton _button)
  {
    string url = LEGAL_URL;
    // The match is exact on "fr"; any other language code gets the default document.
    if(UTextManager.CurrentLanguage.code2.Equals("fr"))
    {
      url = LEGAL_URL_FR;
    }
    Application.OpenURL(url);
    return true;
  }

  private bool OnClickUser(GUIButton _button)
  {
    string url = USER_URL;
    if (UTextManager.CurrentLanguage.code2.Equals("fr"))
    {
      url = USER_URL_FR;
    }
    Application.OpenURL(url);
    return true;
  }
}
