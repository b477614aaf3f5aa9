/*
 * Shows a tournament bracket of match buttons in four rounds of 8, 4, 2 and 1 slots, each button
 * previewing the two chickens of its match. As the base menu binds each button, InitMatchButton
 * turns buttons whose names carry a round prefix into ButtonMatch objects stored by round and
 * position. EndInitInterface then refreshes all of them from ChickenManager and shows an info
 * popup with a share config when ChickenManager returns a non-empty info text. Closing the page
 * leaves either the tournament or just the page, and clears every stored preview.
 */
using BulkyPix.Unity;
using System;
using System.Collections.Generic;
public class MenuTournament : MenuBase
{
    /// <summary>
    /// Wraps one bracket button: its round (0 for the eighth-finals up to 3 for the final), its
    /// zero-based position within the round, the round label and two chicken previews.
    /// </summary>
    public class ButtonMatch
    {
        GUIButton m_button;
        int m_round;
        int m_pos;
        String m_txt;
        ChickenPreview[] m_chickenPreviewTab = new ChickenPreview[2];

        private ButtonMatch(GUIButton _button, int _round, int _pos)
        {
            this.m_button = _button;
            this.m_round = _round;
            this.m_pos = _pos;

            // A round outside 0..3 leaves the label null; ComputeButtonMatch only produces rounds
            // 0 to 3.
            if (this.m_round == 0)
            {
                this.m_txt = UTextManager.GetText("txt__finale1_8");
            }
            else if (this.m_round == 1)
            {
                this.m_txt = UTextManager.GetText("txt__finale1_4");
            }
            else if (this.m_round == 2)
            {
                this.m_txt = UTextManager.GetText("txt__finale1_2");
            }
            else if (this.m_round == 3)
            {
                this.m_txt = UTextManager.GetText("txt__finale");
            }

            Utils.SetClipText(this.m_button.GetMovieClip(), this.m_txt);
            Utils.SetClipText(this.m_button.GetMovieClip(), this.m_txt);

            // Both previews start with no chicken; the Refresh at the end of the constructor fills
            // them.
            ChickenPreview player1Preview = new ChickenPreview(null);
            player1Preview.SetClipChickenViewer(this.m_button.GetMovieClip(), "mc_player01_tournoi", true);
            this.m_chickenPreviewTab[0] = player1Preview;

            ChickenPreview player2Preview = new ChickenPreview(null);
            player2Preview.SetClipChickenViewer(this.m_button.GetMovieClip(), "mc_player02_tournoi", true);
            this.m_chickenPreviewTab[1] = player2Preview;

            this.Refresh();
        }

        public int round
        {
            get
            {
                return this.m_round;
            }
        }

        public int pos
        {
            get
            {
                return this.m_pos;
            }
        }

        /// <summary>
        /// Round comes from the name prefix, position from its last character minus one:
        /// "btn_quart_finale3" gives round 1, position 2. Names with no known prefix give null. If
        /// the last character is not a digit, TryParse leaves pos at 0 and no decrement happens, so
        /// the button lands at position 0.
        /// </summary>
        public static ButtonMatch ComputeButtonMatch(GUIButton _button)
        {

            int round = -1;
            int pos = 0;

            if (_button == null)
            {
                return null;
            }

            if (_button.buttonName.StartsWith(BTN_HUIT_FINAL))
            {
                round = 0;
            }
            else if (_button.buttonName.StartsWith(BTN_QUART_FINAL))
            {
                round = 1;
            }
            else if (_button.buttonName.StartsWith(BTN_DEMI_FINAL))
            {
                round = 2;
            }
            else if (_button.buttonName.StartsWith(BTN_FINAL))
            {
                round = 3;
            }
            else
            {
                return null;
            }

            if (round >= 0)
            {
                string str = _button.buttonName.Substring(_button.buttonName.Length - 1);
                if (int.TryParse(str, out pos))
                {
                    pos--;
                }
            }

            return new ButtonMatch(_button, round, pos);
        }

        /// <summary>
        /// ChickenManager takes one-based round and position, hence the +1 on each; the true query
        /// fills preview 0 and the false query preview 1.
        /// </summary>
        public void Refresh()
        {
            this.SetFighter(0, ChickenManager.Instance.getTournamentChallenger(round + 1, pos + 1, true));
            this.SetFighter(1, ChickenManager.Instance.getTournamentChallenger(round + 1, pos + 1, false));
        }

        /// <summary>
        /// _fighterPos must be 0 or 1, the size of the preview array.
        /// </summary>
        public void SetFighter(int _fighterPos, Chicken _chicken)
        {
                this.m_chickenPreviewTab[_fighterPos].SetChicken(_chicken);
        }
    }

