/*
 * Runs the chicken customisation screen, both when a chicken evolves and when
 * ChickenManager.m_Relooking marks a paid restyle. InitInterface loads the chicken's parts into
 * MembersChicken, puts a ChickenViewer where the egg clip was, and wires a SousMenuColors bar
 * whose callback SetColor recolours the part being edited. InitButton binds the part and arrow
 * buttons, and EndInitInterface switches to "locked" frames any part button for which
 * hasGrownEnough fails. Update watches MembersChicken.m_currentMember and shows only the arrow
 * pair for that part. OnValid names a new egg, confirms an evolution, or checks payment for a
 * restyle, and OnConfirmPopup saves and returns to the main menu.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuEvolution : MenuBase
{
    /// <summary>
    /// Each "01" arrow passes false and each "02" arrow passes true to NextOrPreviousMember, as set
    /// up in InitButton.
    /// </summary>
    const string BTN_RED_CRETE_1 = "btn_fleche_crete01";
    const string BTN_RED_CRETE_2 = "btn_fleche_crete02";
    const string BTN_RED_BEARD_1 = "btn_fleches_barbes01";
    const string BTN_RED_BEARD_2 = "btn_fleches_barbes02";
    const string BTN_RED_PAWS_1 = "btn_fleche_pattes01";
    const string BTN_RED_PAWS_2 = "btn_fleche_pattes02";

    const string BTN_ENCART_SOUS = "mc_encart_sous";

    const string BTN_VALID = "btn_valid";
    const string BTN_CHICKEN_NAME = "btn_encart_name";

    const string ENCART_CUSTO = "mc_encart_custo";
    const string ENCART_COLOR = "mc_encart_rvb";
    const string ENCART_RESULT_COLOR = "col06";
    const string ENCART_COLOR_GRIS = "mc_encart_color_gris";

    const string EGG = "mc_oeuf_poulet";

    const string LAYER_FAKE_CHICKEN = "layer_fake_poulet";

    const string BTN_RED_ARROW_1 = "btn_fleche_rouge01";
    const string BTN_RED_ARROW_2 = "btn_fleche_rouge02";

    const string BTN_BODY = "btn_body";
    const string BTN_LEGS = "btn_pattes";
    const string BTN_CRETE = "btn_crete";
    const string BTN_BEC = "btn_bec";
    const string BTN_EYES = "btn_eyes";

    const string FX_BTN_EYES = "mc_fx_bt_eyes";

    private int m_lastIndex;
    private ChickenViewer m_viewer;
    private GUIButton m_redArrowCrete1;
    private GUIButton m_redArrowCrete2;
    private GUIButton m_redArrowBeard1;
    private GUIButton m_redArrowBeard2;
    private GUIButton m_redArrowPaws1;
    private GUIButton m_redArrowPaws2;
    private UMovieClip m_fxEyes;
    private GUIButton[] m_btnMember;
    /// <summary>
    /// Colour of the part being edited, reloaded when the part changes and replaced by each colour
    /// picked through SetColor.
    /// </summary>
    private Color m_lastColor;
    /// <summary>
    /// Starts at NONE, so the first Update that sees a selected part always refreshes the arrows.
    /// </summary>
    private typeMember m_oldMemberSelected = typeMember.NONE;

    private SousMenuColors m_colorsMenu;
    private bool m_hasValidate;
    /// <summary>
    /// Stays true until an egg's name passes the checks in OnValid; while it is true, an egg
    /// outside restyling keeps the name editor.
    /// </summary>
    private bool m_firstTime = true;
    /// <summary>
    /// Exists only during the egg naming step; OnEditName and ReinitTxtNameAndColor test it for
    /// null.
    /// </summary>
    private GUITextEditor m_chickenNameEditor;

    /// <summary>
    /// Set from the first SetParams argument; when true, InitInterface opens the evolution result
    /// popup at the end.
    /// </summary>
    private bool m_OpenEvolutionPopup;
    private UMovieClipBase m_colorGrey;

    public MenuEvolution()
        : base(GUIConstants.MenuType.Evolution, "chicken_interface/CLIP_mc_ecran_custo_prefab")
    {
        // The back button is offered only when restyling, and by default it leads to the main
        // menu.
        m_ShowBackBtn = ChickenManager.Instance.m_Relooking;
        m_backMenu = GUIConstants.MenuType.Main;
    }

    public override void SetParams(params object[] _parameters)
    {
        // With no parameters the flag keeps its previous value, false for a new instance; a first
        // argument that is not a bool throws on the cast.
        if (_parameters.Length > 0)
        {
            m_OpenEvolutionPopup = (bool)_parameters[0];
        }
    }

    void Update()
    {
        // Polled every frame rather than notified, because the current part can be changed through
        // ChickenManager outside this class; the arrows are rebuilt only on a change.
        if (MembersChicken.m_currentMember != m_oldMemberSelected)
        {
            m_oldMemberSelected = MembersChicken.m_currentMember;
            UpdateMemberArrows();
        }
    }

    protected override void InitInterface()
    {
        UMovieClip _encartCusto = guiMovieClip.FindByTag(ENCART_CUSTO) as UMovieClip;

        m_lastIndex = 0;

        UMovieClipBase _encartRGB = _encartCusto.FindByTag(ENCART_COLOR);
        m_colorsMenu = _encartCusto.gameObject.AddSafeComponent<SousMenuColors>();
        // The result swatch is the UMovieClipElement on the parent of the "col06" clip, not on
        // that clip itself.
        m_colorsMenu.SetResultClip(_encartCusto.FindByTag(ENCART_RESULT_COLOR).transform.parent.GetComponent<UMovieClipElement>());

        // The part editor starts from the chicken's own parts, which validating copies back.
        Chicken _chicken = ChickenManager.Instance.CurrentChicken;
        MembersChicken.InitEditor(_chicken.m_typeBeak, _chicken.m_typeComb, _chicken.m_typePaws);

        // When no part is selected yet, editing starts on the body (SKIN).
        if (MembersChicken.m_currentMember == typeMember.NONE)
            ChickenManager.Instance.SetBulkyMemberToEdit(typeMember.SKIN);//Bodytype

        m_lastColor = ChickenManager.Instance.GetMemberColor(MembersChicken.m_currentMember);
        // The stored colour is pushed through ActualiseColor at start only outside restyling.
        if (!ChickenManager.Instance.m_Relooking)
            ChickenManager.Instance.ActualiseColor(m_lastColor);
        // The viewer must exist before any colour callback, because SetColor calls
        // m_viewer.InitColors.
        SetChicken();

        m_colorsMenu.InitBarColors();
        m_colorsMenu.SetCallBack(SetColor);

        // The placeholder chicken layer is hidden, since the live viewer from SetChicken replaces
        // it.
        guiMovieClip.GetLayer(LAYER_FAKE_CHICKEN).Visible = false;

        UpdatePriceToPay();

        // Five slots indexed by (int)typeMember. The array must exist before InitButton stores the
        // part buttons into it, and UpdateMemberBtnsStates reads every slot.
        m_btnMember = new GUIButton[5];

        m_hasValidate = false;

        m_fxEyes = guiMovieClip.FindByTag(FX_BTN_EYES) as UMovieClip;
        m_fxEyes.SetWrapMode(WrapMode.Once);
        // The eyes effect is shown only for a YOUNG chicken outside restyling; Refresh replays it.
        if (!ChickenManager.Instance.m_Relooking && ChickenManager.Instance.CurrentChicken.CATEGORY == Category.YOUNG)
        {
            m_fxEyes.Visible = true;
        }
        else
        {
            m_fxEyes.Visible = false;
        }
        m_colorGrey = guiMovieClip.FindByTag(ENCART_COLOR_GRIS);
        ReinitTxtNameAndColor();

        // The result popup opens only after the whole screen is built, so it sits on top of a
        // ready menu.
        if (m_OpenEvolutionPopup)
        {
            GUIManager.OpenPopup(GUIConstants.PopupType.EvolutionResult, true);
        }
    }
    void ReinitTxtNameAndColor()
    {
        // The naming step applies only to an EGG, outside restyling, and only until a valid name
        // has been accepted once.
        if (!ChickenManager.Instance.m_Relooking && m_firstTime && ChickenManager.Instance.CurrentChicken.CATEGORY == Category.EGG)
        {
            // The name is cleared so the editor starts empty, and OnValid's empty-name check
            // blocks validation until the player types one.
            ChickenManager.Instance.CurrentChicken.m_name = string.Empty;
            m_chickenNameEditor = guiMovieClip.gameObject.AddSafeComponent<GUITextEditor>();
            m_chickenNameEditor.SetTextMaxLength(Const.CHICKEN_NAME_MAX_LENGTH);
            m_chickenNameEditor.SetTextHolder(ChickenManager.Instance.CurrentChicken.m_nameHolder);
            m_chickenNameEditor.SetDefaultText(UTextManager.GetText("txt__EnterName"));

            UMovieClipBase _clipName = guiMovieClip.FindByTag(BTN_CHICKEN_NAME);
            // The editor is tied to the text inside the name button only when that clip is found.
            if (_clipName != null)
            {
                UMovieClipText _txt = Utils.GetComponentInChildren<UMovieClipText>(_clipName);
                m_chickenNameEditor.SetClipText(_txt);
            }
            // During naming the grey overlay is shown and the colour bar gets SetLock(false); the
            // else branch reverses both.
            m_colorGrey.Visible = true;
            m_colorsMenu.SetLock(false);
        }
        else
        {
            // Removing the editor means further taps on the name button do nothing (see
            // OnEditName).
            if (m_chickenNameEditor != null)
                Destroy(m_chickenNameEditor);
            m_colorGrey.Visible = false;
            m_colorsMenu.SetLock(true);
            UpdateNameChicken();
            Utils.SetClipText(guiMovieClip, "mc_txt_infos_custo", UTextManager.GetText("txt__Info_custo"));
        }
    }
    protected override void EndInitInterface()
    {
        base.EndInitInterface();
        // Runs after the base class has bound the buttons, so m_btnMember is already filled.
        UpdateMemberBtnsStates();
    }
    private void UpdatePriceToPay()
    {
        int _value = 0;
        // Only a restyle has a price. For example, m_totalAmount 150 shows "150"; an evolution
        // always shows "0", and the clip is hidden.
        if (ChickenManager.Instance.m_Relooking)
        {
            _value = MembersChicken.m_totalAmount;
        }
        else
        {
            _value = 0;
        }
        UMovieClipBase _clip = guiMovieClip.FindByTag(BTN_ENCART_SOUS) as UMovieClipBase;

        Utils.SetClipText(_clip, _value.ToString());
        _clip.Visible = (_value > 0);
    }
    private void UpdateNameChicken()
    {
        Utils.SetClipText(guiMovieClip, BTN_CHICKEN_NAME, ChickenManager.Instance.CurrentChicken.m_name);

    }
    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);
        // The base call runs first, and null buttons are skipped.
        if (_button == null)
            return;
        switch (_button.buttonName)
        {
            case BTN_CHICKEN_NAME:
                _button.SetCallBack(OnEditName);
                break;
            case BTN_VALID:
                _button.SetCallBack(OnValid);
                break;
            case BTN_BODY:
                _button.SetCallBack(OnChangeCarac, OnCheckCarac);
                _button.SetParam(typeMember.SKIN);
                _button.LockState = "on";
                // Each part button records its typeMember as parameter and sits in m_btnMember at
                // that enum's index.
                m_btnMember[(int)typeMember.SKIN] = _button;
                break;
            case BTN_LEGS:
                _button.SetCallBack(OnChangeCarac, OnCheckCarac);
                _button.SetParam(typeMember.PAWS);
                _button.LockState = "on";
                m_btnMember[(int)typeMember.PAWS] = _button;
                break;
            case BTN_CRETE:
                _button.SetCallBack(OnChangeCarac, OnCheckCarac);
                _button.SetParam(typeMember.COMB);
                _button.LockState = "on";
                m_btnMember[(int)typeMember.COMB] = _button;
                break;
            case BTN_BEC:
                _button.SetCallBack(OnChangeCarac, OnCheckCarac);
                _button.SetParam(typeMember.BEAK);
                _button.LockState = "on";
                m_btnMember[(int)typeMember.BEAK] = _button;
                break;
            case BTN_EYES:
                _button.SetCallBack(OnChangeCarac, OnCheckCarac);
                _button.SetParam(typeMember.EYES);
                _button.LockState = "on";
                m_btnMember[(int)typeMember.EYES] = _button;
                break;
            case BTN_RED_BEARD_1:
                _button.SetCallBack(OnMemberChange);
                // false is handed to NextOrPreviousMember by the first arrow of each pair, true by
                // the second.
                _button.SetParam(false);
                m_redArrowBeard1 = _button;
                break;
            case BTN_RED_BEARD_2:
                _button.SetCallBack(OnMemberChange);
                _button.SetParam(true);
                m_redArrowBeard2 = _button;
                break;
            case BTN_RED_CRETE_1:
                _button.SetCallBack(OnMemberChange);
                _button.SetParam(false);
                m_redArrowCrete1 = _button;
                break;
            case BTN_RED_CRETE_2:
                _button.SetCallBack(OnMemberChange);
                _button.SetParam(true);
                m_redArrowCrete2 = _button;
                break;
            case BTN_RED_PAWS_1:
                _button.SetCallBack(OnMemberChange);
                _button.SetParam(false);
                m_redArrowPaws1 = _button;
                break;
            case BTN_RED_PAWS_2:
                _button.SetCallBack(OnMemberChange);
                _button.SetParam(true);
                m_redArrowPaws2 = _button;
                break;
            // Both generic red arrows are hidden, and their callback does nothing.
            case BTN_RED_ARROW_1:
                _button.SetCallBack(OnRedArrow);
                _button.Visible = false;
                break;
            case BTN_RED_ARROW_2:
                _button.SetCallBack(OnRedArrow);
                _button.Visible = false;
                break;
        }
    }
    public override void CloseInterface()
    {
        base.CloseInterface();
    }

    bool OnCheckCarac(GUIButton _button)
    {
        // Returns false for the button of the part already being edited and true for any other
        // part.
        return (MembersChicken.m_currentMember != (typeMember)_button.GetParam());
    }
    bool OnChangeCarac(GUIButton _button)
    {
        typeMember _member = (typeMember)_button.GetParam();
        // State is reloaded only when ChickenManager accepts the switch: the colour bar is reset
        // for the new part and the button frames are redrawn. The press is reported handled either
        // way.
        if (ChickenManager.Instance.SetBulkyMemberToEdit(_member))
        {
            m_lastColor = ChickenManager.Instance.GetMemberColor(_member);
            m_colorsMenu.InitBarColors();
            
            UpdateMemberBtnsStates();
        }
        return true;
    }
    private void UpdateMemberArrows()
    {
        // Beard arrows show for BEAK, crest arrows for COMB, paw arrows for PAWS; for SKIN or EYES
        // all six are hidden.
        m_redArrowBeard1.Visible = MembersChicken.m_currentMember == typeMember.BEAK;
        m_redArrowBeard2.Visible = MembersChicken.m_currentMember == typeMember.BEAK;
        m_redArrowCrete1.Visible = MembersChicken.m_currentMember == typeMember.COMB;
        m_redArrowCrete2.Visible = MembersChicken.m_currentMember == typeMember.COMB;
        m_redArrowPaws1.Visible = MembersChicken.m_currentMember == typeMember.PAWS;
        m_redArrowPaws2.Visible = MembersChicken.m_currentMember == typeMember.PAWS;
    }
    bool OnValid(GUIButton _button)
    {
        PopupBase.PopupConfig _infos = new PopupBase.PopupConfig();
        _infos.ChickenToShow = ChickenManager.Instance.CurrentChicken;
        _infos.OnAnswer = OnConfirmPopup;

        string _text = string.Empty;
        if (ChickenManager.Instance.m_Relooking)
        {

                // The confirmation text puts the total in place of "[price]" in the template;
                // saving waits for OnConfirmPopup.
                if (ChickenManager.Instance.CanPay(MembersChicken.m_totalAmount))
                {
                    _text = UTextManager.GetText("txt__ConfirmRelook").Replace("[price]", MembersChicken.m_totalAmount.ToString());
                    _infos.SetText("mc_txt_custo", _text);


                    GUIManager.OpenPopup(GUIConstants.PopupType.Custo, true, _infos);
                }
                else
                {
                    _infos.SetText("Message", UTextManager.GetText("txt__NotEnoughMoney"));
                    _infos.SetText("Title", UTextManager.GetText("txt__NotEnoughMoneyTitle"));
                    _infos.SetBtnVisible(BTN_VALID, true);
                    _infos.SetBtnVisible(BTN_BACK, true);
                    // Replaces OnConfirmPopup, so answering yes goes to the store instead of
                    // saving.
                    _infos.OnAnswer = delegate(bool obj)
                    {
                        if (obj)
                        {
                            m_hasValidate = false;
                            GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
                        }
                    };
                    GUIManager.OpenPopup(GUIConstants.PopupType.Generic, true, _infos);
                }
        }
        else
        {
            // Called on every non-restyle press, before the egg checks below and even when they
            // return early.
            ChickenManager.Instance.CurrentChicken.EvolveCategory(ChickenManager.Instance.CurrentChicken.CATEGORY, true);
            if (ChickenManager.Instance.CurrentChicken.CATEGORY == Category.EGG)
            {
                if(m_firstTime)
                {
                    // An empty name opens the custo popup with a prompt. OnAnswer is cleared so
                    // that closing it saves nothing.
                    if(ChickenManager.Instance.CurrentChicken.m_name == string.Empty)
                    {
                        _infos.OnAnswer = null;
                        _infos.SetText("mc_txt_custo", UTextManager.GetText("txt__ChooseName"));
                        GUIManager.OpenPopup(GUIConstants.PopupType.Custo, true, _infos);
                        return true;
                    }
                    // A name rejected by Utils.IsForbiddenWord gets an alert with no back button,
                    // and the press ends there.
                    if(Utils.IsForbiddenWord(ChickenManager.Instance.CurrentChicken.m_name))
                    {
                        PopupBase.PopupConfig _pop = new PopupBase.PopupConfig();
                        _pop.SetText("Title", UTextManager.GetText("txt__INVALID_NAME_TITLE"));
                        _pop.SetText("Message", UTextManager.GetText("txt__INVALID_NAME_TXT"));
                        _pop.SetBtnVisible(BTN_BACK, false);
                        _pop.OnAnswer = null;

                        GUIManager.OpenPopup(GUIConstants.PopupType.Alert, true, _pop);
                        return true;
                    }
                    // A valid name ends the naming step. ReinitTxtNameAndColor then removes the
                    // editor and shows the fixed name, so the next press on an egg reaches the egg
                    // confirmation below.
                    m_firstTime = false;
                    ReinitTxtNameAndColor();
                    return true;
                }
                _text = UTextManager.GetText("txt__ConfirmEvoEgg");
            }
            else
            {
                _text = UTextManager.GetText("txt__ConfimEvolution");
            }
            _infos.SetText("mc_txt_custo", _text);

            GUIManager.OpenPopup(GUIConstants.PopupType.Custo, true, _infos);
            
        }
        return true;
    }
    void OnConfirmPopup(bool answer)
    {
        // Yes saves the edited parts and leaves for the main menu. No clears m_hasValidate and
        // keeps the screen open so editing can go on.
        if (answer)
        {
            m_hasValidate = true;
            ChickenManager.Instance.SaveBulkyAttribute();
            GUIManager.GotoMenu(GUIConstants.MenuType.Main);
        }
        else
        {
            m_hasValidate = false;
        }
    }
    void SetColor(Color _color)
    {
        // Applies the picked colour to the chicken, redraws the viewer's colours and updates the
        // price, which can change during a restyle.
        ChickenManager.Instance.ActualiseColor(_color);
        m_lastColor = _color;
        m_viewer.InitColors();
        UpdatePriceToPay();
    }
    void SetChicken()
    {
        UMovieClip _clip = guiMovieClip.FindByTag(EGG) as UMovieClip;
        _clip.Visible = false;

        // The viewer lives on a new child object placed at the hidden egg clip's position, on this
        // menu's layer.
        GameObject _g = new GameObject();
        _g.transform.parent = transform;
        m_viewer = _g.AddComponent<ChickenViewer>();
        m_viewer.SetParameters(ChickenManager.Instance.CurrentChicken, transform, _clip.transform.position, GetLayerID(), false, true);
    }
    bool OnRedArrow(GUIButton btn)
    {
        return true;
    }
    bool OnMemberChange(GUIButton btn)
    {
        // false comes from the "01" arrows, true from the "02" arrows. The returned value is
        // applied to the viewer as a temporary look for the current part.
        bool _vlue = (bool)btn.GetParam();

        int _val = ChickenManager.Instance.NextOrPreviousMember(_vlue);

        m_viewer.SetTempAppearence(MembersChicken.m_currentMember, _val);

        UpdatePriceToPay();
        return true;
    }
    bool OnEditName(GUIButton btn)
    {
        // The name can be edited only while the editor exists, which is during the egg naming
        // step.
        if(m_chickenNameEditor != null)
            m_chickenNameEditor.EnableTextEdition();
        return true;
    }
    protected override bool OnBtnBack(GUIButton _button)
    {
        m_hasValidate = false;
        // Colour changes made on this menu are cancelled before leaving. The return goes to
        // m_backMenu, or to the previous menu when that is None.
        ChickenManager.Instance.CancelColoration(menuType);
        if (m_backMenu == GUIConstants.MenuType.None)
            GUIManager.GoBackMenu();
        else
            GUIManager.GotoMenu(m_backMenu);
        return true;
    }
    void UpdateMemberBtnsStates()
    {
        GUIButton _btn;
        bool isLock = false;
        // Slot i is read as typeMember i. isLock is not reset per slot, so a value outside these
        // cases keeps the previous slot's result.
        for (int i = 0; i < 5; i++)
        {
            _btn = m_btnMember[i];
            switch ((typeMember)i)
            { 
                case typeMember.SKIN:
                {
                    isLock = true;
                    break;
                }
                case typeMember.EYES:
                {
                    // Eyes open with YOUNG, beak with TEEN, comb and paws with ROOSTER, as
                    // reported by hasGrownEnough; the body is always open.
                    isLock = ChickenManager.Instance.hasGrownEnough(Category.YOUNG);
                    break;
                }
                case typeMember.BEAK:
                {
                    isLock = ChickenManager.Instance.hasGrownEnough(Category.TEEN);
                    break;
                }
                case typeMember.COMB:
                case typeMember.PAWS:
                {
                    isLock = ChickenManager.Instance.hasGrownEnough(Category.ROOSTER);
                    break;
                }
            }
            // An open part gets its normal "off" and "on" frames. Otherwise every state shows the
            // "locked" frame.
            if (isLock)
            {
                _btn.OffName = "off";
                _btn.OnName = "on";
                _btn.RollOutName = "off";
                _btn.RollOverName = "off";
            }
            else
            {
                _btn.OffName = "locked";
                _btn.OnName = "locked";
                _btn.RollOutName = "locked";
                _btn.RollOverName = "locked";
            }
            _btn.Off();
        }
    }
    public override void Refresh()
    {
        base.Refresh();
        // The eyes effect plays once (WrapMode.Once), so it is rewound before each replay.
        if(m_fxEyes != null)
        {
            m_fxEyes.Rewind();
            m_fxEyes.Play();
        }
    }
}
