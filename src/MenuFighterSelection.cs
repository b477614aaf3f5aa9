/*
 * Runs the fighter-selection screen. It shows previews of the player's chicken, the main opponent
 * and up to three opponent buttons, and keeps them in step with SelectOpponent through a static
 * callback that reaches the open menu via Instance. It sends the player to the Evolution menu when
 * the current chicken's category check fails, and its fight button starts a solo fight flow in
 * weapon selection. Previews are released when the interface closes.
 */
using UnityEngine;
using BulkyPix.Unity;

public class MenuFighterSelection : MenuBase
{
	// Buttons name
	private const string BTN_FIGHT				= "btn_combat_go";

	private const string BTN_OPPONENT_1			= "btn_opposants01";
	private const string BTN_OPPONENT_2			= "btn_opposants02";
	private const string BTN_OPPONENT_3			= "btn_opposants03";

	private const string BTN_REFRESH_OPPONENT	= "btn_refresh";

	private const string LAYER_POTIONS			= "layer_btn_potions";

	/// <summary>
	/// Size of m_opponentPreviewsTab; InitOpponentPreview ignores any index at or above it.
	/// </summary>
	private const int OPPONENT_PREVIEW_COUNT	= 3;

	/// <summary>
	/// Set in Awake and cleared in CloseInterface, so OnNewOpponents only reaches a menu that is
	/// still open.
	/// </summary>
	private static MenuFighterSelection Instance = null;

	private ChickenPreview m_myChickenPreview;
	private ChickenPreview m_opponentPreview;
	/// <summary>
	/// One small preview per opponent button, filled by InitOpponentPreview as each button is set
	/// up; slot i shows SelectOpponent's bot i.
	/// </summary>
	private ChickenPreview[] m_opponentPreviewsTab = new ChickenPreview[OPPONENT_PREVIEW_COUNT];

	/// <summary>
	/// Constructor
	/// </summary>
	public MenuFighterSelection() : base (GUIConstants.MenuType.FighterSelection, "chicken_interface/CLIP_mc_ecran_selection_combattant_prefab")
	{
		m_backMenu = GUIConstants.MenuType.Main;
	}

	/// <summary>
	/// This function is called when the interface is closed
	/// </summary>
	override public void PrepareCloseInterface()
	{
		Release();

		base.PrepareCloseInterface();
	}

	/// <summary>
	/// This function is called when the interface is closed
	/// </summary>
	override public void CloseInterface()
	{
		Instance = null;

		Release();

		base.CloseInterface();
	}

	/// <summary>
	///  This function is called when the object becomes enabled and active.
	/// </summary>
	public void Awake()
	{
		base.Awake();

		Instance = this;
	}

	/// <summary>
	/// Set additional parameters.
	/// </summary>
	public override void SetParams(params object[] parameters)
	{}

	/// <summary>
	/// Init the interface
	/// </summary>
	override protected void InitInterface()
	{
		base.InitInterface();

		m_movieClip.GetLayer(LAYER_POTIONS).Visible = false;

		m_myChickenPreview = new ChickenPreview(ChickenManager.Instance.CurrentChicken);
		m_myChickenPreview.SetClipSkills(m_movieClip.FindByTag("mc_encart_comp") as UMovieClip);
		m_myChickenPreview.SetClipName(m_movieClip, "mc_txt_name_poulet");
		m_myChickenPreview.SetClipLevel(m_movieClip, "mc_txt_level");
		// The last argument of SetClipChickenViewer is false here and for the main opponent, but
		// true for the small head previews on the opponent buttons.
		m_myChickenPreview.SetClipChickenViewer(guiMovieClip, "mc_fake_poulet", false);

		m_opponentPreview = new ChickenPreview(ChickenManager.Instance.Opponent);
		m_opponentPreview.SetClipSkills(m_movieClip.FindByTag("mc_encart_comp02") as UMovieClip);
		m_opponentPreview.SetClipName(m_movieClip, "mc_txt_name_poulet02");
		m_opponentPreview.SetClipLevel(m_movieClip, "mc_txt_level02");
		m_opponentPreview.SetClipChickenViewer(guiMovieClip, "mc_fake_poulet02", false);
		// The viewer may be missing, so the flip that makes the opponent face the player's chicken
		// is guarded.
		if(m_opponentPreview.chickenViewer != null)
		{
			m_opponentPreview.chickenViewer.SetFlipped(true);
		}

		// ajout du callback pour le change d'adversaire
		SelectOpponent.Instance.setCallBackNewOpponents(OnNewOpponents);
	}

	override protected void EndInitInterface()
	{
		base.EndInitInterface();

		Chicken chicken = ChickenManager.Instance.CurrentChicken;

		// When the check fails, the menu is closed before CheckLvlUp runs, and only then does it
		// switch to the Evolution menu.
		if(!chicken.HasAlreadyEvolved(chicken.CATEGORY))
		{
			// On force la fermeture du menu, il est probable que le joueur est monté de plusieurs niveaux
			CloseInterface();

			ChickenManager.Instance.CheckLvlUp();

			GUIManager.GotoMenu(GUIConstants.MenuType.Evolution, false);
		}
	}

	private void InitOpponentPreview(int idx, UMovieClip clip)
	{
		if(idx >= OPPONENT_PREVIEW_COUNT)
		{
			return;
		}

		// Created with no chicken; UpdateOpponents later assigns the matching bot through
		// SetChicken.
		ChickenPreview preview = new ChickenPreview(null);
		preview.SetClipName(clip, "mc_txt_name_poulet04");
		preview.SetClipLevel(clip, "mc_txt_level04");
		preview.SetClipChickenViewer(clip, "mc_fake_tete_poulet", true);

		m_opponentPreviewsTab[idx] = preview;
	}