    const String BTN_WATCH = "btn_regarder_combat";
    const String BTN_QUIT = "btn_quit";

    const String BTN_FINAL = "btn_finale";
    const String BTN_DEMI_FINAL = "btn_demi_finale";
    const String BTN_QUART_FINAL = "btn_quart_finale";
    const String BTN_HUIT_FINAL = "btn_vs";
    /// <summary>
    /// One list per round, sized 8, 4, 2 and 1; slots stay null until a matching button is bound,
    /// and every loop over them skips nulls.
    /// </summary>
    List<List<ButtonMatch>> m_btnMatchList;

    public MenuTournament()
        : base(GUIConstants.MenuType.Tournament, "chicken_interface/CLIP_mc_ecran_tournoi_prefab")
    {
        this.m_btnMatchList = new List<List<ButtonMatch>>();

        this.m_btnMatchList.Add(
            new List<ButtonMatch> {
				null,
				null,
				null,
				null,
				null,
				null,
				null,
				null
			});

        this.m_btnMatchList.Add(
            new List<ButtonMatch> {
				null,
				null,
				null,
				null
			});

        this.m_btnMatchList.Add(
            new List<ButtonMatch> {
				null,
				null
			});

        this.m_btnMatchList.Add(
            new List<ButtonMatch> {
				null
			});
    }

    public override void CloseInterface()
    {
        // A player already eliminated leaves the tournament for good; otherwise only the page is
        // closed. A tournament already left (its winnings popup) is not left twice.
        if (ChickenManager.Instance.IsTournamentAvalaible() && ChickenManager.Instance.IsPlayerOutOfTournament())
        {
			ChickenManager.Instance.QuitTournament(true);
        }
        else
        {
            ChickenManager.Instance.QuitTournamentPage();
        }

        // Both previews of every bound button are emptied before the base class closes the menu.
        foreach (List<ButtonMatch> curRound in this.m_btnMatchList)
        {
            foreach (ButtonMatch btnMatch in curRound)
            {
                if (btnMatch != null)
                {
                    btnMatch.SetFighter(0, null);
                    btnMatch.SetFighter(1, null);
                }
            }
        }
        base.CloseInterface();
    }

    public override void SetParams(object[] parameters)
    {
    }

    protected override void EndInitInterface()
    {
        this.RefreshMatchButtons();

        // The popup appears only for a non-null, non-empty info text, with the validate button
        // shown and the back button hidden.
        string info = ChickenManager.Instance.getTournamentInfos();
        if (info != null && info != string.Empty)
        {
            PopupBase.PopupConfig config = new PopupBase.PopupConfig();
            config.SetShare("join", "tournament", string.Empty);

            config.SetText("Message", info);
            config.SetBtnVisible(BTN_BACK, false);
            config.SetBtnVisible("btn_valid", true);

            GUIManager.OpenPopup(GUIConstants.PopupType.Generic, false, config);
        }
    }

    protected override void InitButton(GUIButton _button)
    {
        base.InitButton(_button);

        if (_button == null)
        {
            return;
        }

        switch (_button.buttonName)
        {
            case BTN_WATCH:
                // The second callback gates the watch button on whether a last tournament match
                // can be watched.
                _button.SetCallBack(new CallBackBtnMethod(this.OnWatchMatch), new CallBackBtnMethod(this.IsBtnWatchMatchEnable), null);
                break;
            case BTN_QUIT:
                _button.SetCallBack(new CallBackBtnMethod(this.OnQuitTournament), null, null);
                break;
        }

        // Runs for every button, watch and quit included, since ComputeButtonMatch returns null
        // for names without a round prefix.
        this.InitMatchButton(_button);
    }

    bool OnWatchMatch(GUIButton _button)
    {
        ChickenManager.Instance.SeeLastMatch();
        return true;
    }

    bool IsBtnWatchMatchEnable(GUIButton _button)
    {
        return ChickenManager.Instance.CanWatchLastTournamentMatch();
    }

    bool OnQuitTournament(GUIButton _button)
    {
        ChickenManager.Instance.QuitTournament(true);
        return true;
    }

    void InitMatchButton(GUIButton _button)
    {
        if (_button == null)
        {
            return;
        }

        ButtonMatch bMatch = ButtonMatch.ComputeButtonMatch(_button);
        if (bMatch != null) {
            // The parsed position must fit the round's slot count (8, 4, 2 or 1) for this index to
            // be valid.
            this.m_btnMatchList[bMatch.round][bMatch.pos] = bMatch;
        }
    }


    void RefreshMatchButtons()
    {
        foreach (List<ButtonMatch> curRound in this.m_btnMatchList)
        {
            foreach (ButtonMatch curButton in curRound)
            {
                if (curButton != null)
                {
                    curButton.Refresh();
                }
            }
        }
    }
}
