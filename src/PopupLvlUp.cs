/*
 * Runs the level-up popup, where the player picks one of two bonuses for the current chicken.
 * InitInterface places a chicken viewer at the mc_fake_poulet clip, builds a ChickenPreview, hides
 * the ability blink and fills the ability panel. InitButton fills each choice button from the
 * chicken's m_FirstBonus or m_SecondBonus. A pick is validated through ChickenManager, shows its
 * gain or plays the blink, and closes the popup after a 1.5 second coroutine. Show and Update keep
 * refreshing the preview, so m_chickenPreview must exist from InitInterface onward.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using BulkyPix.Unity;

public class PopupLvlUp : PopupBase
{
    //----------------------------------------
    #region DATA

    private static readonly string[] TAB_COMP ={"comp_vie","comp_attaque","comp_defense","comp_vitesse","comp_apprentissage"};
    /// <summary>
    /// Indexed directly by m_abilityUnlock, which must be from 0 to 19.
    /// </summary>
    private static readonly string[] TAB_ABILITY ={"capacites_01","capacites_08","capacites_04","capacites_10","capacites_20","capacites_18","capacites_12","capacites_11","capacites_13","capacites_14","capacites_16","capacites_09","capacites_03","capacites_07","capacites_06","capacites_19","capacites_05","capacites_02","capacites_17","capacites_03"};

    // BTN NAME
    private const string BTN_GAIN_01 = "btn_comp_gain01";
    private const string BTN_GAIN_02 = "btn_comp_gain02";
    private const string LAYER_BTN_01 = "layer_btn_comp_gain01";
    private const string LAYER_BTN_02 = "layer_btn_comp_gain02";

    private const string MC_BLICK_ABILITY = "mc_anim_fx_blink02";

    /// <summary>
    /// The viewer and the preview are created in InitInterface and released in CloseInterface.
    /// </summary>
    ChickenViewer m_chickenView = null;
    ChickenPreview m_chickenPreview = null;
    /// <summary>
    /// Hidden at init and played only when the chosen bonus code is 0.
    /// </summary>
    UMovieClip m_blinkAbility = null;

    #endregion
    //----------------------------------------
    #region INIT
    public PopupLvlUp() : base(GUIConstants.PopupType.lvlUP, GUIConstants.POPUP_ASSET + "mc_popup_addniv_prefab")
    {

    }

    /// <summary>
    /// _bonus is the chosen bonus code. Codes 1 to 5 show a fixed gain: 10 HP for code 1, or 3
    /// strength, stamina, speed or agility for codes 2 to 5. Code 0 rewinds and plays the ability
    /// blink. Any other value shows nothing before the refresh.
    /// </summary>
    private void StartCloseInterface(int _bonus)
    {
        ((UMovieClipBase)guiMovieClip.GetLayer(LAYER_BTN_01)).Visible = false;
        ((UMovieClipBase)guiMovieClip.GetLayer(LAYER_BTN_02)).Visible = false;
        switch (_bonus)
        {
            case 1:
                m_chickenPreview.ShowGain(ChickenStat.HP, 10);
                break;
            case 2:
                m_chickenPreview.ShowGain(ChickenStat.strength, 3);
                break;
            case 3:
                m_chickenPreview.ShowGain(ChickenStat.stamina, 3);
                break;
            case 4:
                m_chickenPreview.ShowGain(ChickenStat.speed, 3);
                break;
            case 5:
                m_chickenPreview.ShowGain(ChickenStat.agility, 3);
                break;
            case 0:
                m_blinkAbility.Visible = true;
                m_blinkAbility.Rewind();
                m_blinkAbility.Play();
                break;
        }
        m_chickenPreview.RefreshPreview();
        // The popup stays open for 1.5 seconds so the gain or the blink can be seen before it
        // closes.
        StartCoroutine(WaitBeforeClose(1.5f));
    }

    private IEnumerator WaitBeforeClose(float time)
    {
        // Wait for the number of seconds defined by the time variable.
        yield return new WaitForSeconds(time);
        CloseInterface();
    }

    /// <summary>
    /// After release, the preview is replaced with one built on null rather than set to null,
    /// because Update keeps calling RefreshPreview on this field. The viewer is set to null.
    /// </summary>
    public override void CloseInterface()
    {
        base.CloseInterface();
        if (m_chickenPreview != null)
        {
            m_chickenPreview.Release();
            m_chickenPreview = new ChickenPreview(null);
        }
        if (m_chickenView != null)
        {
            m_chickenView.Release();
            m_chickenView = null;
        }
    }

    public override void Show()
    {
        base.Show();
        SoundManager.Instance.PlaySFX("Evolution");
        // This binds again the skills clip that InitInterface already set, then refreshes once so
        // the first shown frame is current.
        m_chickenPreview.SetClipSkills((UMovieClip)m_movieClip.FindByTag("mc_encart_comp_evolue"));
        m_chickenPreview.RefreshPreview(); // prévisualisation
    }

    /// <summary>
    /// Refreshes the preview on every frame while the component is enabled.
    /// </summary>
    void Update()
    {
        m_chickenPreview.RefreshPreview(); // prévisualisation
    }
    #endregion
    //----------------------------------------
    #region METHODS
    protected override void InitInterface()
    {
        base.InitInterface();

        // INIT FROZEN CHICKEN
        UMovieClipBase fakeChicken = guiMovieClip.FindByTag("mc_fake_poulet");

        if (fakeChicken != null)
        {
            // Unlike the evolution popup, this one hides the mc_fake_poulet clip; its parent and
            // position are still used to place the viewer.
            fakeChicken.Visible = false;
            Transform containerOfFakeChicken = fakeChicken.transform.parent;

            GameObject newGameObject = new GameObject();
            m_chickenView = newGameObject.AddComponent<ChickenViewer>();

            m_chickenView.SetParameters(ChickenManager.Instance.CurrentChicken,
                containerOfFakeChicken,
                new Vector3(fakeChicken.transform.position.x,
                    fakeChicken.transform.position.y,
                    fakeChicken.transform.position.z),
                15,
                false,
                true,
                -10f
            );
        }
        m_chickenPreview = new ChickenPreview(ChickenManager.Instance.CurrentChicken);
        m_chickenPreview.SetClipSkills((UMovieClip)m_movieClip.FindByTag("mc_encart_comp_evolue"));
        m_chickenPreview.SetClipLevel(m_movieClip, "mc_txt_level");

        // The result of the as cast is dereferenced on the next line, so the prefab must contain
        // this tag as a UMovieClip.
        m_blinkAbility = (guiMovieClip.FindByTag(MC_BLICK_ABILITY)) as UMovieClip;
        m_blinkAbility.Visible = false;

        ((UMovieClipBase)guiMovieClip.GetLayer(LAYER_BTN_01)).Visible = true;
        ((UMovieClipBase)guiMovieClip.GetLayer(LAYER_BTN_02)).Visible = true;

        // Runs last, after the preview and the choice layers are ready.
        InitAbilityPanel();
    }

    public override void SetParams(params object[] _parameters)
    {
        base.SetParams(_parameters);
        if (m_popupConfig == null)
        {
            m_popupConfig = new PopupConfig();
        }
        // Registers share data under the key "pass" with the current level as text; the level is
        // read when SetParams runs.
        m_popupConfig.SetShare("pass", ChickenManager.Instance.CurrentChicken.LEVEL.ToString(), string.Empty);

    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        // _button is dereferenced here without a null check, so callers must pass a non-null
        // button.
        switch (_button.buttonName)
        {
            case BTN_GAIN_01:
                _button.SetCallBack(OnBtnGain01, null, null, null, null);
                // Button 1 reads the first bonus and button 2 the second. DisplayBonus supplies
                // the description text, and GetLabelBonus supplies the icon state.
                InitBtnChoice(_button, "mc_txt_choix_bonus01", ChickenManager.Instance.DisplayBonus(true), "mc_elements_comp01", GetLabelBonus(true));
                break;
            case BTN_GAIN_02:
                _button.SetCallBack(OnBtnGain02, null, null, null, null);
                InitBtnChoice(_button, "mc_txt_choix_bonus02", ChickenManager.Instance.DisplayBonus(false), "mc_elements_comp02", GetLabelBonus(false));
                break;
        }
    }

    /// <summary>
    /// A positive bonus type picks a stat label from TAB_COMP; zero or less falls back to the
    /// chicken's unlocked ability, whatever the flag says. For example, m_FirstBonus = 2 gives
    /// "comp_attaque", and m_SecondBonus = 0 with m_abilityUnlock = 4 gives "capacites_20". Values
    /// outside either table throw IndexOutOfRangeException.
    /// </summary>
    private string GetLabelBonus(bool _bonus1)
    {
        string label = string.Empty;
        int bonusType = _bonus1 ? ChickenManager.Instance.CurrentChicken.m_FirstBonus : ChickenManager.Instance.CurrentChicken.m_SecondBonus;
        if (bonusType > 0)
        {
            label = TAB_COMP[bonusType - 1];
        }
        else
        {
            bonusType = ChickenManager.Instance.CurrentChicken.m_abilityUnlock;
            label = TAB_ABILITY[bonusType];
        }
        return label;
    }

    private void InitBtnChoice(GUIButton _button, string tagText, string textDescript, string tagElementBonus, string labelElementBonus)
    {
        Utils.SetClipText(_button.GetMovieClip(), tagText, textDescript);
        UMovieClip mc_elementsBonus = _button.GetMovieClip().FindByTag(tagElementBonus) as UMovieClip;
        mc_elementsBonus.SetState(labelElementBonus);

        // Passing true also returns inactive children, so every layer named layer_icon_off is
        // moved to layer 12 along with its children.
        UMovieClipLayer[] arrayLayer = mc_elementsBonus.GetComponentsInChildren<UMovieClipLayer>(true);
        foreach (UMovieClipLayer layer in arrayLayer)
        {
            if (layer.name == "layer_icon_off")
            {
                Utils.SetLayerRecursively(layer.gameObject, 12, true);
            }
        }

        // The button is shown twice over: once through the clip's own Visible flag and once
        // through SetClipVisible.
        _button.GetMovieClip().Visible = true;
        SetClipVisible(_button.GetMovieClip(), true);
    }

    private bool OnBtnGain01(GUIButton _button)
    {
        // The code is read before ValidLevelBonus runs, so StartCloseInterface receives the value
        // that was on the chicken when the button was pressed.
        int bonus = ChickenManager.Instance.CurrentChicken.m_FirstBonus;
        ChickenManager.Instance.ValidLevelBonus(true, ChickenManager.Instance.CurrentChicken);
        StartCloseInterface(bonus);
        return true;
    }

    private bool OnBtnGain02(GUIButton _button)
    {
        // Same order as OnBtnGain01, for the second bonus slot.
        int bonus = ChickenManager.Instance.CurrentChicken.m_SecondBonus;
        ChickenManager.Instance.ValidLevelBonus(false, ChickenManager.Instance.CurrentChicken);
        StartCloseInterface(bonus);
        return true;
    }

    /// <summary>
    /// When HasAbilityBonus is true, the panel takes its icon from GetLabelBonus(false), so it
    /// follows the second bonus slot, and shows the ability name and description. Otherwise the
    /// whole panel is moved to layer 12.
    /// </summary>
    private void InitAbilityPanel()
    {
        UMovieClip mc_encartCapacite = guiMovieClip.FindByTag("mc_encart_capacites") as UMovieClip;

        if (mc_encartCapacite != null)
        {
            if (ChickenManager.Instance.HasAbilityBonus(ChickenManager.Instance.CurrentChicken))
            {
                UMovieClip mc_elementsCapacite = mc_encartCapacite.FindByTag("mc_elements_capacites") as UMovieClip;
                string label = GetLabelBonus(false);
                mc_elementsCapacite.SetState(label);

                Utils.SetClipText(mc_encartCapacite, "mc_txt_titre_capacites", ChickenManager.Instance.GetAbilityBonusName());
                Utils.SetClipText(mc_encartCapacite, "mc_txt_info_capacites", ChickenManager.Instance.GetAbilityBonusDescription());
            }
            else
            {
                Utils.SetLayerRecursively(mc_encartCapacite.gameObject, 12, true);
            }
        }
    }

    #endregion

}
