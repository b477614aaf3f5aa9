/*
 * Hosts two mini-games in one menu class: the menu type decides which asset loads and which game
 * component is added to the menu's object, and the mini-game theme plays while it is open.
 */
using UnityEngine;

public class MenuMiniGame : MenuBase
{
  public MenuMiniGame() : base(GUIConstants.MenuType.MiniGame_2, "minijeu_tape_taupe/chicken_amyne_root")
  {
  }

  /// <summary>
  /// Any parameters passed when opening are ignored.
  /// </summary>
  public override void SetParams(params object[] parameters)
  {

  }
  protected override void InitMusic()
  {
    SoundManager.Instance.PlayMusic("MiniGame_Theme");
  }

  public override void SetInterfaceID(int _interfaceID)
  {
    base.SetInterfaceID(_interfaceID);
    // MiniGame_1 uses the course root and MiniGame_2 the tape_taupe root; any other type keeps
    // m_assetName as it is.
    switch (menuType)
    {
      case GUIConstants.MenuType.MiniGame_1:
        m_assetName = "minijeu_course/minijeu_course_root";
        break;

      case GUIConstants.MenuType.MiniGame_2:
        m_assetName = "minijeu_tape_taupe/chicken_amyne_root";
        break;

      default:
        break;
    }
  }
  protected override void InitInterface()
  {
    // MiniGame_1 adds RunChickenRun and MiniGame_2 adds EatThemAll; other IDs add no game.
    switch ((GUIConstants.MenuType)m_interfaceID)
    {
      case GUIConstants.MenuType.MiniGame_1:
        gameObject.AddComponent<RunChickenRun>();
        break;

      case GUIConstants.MenuType.MiniGame_2:
        gameObject.AddComponent<EatThemAll>();
        break;
    }
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);

    if (_button == null)
    {
      return;
    }
  }
}
