/*
 * Common frame for a mini-game scene: a state machine of NONE, INTRO, RUNNING and END, whose
 * Update runs the subclass's per-state update unless paused. Subclasses move between states by
 * calling PlayIntroMiniGame, StartMiniGame and PlayEndMiniGame, and the base reacts with sound,
 * button locking and popups. Awake finds the root movie clip on this object or its children and
 * prepares an optional pause popup and end popup. The end popup holds two reward blocks; the game
 * type decides which icon layers show, and ShowPopupEnd fills in the texts.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class MiniGameBase : MonoBehaviour
{
	//--------------------------------------------------------------
	// CONSTANTS
	//--------------------------------------------------------------

	private const int REWARD_BLOCK_COUNT = 2;
	/// <summary>
	/// One tag per reward block, in the same order as m_rewardBlockTab.
	/// </summary>
	private static readonly string[] REWARD_BLOCK_TAGS = {"mc_recompense", "mc_recompense1"};

	public enum MiniGameState
	{
		NONE,

		INTRO,
		RUNNING,

		END,
	}

	/// <summary>
	/// Order matches REWARD_LAYER_NAMES; REWARD_TYPE_COUNT sizes each block's layer array.
	/// </summary>
	public enum RewardType
	{
		SPEED,
		INTELLIGENCE,
		FOOD,
		ENERGY,

		REWARD_TYPE_COUNT
	}

	public enum GameType
	{
		NONE,
		RUN_CHICKEN,
		EAT_THEM_ALL,
	}

	/// <summary>
	/// Loads the scene named by the matching game class; NONE loads nothing.
	/// </summary>
	public static void LaunchGame(GameType type)
	{
		switch(type)
		{
			case GameType.EAT_THEM_ALL:
				Application.LoadLevel(EatThemAll.GetLevelName());
				break;
			case GameType.RUN_CHICKEN:
				Application.LoadLevel(RunChickenRun.GetLevelName());
				break;
		}
	}

	/// <summary>
	/// Layer names inside each reward block, in RewardType order.
	/// </summary>
	private static readonly string[] REWARD_LAYER_NAMES = {"layer_vitesse", "layer_intelligence", "layer_faim", "layer_eclair"};

	//--------------------------------------------------------------
	// MEMBERS
	//--------------------------------------------------------------

	MiniGameState m_MiniGameState = MiniGameState.NONE;
	bool m_isPaused = false;

	BulkyPix.Unity.UMovieClip mc_popup_pause = null;
	BulkyPix.Unity.UMovieClip mc_popup_end = null;

	MiniGameButton	m_popupButtonPause = null;
	MiniGameButton	m_popupButtonQuit = null;


	/// <summary>
	/// Buttons locked together while paused and after the game ends; AddInGameButton fills the list
	/// without duplicates.
	/// </summary>
	List<MiniGameButton> m_InGameGUIButtonList = new List<MiniGameButton>();

	MiniGameBase.GameType m_type = MiniGameBase.GameType.NONE;

	int m_price = 0;

	protected BulkyPix.Unity.UMovieClip m_root = null;


	/// <summary>
	/// One clip per reward block and, for each block, its layers indexed by RewardType.
	/// </summary>
	BulkyPix.Unity.UMovieClip[] m_rewardBlockTab = new BulkyPix.Unity.UMovieClip[REWARD_BLOCK_COUNT];
	BulkyPix.Unity.UMovieClipLayer[][] m_rewardLayerTab = new BulkyPix.Unity.UMovieClipLayer[REWARD_BLOCK_COUNT][];

	public MiniGameState miniGameState
	{
		get{ return m_MiniGameState; }
	}

	public MiniGameBase(GameType _type, int _priceGame)
	{
		m_type = _type;
		m_price = _priceGame;
	}
	
	public virtual void Awake()
	{
		// The inner arrays must exist before InitPopupEnd writes into them, so this loop runs
		// first.
		for(int i = 0; i < REWARD_BLOCK_COUNT; ++i)
		{			
			m_rewardLayerTab[i] = new BulkyPix.Unity.UMovieClipLayer[((int)RewardType.REWARD_TYPE_COUNT)];
			for(int j = 0; j < (int) RewardType.REWARD_TYPE_COUNT; ++j)
			{
				m_rewardLayerTab[i][j] = null;
			}
		}

		m_root = GetComponentInChildren<BulkyPix.Unity.UMovieClip>();
		Utils.SetWrapAnimationRecursively(m_root.gameObject, WrapMode.Once);

		InitPopupPause(m_root);
		InitPopupEnd(m_root);
	}

	protected void InitPopupPause(BulkyPix.Unity.UMovieClip clipRoot)
	{
		mc_popup_pause = clipRoot.FindByTag("mc_popup_pause") as BulkyPix.Unity.UMovieClip;
		if( mc_popup_pause != null )
		{
			Utils.SetWrapAnimationRecursively(mc_popup_pause.gameObject, WrapMode.Once);
			mc_popup_pause.Visible = false;

			BulkyPix.Unity.UMovieClipBase[] clipContinue = mc_popup_pause.FindAllByTag("btn_reprendre_jeu");
			if( clipContinue != null )
			{
				// When the tag matches several clips, the last one becomes the button.
				m_popupButtonPause = clipContinue[clipContinue.Length - 1].gameObject.AddComponent<MiniGameButton>();
				m_popupButtonPause.SetPressedCallBack(OnPauseButton);
			}

			BulkyPix.Unity.UMovieClipBase[] clipQuit = mc_popup_pause.FindAllByTag("btn_retour_02");
			if( clipQuit != null )
			{
				m_popupButtonPause = clipQuit[clipQuit.Length - 1].gameObject.AddComponent<MiniGameButton>();
				m_popupButtonPause.SetPressedCallBack(OnQuitButton);
			}

			mc_popup_pause.transform.Translate(0.0f, 0.0f, -1.0f);
		}
	}

	protected void InitPopupEnd(BulkyPix.Unity.UMovieClip clipEnd)
	{
		mc_popup_end = clipEnd.FindByTag("mc_popup_end") as BulkyPix.Unity.UMovieClip;
		if (mc_popup_end != null)
		{
			mc_popup_end.Visible = false;
			// Precondition: both reward blocks, and all four layers in each, must be present in
			// the end popup.
			for(int i = 0; i < REWARD_BLOCK_COUNT; ++i)
			{
				m_rewardBlockTab[i] = mc_popup_end.FindByTag(REWARD_BLOCK_TAGS[i]) as BulkyPix.Unity.UMovieClip;

				for(int j = 0; j < (int) RewardType.REWARD_TYPE_COUNT; j++)
				{
					m_rewardLayerTab[i][j] = m_rewardBlockTab[i].GetLayer(REWARD_LAYER_NAMES[j]);
					m_rewardLayerTab[i][j].Visible = false;
				}
			}

			// Eat Them All shows food in the first block and intelligence in the second; every
			// other type shows energy, then speed.
			if(m_type == MiniGameBase.GameType.EAT_THEM_ALL)
			{
				m_rewardLayerTab[0][(int)RewardType.FOOD].Visible = true;
				m_rewardLayerTab[1][(int)RewardType.INTELLIGENCE].Visible = true;
			}
			else
			{
				m_rewardLayerTab[0][(int)RewardType.ENERGY].Visible = true;
				m_rewardLayerTab[1][(int)RewardType.SPEED].Visible = true;
			}

			// An existing MiniGameButton on the return button is reused, so repeated setup does
			// not stack components.
			MiniGameButton button = mc_popup_end.FindByTag("btn_retour").gameObject.GetComponent<MiniGameButton>();
			if(button == null)
				button = mc_popup_end.FindByTag("btn_retour").gameObject.AddComponent<MiniGameButton>();
			button.SetPressedCallBack(Quit);

			mc_popup_end.transform.Translate(0.0f, 0.0f, -1.0f);
		}
	}



	/// <summary>
	/// If the player can pay, it charges m_price and restarts at the intro. Otherwise it quits and
	/// opens a generic popup whose confirm answer opens the AppStore menu.
	/// </summary>
	private void ReplayMiniGame()
	{
		if(ChickenManager.Instance.CanPay(m_price))
		{
			ChickenManager.Instance.Pay(m_price);
			PlayIntroMiniGame();
		}
		else
		{
			Quit();

			PopupBase.PopupConfig config = new PopupBase.PopupConfig();

			config.SetText("Message", BulkyPix.Unity.UTextManager.GetText("txt__NotEnoughMoney"));
			config.SetText("Title", BulkyPix.Unity.UTextManager.GetText("txt__NotEnoughMoneyTitle"));
			config.SetBtnVisible("btn_valid", true);
			config.SetBtnVisible("btn_retour", true);
			// A false answer only closes the popup's flow; nothing else happens.
			config.OnAnswer = delegate(bool obj) 
			{
				if(obj)
				{		
					GUIManager.GotoMenu(GUIConstants.MenuType.AppStore);
				}
			};

			GUIManager.OpenPopup(GUIConstants.PopupType.Generic, true, config);
		}
	}

	/// <summary>
	/// Unlocks in-game buttons and hides the end popup, so a replay starts from a clean intro.
	/// </summary>
	public virtual void PlayIntroMiniGame()
	{
		LockInGameButtons(false);
		m_MiniGameState = MiniGameState.INTRO;

		if (mc_popup_end != null)
		{
			mc_popup_end.Visible = false;
		}
	}

	/// <summary>
	/// Locks in-game buttons as the END state begins, then plays the Victory effect whatever
	/// GetVictory returns.
	/// </summary>
	public virtual void PlayEndMiniGame()
	{
		SoundManager.Instance.StopSFX("123Go");
		LockInGameButtons(true);
		m_MiniGameState = MiniGameState.END;
		
		SoundManager.Instance.PlaySFX("Victory", false);
	}

	public virtual void StartMiniGame()
	{
		m_MiniGameState = MiniGameState.RUNNING;

		SoundManager.Instance.PlayMusic("MiniGame_Theme");
	}

	public abstract void UpdateIntroMiniGame();
	public abstract void UpdateEndMiniGame();
	public abstract void UpdateMiniGame();
	public abstract bool GetVictory();

	// Update is called once per frame
	protected void Update()
	{
		// While paused no per-state update runs. In NONE nothing updates until a subclass calls
		// PlayIntroMiniGame or StartMiniGame.
		if(m_isPaused)
			return;


		switch(m_MiniGameState)
		{
		case MiniGameState.NONE:
			break;
		case MiniGameState.INTRO:
			UpdateIntroMiniGame();
			break;
		case MiniGameState.RUNNING:
			UpdateMiniGame();
			break;
		case MiniGameState.END:
			UpdateEndMiniGame();
			break;
		}
	}

	/// <summary>
	/// m_isPaused is set first, so IsCurrentlyPause already holds the new value for the popup and
	/// the button lock below.
	/// </summary>
	public virtual void PauseMiniGame(bool toPause)
	{
		m_isPaused = toPause;

		if (mc_popup_pause != null)
		{
			mc_popup_pause.Visible = IsCurrentlyPause;

			if(mc_popup_pause.Visible)
			{
				mc_popup_pause.Play();
			}
		}

		SoundManager.Instance.Pause(toPause); 
		LockInGameButtons(IsCurrentlyPause);
	}

	/// <summary>
	/// Writes "+n" for reward i into every text of block i, or "+0" when fewer rewards are given.
	/// For example, {5} shows +5 and +0, and rewards past the second are ignored.
	/// </summary>
	protected void ShowPopupEnd(int[] _rewards)
	{
		if (mc_popup_end == null)
		{
			return;
		}

		int nbRewards = _rewards.Length;
		for(int i = 0; i < REWARD_BLOCK_COUNT; ++i)
		{	
			string startRewardString = "+0";

			if(nbRewards > i)
			{
				startRewardString = "+" + _rewards[i].ToString();
			}

			if(m_rewardBlockTab[i] != null)
			{
				BulkyPix.Unity.UMovieClip mc_reward_text = m_rewardBlockTab[i].FindByTag("mc_txt_recompense") as BulkyPix.Unity.UMovieClip;
			
				// Passing true includes inactive children, so hidden texts are updated too.
				BulkyPix.Unity.UMovieClipText[] texts = mc_reward_text.GetComponentsInChildren<BulkyPix.Unity.UMovieClipText>(true);
				foreach(BulkyPix.Unity.UMovieClipText rewardText in texts)
				{
					rewardText.SetText(startRewardString);
				}
			}
		}
		mc_popup_end.Visible = true;
	}

	public bool IsCurrentlyPause
	{
		get{ return m_isPaused; }
	}

	public void LockInGameButtons(bool lockButton)
	{
		foreach(MiniGameButton button in m_InGameGUIButtonList)
		{
			button.Lock(lockButton);
		}
	}


	public MiniGameState CurrentState
	{
		get{ return m_MiniGameState; }
	}

	protected virtual void OnGUI()
	{
	}

	public virtual void Quit()
	{
		GUIManager.GoBackMenu();
	}

	/// <summary>
	/// Null is ignored, and a button already registered is not added again.
	/// </summary>
	public void AddInGameButton(MiniGameButton button)
	{
		if(button == null)
			return;

		if(! m_InGameGUIButtonList.Contains(button))
		{
			m_InGameGUIButtonList.Add(button);
		}
	}
	
	/// <summary>
	/// Toggles pause; the pause popup's continue button calls it.
	/// </summary>
	public void OnPauseButton()
	{
		PauseMiniGame(!IsCurrentlyPause);
	}
	
	public void OnQuitButton()
	{
		Quit();
	}
}
