/*
 * Shows a menu of three buttons, of which only the credits button has an effect: it opens the
 * Credits menu.
 */
using UnityEngine;

public class MenuMoreApps : MenuBase
{
  private const string BTN_BULKY_GAMES = "btn_more_game_bulky";
  private const string BTN_OTHERS = "btn_others_games";
  private const string BTN_CREDITS = "btn_credits";

  public MenuMoreApps() : base(GUIConstants.MenuType.MoreApps, "chicken_interface/CLIP_mc_moregame_prefab")
  {
  }

  public override void SetParams(params object[] parameters)
  {
  }

  protected override void InitInterface()
  {
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);

    if (_button == null)
    {
      return;
    }

    // Each callback returns true whether or not its handler does anything.
    switch (_button.buttonName)
    {
      case BTN_BULKY_GAMES:
        _button.SetCallBack((button) => OnBtnGames(button));
        break;

      case BTN_OTHERS:
        _button.SetCallBack((button) => OnBtnOthers(button));
        break;

      case BTN_CREDITS:
        _button.SetCallBack((button) => OnBtnCredits(button));
        break;
    }
  }

  private bool OnBtnGames(GUIButton _button)
  {
    return true;
  }

  private bool OnBtnOthers(GUIButton _button)
  {
    return true;
  }

  private bool OnBtnCredits(GUIButton _button)
  {
    GUIManager.GotoMenu(GUIConstants.MenuType.Credits);
    return true;
  }
}
