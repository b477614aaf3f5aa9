/*
 * Runs the capacity-selection screen: it shows a preview of the current chicken, sets up the
 * numbered capacity buttons, and keeps one selected capacity in step with ChickenFight.
 * InitInterface takes the starting selection from ChickenFight's current capacity and builds the
 * preview viewer. InitButton runs once per button. It maps the number in the button's name through
 * a fixed table to a capacity id, shows the owned or unowned icon layer, and switches on the
 * button that matches the selection. OnBtnCapacity moves the selection or clears it, then pushes
 * it to ChickenFight and refreshes the name and description texts. PrepareCloseInterface releases
 * the viewer.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuCapacity : MenuBase
{
  public MenuCapacity()
    : base(GUIConstants.MenuType.Capacites, "chicken_interface/CLIP_mc_ecran_capacites_prefab")
  {
  }

  private const string BTN_CAPACITE = "btn_capacites";
  private const int BTN_CAPACITE_COUNT = 20;

  private const string MC_CAPACITY_DESCRIPTION_TXT = "mc_txt_info_capacites";
  private const string MC_CAPACITY_NAME_TXT = "mc_txt_titre_capacites";

  private const string MC_FAKE_CHICKEN = "mc_fake_poulet";

  /// <summary>
  /// Maps button position to capacity id; the position is the number in the button name minus one,
  /// so btn_capacites2 gives position 1 and capacity 12. Each id from 0 to 19 appears exactly once.
  /// </summary>
  private int[] buttonCapacityIdx = new int[BTN_CAPACITE_COUNT] { 0, 12, 17, 2, 16, 14, 13, 1, 11, 3, 6, 7, 8, 9, 19, 10, 18, 5, 15, 4 };

  /// <summary>
  /// -1 means nothing is selected. OnBtnCapacity returns to -1 when the selected button is clicked
  /// again.
  /// </summary>
  private int m_currentCapacityIdx = -1;

  /// <summary>
  /// Indexed by capacity id, not by button position, so OnBtnCapacity can find the selected button
  /// directly from m_currentCapacityIdx.
  /// </summary>
  private GUIButton[] m_btnCapacityTab = new GUIButton[BTN_CAPACITE_COUNT];
  private ChickenViewer m_chicken;

  public override void SetParams(params object[] parameters)
  {
    // The first parameter must be a boxed int. InitInterface replaces it whenever ChickenFight
    // already has a current capacity.
    if (parameters == null || parameters.Length == 0) return;
    m_currentCapacityIdx = (int)parameters[0];
  }

  protected override void InitInterface()
  {
    if (ChickenFight.Instance.m_currentCapacity != null)
    {
      m_currentCapacityIdx = ChickenFight.Instance.m_currentCapacity.m_id;
    }

    RefreshTxt();

    // Clears earlier ChickenViewer children under this menu before a new viewer is added.
    Utils.RemoveChildren<ChickenViewer>(transform);
    UMovieClipBase clipFake = guiMovieClip.FindByTag(MC_FAKE_CHICKEN);
    // The placeholder clip is hidden; only its position is used, as the anchor for the viewer.
    clipFake.Visible = false;
    GameObject chickenObject = new GameObject();
    m_chicken = chickenObject.AddComponent<ChickenViewer>();
    m_chicken.SetParameters(ChickenManager.Instance.CurrentChicken, transform, clipFake.transform.position, 13, false, true, -10f);

    Utils.SetClipText(guiMovieClip, "mc_txt_info_generale_capacites", UTextManager.GetText("txt__Info_achat_capacities"));
  }

  public override void PrepareCloseInterface()
  {
    if (m_chicken != null)
    {
      m_chicken.Release();
      m_chicken = null;
    }
    base.PrepareCloseInterface();
  }

  protected override void InitButton(GUIButton _button)
  {
    base.InitButton(_button);

    if (_button == null)
    {
      return;
    }
    if (_button.buttonName.Contains(MenuCapacity.BTN_CAPACITE))
    {
      string substr = _button.buttonName;
      substr = substr.Replace(MenuCapacity.BTN_CAPACITE, string.Empty);
      // For example, "btn_capacites7" becomes "7", then position 6, then capacity 13 through the
      // table.
      int buttonIdx = int.Parse(substr) - 1;

      buttonIdx = GetButtonCapacityIdx(buttonIdx);

      // Both icon layers are set, so exactly one of the on/off icons shows for the button.
      bool owned = ChickenManager.Instance.HasCapacity(buttonIdx);

      UMovieClipLayer[] layers = _button.GetMovieClip().GetComponentsInChildren<UMovieClipLayer>(true);
      foreach (UMovieClipLayer layer in layers)
      {
        if (layer.name == "layer_icon_on")
        {
          layer.Visible = owned;
        }
        else if (layer.name == "layer_icon_off")
        {
          layer.Visible = !owned;
        }
      }

      _button.SetCallBack(OnBtnCapacity, null, null, null, null);
      _button.SetParam(buttonIdx);
      _button.togglable = true;
      m_btnCapacityTab[buttonIdx] = _button;

      // Selecting here also pushes the selection to ChickenFight again and refreshes the texts,
      // because the matching button may only be set up after InitInterface has already drawn the
      // text.
      if (buttonIdx == m_currentCapacityIdx)
      {
        _button.ToggleOn();
        ChickenFight.Instance.SetCurrentCapacity(m_currentCapacityIdx);
        RefreshTxt();
      }
    }
  }

  private bool OnBtnCapacity(GUIButton _button)
  {
    int capacityIdx = (int)_button.GetParam();
    if (capacityIdx != m_currentCapacityIdx)
    {
      // Switches off the old button before the new one takes over, so at most one capacity button
      // stays toggled.
      if (m_currentCapacityIdx >= 0 && m_btnCapacityTab[m_currentCapacityIdx] != null)
      {
        m_btnCapacityTab[m_currentCapacityIdx].ToggleOff();
      }
      m_currentCapacityIdx = capacityIdx;
    }
    else
    {
      m_currentCapacityIdx = -1;
    }

    ChickenFight.Instance.SetCurrentCapacity(m_currentCapacityIdx);
    RefreshTxt();
    return true;
  }

  private void RefreshTxt()
  {
    string capacityNameTxt = ChickenFight.Instance.GetCurrentAbilityName();
    // With no current ability the name is empty, so the lookup is skipped and the title stays
    // blank. The description is always looked up, with a single-underscore prefix.
    if (capacityNameTxt != string.Empty)
    {
      capacityNameTxt = UTextManager.GetText("txt__" + capacityNameTxt);
    }

    Utils.SetClipText(m_movieClip, MC_CAPACITY_NAME_TXT, capacityNameTxt);

    string capacityDescription = ChickenFight.Instance.GetCurrentCapacityDescription();
    Utils.SetClipText(m_movieClip, MC_CAPACITY_DESCRIPTION_TXT, UTextManager.GetText("txt_" + capacityDescription));
  }

  private int GetButtonCapacityIdx(int idxButton)
  {
    int capacityIdx = idxButton;

    // A position outside the table is returned unchanged as the capacity id.
    if (idxButton >= 0 && idxButton < buttonCapacityIdx.Length)
    {
      capacityIdx = buttonCapacityIdx[idxButton];
    }
    return capacityIdx;
  }
}
