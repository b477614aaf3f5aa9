/*
 * Shows a loading screen before a fight, with previews of the player's chicken and the opponent
 * and one hint picked at random. InitInterface builds a preview for each chicken that exists and
 * moves the menu and its graphic view to layer 13. The skip button starts hidden; askToClose
 * reveals it, and pressing it hides it again and calls ChickenFight.CanLaunchFight.
 * PrepareCloseInterface releases both previews before the base close.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuFightLoading : MenuBase
{
    const string CHICKEN_PLAYER = "mc_player01";
    const string CHICKEN_OPPONENT = "mc_player02";
    const string MC_FAKE_CHICKEN = "mc_fake_poulet";
    const string MC_TXT_NAME_CHICKEN_01 = "mc_txt_name_poulet";
    const string MC_TXT_NAME_CHICKEN_02 = "mc_txt_name_poulet02";
    private const string BTN_PASS = "btn_passer";
    private GUIButton m_btnPass;
    private ChickenPreview m_previewChickenPlayer;
    private ChickenPreview m_previewChickenOpponent;

    public MenuFightLoading()
        : base(GUIConstants.MenuType.ChargementCombat, "chicken_popups_interface/mc_popup_astuces_prefab")
    {
    }

    public override void PrepareCloseInterface()
    {
        // Each preview is released only if it was built, because a missing chicken leaves its
        // field null.
        if (m_previewChickenPlayer != null)
            m_previewChickenPlayer.Release();
        if (m_previewChickenOpponent != null)
            m_previewChickenOpponent.Release();
        base.PrepareCloseInterface();
    }

    public override void CloseInterface()
    {
        base.CloseInterface();
    }
    protected override void InitInterface()
    {
        base.InitInterface();
        Chicken _chicken = ChickenManager.Instance.CurrentChicken;
        Chicken _opponent = ChickenManager.Instance.Opponent;
        if (_chicken != null)
        {
            m_previewChickenPlayer = new ChickenPreview(_chicken);
            this.InitChickenPreview(m_previewChickenPlayer, CHICKEN_PLAYER, MC_TXT_NAME_CHICKEN_01);
        }
        if (_opponent != null)
        {
            m_previewChickenOpponent = new ChickenPreview(_opponent);
            // The opponent preview gets the optional flip, so it is drawn mirrored.
            this.InitChickenPreview(m_previewChickenOpponent, CHICKEN_OPPONENT, MC_TXT_NAME_CHICKEN_02, true);
        }
        if (guiMovieClip)
        {
            guiMovieClip.SetWrapMode(WrapMode.Once);
        }
        // The menu and its graphic view are both moved to layer 13.
        this.gameObject.SetLayerRecursively(13);
        if (m_graphicView != null)
            m_graphicView.SetLayerRecursively(13);

        // Twenty-six text keys; one is shown on each load.
        string[] _hints = new string[]
        {
            "txt__TRUC_ASTUCE0", "txt__TRUC_ASTUCE1", "txt__HintsDesc", "txt__Descriptionfatigue",
            "txt__Descriptionmoral", "txt__Descriptionplumage", "txt__Info_elevage", "txt__Info_tournament",
            "txt__Info_training", "txt__Info_challenge", "txt__Info_leaderboard", "txt__RETURN_FIRST_FIGHT6Description",
            "txt__MONNAIE0Description", "txt__RETURN_FIRST_FIGHT10Description", "txt__astuce_01", "txt__astuce_02",
            "txt__astuce_03", "txt__astuce04", "txt__astuce05", "txt__astuce06",
            "txt__astuce07", "txt__astuce08", "txt__astuce09", "txt__astuce10",
            "txt__astuce11", "txt__astuce12"
        };
        // The integer Random.Range excludes the upper bound, so the index covers 0 to 25, every
        // hint.
        int _hintIndex = Random.Range(0, _hints.Length);
        Utils.SetClipText(guiMovieClip, "mc_txt_explications_astuce", UTextManager.GetText(_hints[_hintIndex]));
    }
    protected override void EndInitInterface()
    {
        base.EndInitInterface();
    }

    private void InitChickenPreview(ChickenPreview _previewToInit, string _tagToSearch, string _tagText, bool _flip = false)
    {
        UMovieClip _layerPreview = guiMovieClip.FindByTag(_tagToSearch) as UMovieClip;
        // The viewer goes on the fake chicken clip inside the tagged player or opponent clip, and
        // the name goes on the given text clip there.
        _previewToInit.SetClipChickenViewer(_layerPreview, MC_FAKE_CHICKEN, false);
        _previewToInit.SetClipName(_layerPreview, _tagText);
        if (_flip)
        {
            _previewToInit.chickenViewer.SetFlipped();
        }
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
            return;

        switch (_button.buttonName)
        {
            case BTN_PASS:
                m_btnPass = _button;                
                Utils.SetClipText(_button.GetMovieClip(), UTextManager.GetText("txt__skip"));
                _button.SetCallBack(onPassButton);
                // Hidden at start; askToClose shows it.
                m_btnPass.Visible = false;
                break;
            default:
                break;
        }
    }

    public override void askToClose()
    {
        base.askToClose();
        // The skip button appears only once closing has been asked for.
        m_btnPass.Visible = true;
    }

    private bool onPassButton(GUIButton _button)
    {
        // The button is hidden before CanLaunchFight, so it cannot be pressed twice.
        m_btnPass.Visible = false;
        ChickenFight.Instance.CanLaunchFight();
        return true;
    }
}
