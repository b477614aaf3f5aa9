/*
 * Shows the victory screen after a fight, with the rewards won and buttons to fight again or
 * return to the henhouse. SetParams takes the FightBenefits and, when the opponent is in the
 * friend list after a friendly or death-friends fight, sets a "beat" share aimed at that friend.
 * EndInitInterface fills the three reward texts, or hides their layers when there are no benefits.
 * It offers a new fight only after a single fight and only when the current chicken has no pending
 * level-up or evolution. Both buttons close the popup, change menu and then check for a level-up.
 */
using UnityEngine;


using BulkyPix.Unity;

using System;

public class PopupVictory : PopupBase
{
	public const string	BTN_NEW_FIGHT			= "btn_combattre_coq";
	public const string	BTN_POULAILLER			= "btn_retour_poulailler";
	public const string	BTN_FACEBOOK			= "btn_partage_facebook";
	public const string LAYER_NEW_FIGHT			= "layer_combattre_coq";
	private const string LAYER_FEATHERS			= "layer_plumes";
	private const string LAYER_EGGS				= "layer_oeuf";
	private const string LAYER_EXP				= "layer_exp";
	private const string TAG_TXT_WEATHER		= "mc_txt_recompense_plume";
	private const string TAG_TXT_EGG			= "mc_txt_recompense_oeuf";
	private const string TAG_TXT_XP				= "mc_txt_recompense_xp";

	private FightBenefits						m_benefits				= null;

	public PopupVictory()
			:base(GUIConstants.PopupType.Victory, "chicken_popups_interface/mc_popup_victoire_prefab")
	{}
	
	/// <summary>
	/// Benefits are read from index 1. A popup config is created if none exists, so SetShare always
	/// has a target.
	/// </summary>
	public override void SetParams(params object[] parameters)
	{
		base.SetParams (parameters);
		if (parameters.Length > 1)
			m_benefits = parameters[1] as FightBenefits;
		
		if (m_popupConfig == null)
			m_popupConfig = new PopupBase.PopupConfig();
		
		// A friend is matched by converting its uid to an int and comparing it with the opponent's
		// UserId. Without a match, no share is set.
		FriendsDatas friend =  FriendsManager.Instance.GetListFriend().Find(data => {return Convert.ToInt32(data.m_uid) == ChickenManager.Instance.Opponent.UserId;});
		if (friend == null)
			return;
		
		// Both friendly fight types set the same share. Any other fight type leaves no share set.
		if (SelectOpponent.Instance._currentFightType == FightType.MULTI_FRIENDLY)
			m_popupConfig.SetShare("beat", friend.m_fid);
		else if (SelectOpponent.Instance._currentFightType == FightType.DEATH_FRIENDS)
			m_popupConfig.SetShare("beat", friend.m_fid);
			
	}

	protected override void InitInterface()
	{
		base.InitInterface();
	}

	protected override void EndInitInterface()
	{
		base.EndInitInterface();
		string sWheatherWin = string.Empty;
		string sEggWin = string.Empty;
		string sXpWin = string.Empty;
		
		// Without benefits the three layers are hidden, and the texts below are set to empty
		// strings.
		if (m_benefits == null)
		{
			(guiMovieClip.GetLayer (LAYER_FEATHERS)).Visible = false;
			(guiMovieClip.GetLayer (LAYER_EGGS)).Visible = false;
			(guiMovieClip.GetLayer (LAYER_EXP)).Visible = false;
		}
		else
		{
			// m_lowPrice goes to the feather text and m_HighPrice goes to the egg text.
			sWheatherWin = m_benefits.m_lowPrice.ToString();
			sEggWin = m_benefits.m_HighPrice.ToString();
			sXpWin = m_benefits.m_xp.ToString();
		}

		Utils.SetClipText(m_movieClip, TAG_TXT_WEATHER, sWheatherWin);
		Utils.SetClipText(m_movieClip, TAG_TXT_EGG, sEggWin);
		Utils.SetClipText(m_movieClip, TAG_TXT_XP, sXpWin);
		
		UMovieClipLayer layerFight = guiMovieClip.GetLayer(LAYER_NEW_FIGHT);
		// A pending level-up or evolution hides the new-fight layer even after a single fight.
		layerFight.Visible = (SelectOpponent.Instance._currentFightType == FightType.SINGLE);
		Chicken chicken = ChickenManager.Instance.CurrentChicken;
		if(chicken != null)
		{
			if(chicken.m_pendingLvlUp || chicken.m_pendingEvolution)
			{
				layerFight.Visible = false;
			}
		}
	}

	/// <summary>
	/// Only the new-fight and henhouse buttons get callbacks here. Other buttons keep what the base
	/// set up.
	/// </summary>
	protected override void InitButton(GUIButton _button)
	{
		base.InitButton(_button);
		if (_button == null)
			return ;
		
		switch(_button.buttonName)
		{
			// ---------------------
			// Combattre un autre coq
			// ---------------------
			case BTN_NEW_FIGHT:
				_button.SetCallBack(OnBtnNewFight, null, null, null, null);
				break;
			
			// ---------------------
			// Retour au poulailler
			// ---------------------
			case BTN_POULAILLER:
				_button.SetCallBack(OnBtnPoulailler, null, null, null, null);
				break;
		}
	}

	// ---------------------
	// Combattre un autre coq
	// ---------------------
	private bool OnBtnNewFight(GUIButton _button)
	{
		// The popup closes first. A teen chicken then gets the rest tutorial, and CanParticipate
		// decides between fighter selection and the main menu.
		CloseInterface();
		if (ChickenManager.Instance.CurrentChicken.CATEGORY == Category.TEEN)
		{
			ChickenTutorials.Instance.LaunchTutoRest(false);
		}
		if (ChickenManager.Instance.CanParticipate(SelectOpponent.Instance._currentFightType, GUIConstants.MenuType.None, GUIConstants.MenuType.SeedsWindow, true))
		{
			SelectOpponent.Instance.ResetOpponents(GUIConstants.MenuType.FighterSelection);
			GUIManager.GotoMenu(GUIConstants.MenuType.FighterSelection);
		}
		else
		{
			GUIManager.GotoMenu(GUIConstants.MenuType.Main);
		}
		ChickenManager.Instance.CheckLvlUp();
		return true;
	}
	
	// ---------------------
	// Retour au poulailler
	// ---------------------
	private bool OnBtnPoulailler(GUIButton _button)
	{
		// Ends the fight before going to the main menu. The level-up check runs after the menu
		// change.
		CloseInterface();
		ChickenFight.Instance.QuitFight();
		GUIManager.GotoMenu(GUIConstants.MenuType.Main);
		ChickenManager.Instance.CheckLvlUp();
		return true;
	}
}