	/// <summary>
	/// Called from both PrepareCloseInterface and CloseInterface. Each preview is nulled after
	/// release, so the second call finds nothing left to release.
	/// </summary>
	private void Release()
	{
		if(m_myChickenPreview != null)
		{
			m_myChickenPreview.Release();
			m_myChickenPreview = null;
		}

		if(m_opponentPreview != null)
		{
			m_opponentPreview.Release();
			m_opponentPreview = null;
		}

		if(m_opponentPreviewsTab != null)
		{
			for(int i = 0; i < m_opponentPreviewsTab.Length; ++i)
			{
				ChickenPreview preview = m_opponentPreviewsTab[i];
				if(preview != null)
				{
					preview.Release();
					m_opponentPreviewsTab[i] = null;
				}
			}
		}
	}

	// met à jour les previewers d'adversaire
	private void UpdateOpponents()
	{
		// previewer pour le poulet de grande taille
		if(m_opponentPreview != null)
		{
			// Unlike InitInterface, this flips chickenViewer without checking it for null.
			m_opponentPreview.SetChicken(ChickenManager.Instance.Opponent);
			m_opponentPreview.chickenViewer.SetFlipped(true);
		}

		// pour chaque adversaire on met à jour le previewer associé
		int index = 0;
		foreach(ChickenPreview preview in m_opponentPreviewsTab)
		{
			if(preview != null)
			{	
				Chicken chicken = null;
				if((SelectOpponent.Instance.m_chickenBots != null) &&
				   (SelectOpponent.Instance.m_chickenBots.Count > index))
				{
					chicken = SelectOpponent.Instance.m_chickenBots[index];
				}

				preview.SetChicken(chicken);
			}

			index++;
		}
	}

	/// <summary>
	/// Static, so it can be registered with SelectOpponent; it does nothing when no selection menu
	/// is open.
	/// </summary>
	private static void OnNewOpponents()
	{
		if(Instance != null)
		{
			Instance.UpdateOpponents();
		}
	}

	/// <summary>
	/// Init the buttons and their callback
	/// </summary>
	override protected void InitButtons()
	{
		base.InitButtons();

		// Goes through Instance, which Awake must already have set. It fills whichever opponent
		// slots InitButton has created by this point.
		Instance.UpdateOpponents();
	}

	/// <summary>
	/// Init the callback for one button
	/// </summary>
	/// <param name="_button">A GUIButton object</param>
	override protected void InitButton(GUIButton _button)
	{
		base.InitButton(_button);

		if(_button == null)
		{
			return;
		}

		switch(_button.buttonName)
		{
		case BTN_FIGHT:							_button.SetCallBack(OnBtnFight);	break;
		
		// The button's parameter is the opponent index, which the opponent handlers read back. It
		// also selects the preview slot for the button's clip.
		case BTN_OPPONENT_1:					_button.SetCallBack(OnBtnOpponent, OnCheckOpponent); _button.SetParam(0); InitOpponentPreview(0, _button.GetMovieClip()); _button.LockState = "on"; break;
		case BTN_OPPONENT_2:					_button.SetCallBack(OnBtnOpponent, OnCheckOpponent); _button.SetParam(1); InitOpponentPreview(1, _button.GetMovieClip()); _button.LockState = "on"; break;
		case BTN_OPPONENT_3:					_button.SetCallBack(OnBtnOpponent, OnCheckOpponent); _button.SetParam(2); InitOpponentPreview(2, _button.GetMovieClip()); _button.LockState = "on"; break;
		}
	}

	private bool OnBtnFight(GUIButton _button)
	{
		GUIManager.Instance.m_fightingFlow = GUIManager.fightFlow.FightFlowAlone;
		GUIManager.GotoMenu(GUIConstants.MenuType.WeaponSelection);

		return true;
	}

	private bool OnBtnOpponent(GUIButton _button)
	{
		// The parameter stored in InitButton (0, 1 or 2) becomes SelectOpponent's current
		// opponent.
		int index = (int)_button.GetParam();
		SelectOpponent.Instance.setCurrentOpponent(index);

		return true;
	}

	private bool OnCheckOpponent(GUIButton _button)
	{
		int index = (int)_button.GetParam();
		// Returns false only for the button of the opponent that is already selected.
		return (SelectOpponent.Instance.m_currentOpponent != index);
	}

	private bool OnBtnRefreshOpponent(GUIButton _button)
	{
		// Passes this menu's type to ResetOpponents.
		SelectOpponent.Instance.ResetOpponents(menuType);
		return true;
	}

	private bool OnCheckBtnRefreshOpponent(GUIButton _button)
	{
		if(SelectOpponent.Instance.IsFightOfType(FightType.DEATH_FRIENDS) && _button.Visible)
		{
			_button.Visible = false;
		}
		else if(!_button.Visible)
		{
			_button.Visible= true;
		}

		return true;
	}

	private bool OnBtnBuyFeather(GUIButton _button)
	{
		return true;
	}

	private bool OnGoToPage(GUIButton _button)
	{
		// Expects the button parameter to hold a MenuType stored as an int.
		GUIConstants.MenuType index = (GUIConstants.MenuType)(int)_button.GetParam();
		GUIManager.GotoMenu(index);

		return true;
	}

	/// <summary>
	/// Should be call when the menu need to be updated
	/// </summary>
	override public void Refresh()
	{
		base.Refresh();

		// Only the player's chicken preview is refreshed; the opponent previews change through
		// UpdateOpponents.
		if(m_myChickenPreview != null)
		{
			m_myChickenPreview.RefreshPreview();
		}
	}
}
