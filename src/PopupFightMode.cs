/*
 * Offers the four fight types SINGLE, MULTI_FRIENDLY, DEATH_FRIENDS and TOURNAMENT as buttons.
 * InitButton matches each button by name, binds the handler for its type and asks ChickenManager
 * whether the current chicken can take part in that fight type. A button is greyed only when it is
 * blocked and the chicken is below level 15. Each handler sends SelectOpponent to fight selection
 * with the fight type, a previous-menu value and SeedsWindow, then closes this popup.
 */
using UnityEngine;

public class PopupFightMode:PopupBase {
	#region DATA
	// BTN NAME
	private const string BTN_SINGLE_PLAYER = "btn_single_player";
	private const string BTN_MULTI_FRIENDLY = "btn_multi_friendly";
	private const string BTN_MULTI_DEATH = "btn_multi_death";
	private const string BTN_TOURNOIS = "btn_tounois";
	//
	private int m_reproducePrice = 1;
	private int m_resurrectPrice = 200;

	public PopupFightMode()
		: base(GUIConstants.PopupType.FightMode, GUIConstants.POPUP_ASSET+"mc_popup_combat_prefab")
    {
		
    }
	#endregion

	#region override

	/// <summary>
	/// The empty body means any parameters are ignored, and the base SetParams is not called.
	/// </summary>
	public override void SetParams(params object[] _parameters)
	{
	}

	protected override void InitInterface()
	{
        base.InitInterface();
	}


	protected override void InitButton(GUIButton _button)
	{
        base.InitButton(_button);

        // The base InitButton has already been called with the button, null or not; only this
        // popup's own setup is skipped.
        if (_button == null)
        {
            return;
        }

        // A button whose name matches no case keeps false here, so this method never greys it.
        bool isBtnBlocked = false;

		switch (_button.buttonName)
		{
        case BTN_SINGLE_PLAYER:
            _button.SetCallBack(OnGotoSinglePlayer, null, null, null, null);
            isBtnBlocked = !ChickenManager.Instance.CanParticipate(FightType.SINGLE,
                GUIConstants.MenuType.None,
                GUIConstants.MenuType.None);
            break;
        case BTN_MULTI_FRIENDLY:
            _button.SetCallBack(OnGotoFightMultyFriendly, null, null, null, null);
            isBtnBlocked = !ChickenManager.Instance.CanParticipate(FightType.MULTI_FRIENDLY,
                GUIConstants.MenuType.None,
                GUIConstants.MenuType.None);
            break;
        case BTN_MULTI_DEATH:
            _button.SetCallBack(OnGotoFightDeath, null, null, null, null);
            isBtnBlocked = !ChickenManager.Instance.CanParticipate(FightType.DEATH_FRIENDS,
                GUIConstants.MenuType.None,
                GUIConstants.MenuType.None);
            break;
        case BTN_TOURNOIS:
            _button.SetCallBack(OnGotoFightTournament, null, null, null, null);
            isBtnBlocked = !ChickenManager.Instance.CanParticipate(FightType.TOURNAMENT,
                GUIConstants.MenuType.None,
                GUIConstants.MenuType.None);
            break;
		}

        // The button is greyed only when both conditions hold. At level 20 with a blocked mode it
        // stays normal; at level 10 with a blocked mode it turns grey. The callback was bound
        // above in either case.
        _button.SetGrey(isBtnBlocked && ChickenManager.Instance.CurrentChicken.LEVEL < 15);

	}

	#endregion

    /// <summary>
    /// Every handler returns true after closing. Single player passes FighterSelection as its
    /// previous menu, the two friend modes pass ChallengeFriends, and the tournament passes
    /// Tournament.
    /// </summary>
    private bool OnGotoSinglePlayer(GUIButton _button)
    {
        SelectOpponent.Instance.GoToFightSelection(FightType.SINGLE, GUIConstants.MenuType.FighterSelection, GUIConstants.MenuType.SeedsWindow);
        CloseInterface();
        return true;
    }

    private bool OnGotoFightMultyFriendly(GUIButton _button)
    {
        GUIConstants.MenuType previousMenu = GUIConstants.MenuType.ChallengeFriends;
        SelectOpponent.Instance.GoToFightSelection(FightType.MULTI_FRIENDLY, previousMenu, GUIConstants.MenuType.SeedsWindow);
        CloseInterface();
        return true;
    }

    private bool OnGotoFightDeath(GUIButton _button)
    {
        GUIConstants.MenuType previousMenu = GUIConstants.MenuType.ChallengeFriends;
        SelectOpponent.Instance.GoToFightSelection(FightType.DEATH_FRIENDS, previousMenu, GUIConstants.MenuType.SeedsWindow);
        CloseInterface();
        return true;
    }

    private bool OnGotoFightTournament(GUIButton _button)
    {
        SelectOpponent.Instance.GoToFightSelection(FightType.TOURNAMENT, GUIConstants.MenuType.Tournament, GUIConstants.MenuType.SeedsWindow);
        CloseInterface();
        return true;
    }
}
