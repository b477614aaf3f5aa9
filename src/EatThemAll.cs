/*
 * Runs a timed tapping game. An intro animation plays, then for a fixed time worms pop up and
 * report taps back through AddGood and AddBad. These move a clamped score shown on a gauge, and
 * good and bad counters shown in text clips. Awake wires up the movie clip parts, adds
 * WormBehavior to each tagged worm and ChickenGauge to the gauge, and then starts the intro.
 * UpdateIntroMiniGame starts play when the intro has run its length. UpdateMiniGame ticks the
 * timer and raises a static worm cap. PlayEndMiniGame turns the score into two stat rewards. The
 * worms are steered only by messages broadcast to the worm layer and by that shared cap.
 */
using UnityEngine;
using BulkyPix.Unity;

public class EatThemAll : MiniGameBase
{
	private const float GAME_DURATION	= 25.0f;

	private const int   SCORE_MAX		= 100;
	private const float GOOD_SCORE		= 3.5f;
	private const float BAD_SCORE		= -3.5f;
	
	private const int	WORM_COUNT_MIN	= 2;
	private const int	WORM_COUNT_MAX	= 8;

	GameObject m_Worms = null;

	ChickenTimer m_Timer = new ChickenTimer();
	
	private float m_Score = 0.0f;
	/// <summary>
	/// Reading returns the stored value rounded. Writing clamps it to 0..SCORE_MAX and moves the
	/// gauge to score/SCORE_MAX; for example, 42 sets the gauge time to 0.42.
	/// </summary>
	private float score {
		get {
			return Mathf.Round(m_Score);
		}
		set {
			m_Score = Mathf.Clamp(value, 0, SCORE_MAX);

			if(m_eatGauge != null)
			{
				m_eatGauge.SetAnimationTime( m_Score/SCORE_MAX );
			}
		}
	}

	UMovieClipText[] m_GoodTextList;
	private int m_GoodCount = 0;
	/// <summary>
	/// Setting the count rewrites every gathered text clip, so resetting it to zero also clears the
	/// display.
	/// </summary>
	private int goodCount {
		get {
			return m_GoodCount;
		}
		set {
			m_GoodCount = value;
			if (m_GoodTextList != null)
			{
				foreach( UMovieClipText txt in m_GoodTextList )
				{
					txt.SetText( m_GoodCount.ToString() );
				}
			}
		}
	}

	UMovieClipText[] m_BadTextList;
	private int m_BadCount = 0;
	private int badCount {
		get {
			return m_BadCount;
		}
		set {
			m_BadCount = value;
			if (m_BadTextList != null)
			{
				foreach( UMovieClipText txt in m_BadTextList )
				{
					txt.SetText( m_BadCount.ToString() );
				}
			}
		}
	}

	private UMovieClip m_introClip;
	private float m_introDuration;
	private float m_introTimer;

	private ChickenGauge		m_eatGauge;

    private MiniGameButton	m_buttonPause =  null;

    /// <summary>
    /// Reward ranges used by PlayEndMiniGame. Both ends can be reached: a score of 0 gives the
    /// minimum and a full score gives the maximum.
    /// </summary>
    private int MIN_FOOD_WIN = 1;
    private int MIN_INTELLIGENCE_WIN = 1;

    private int MAX_FOOD_WIN = 100;
    private int MAX_INTELLIGENCE_WIN = 3;

	/// <summary>
	/// The base constructor receives the current chicken's intelligence training price, so
	/// ChickenManager must already have a current chicken when this object is created.
	/// </summary>
	public EatThemAll()
		: base(GameType.EAT_THEM_ALL, ChickenManager.Instance.CurrentChicken.m_priceTrainIntelligence)
	{
	}
  
	public static string GetLevelName()
	{
		return "MiniGame2";
	}

	public static GameType GetGameType()
	{
		return GameType.EAT_THEM_ALL;
	}

	public void Awake()
	{
		base.Awake(); 

		// Get all parts :
		m_Worms = GameObject.Find("layer_worms");

		UMovieClip clip = m_root;
		// The tag is set before the worms get their WormBehavior, because each worm's Awake finds
		// this game by the "Game" tag.
		gameObject.tag = "Game";
		if (clip)
		{
           	UMovieClipBase contentObj = clip.FindByTag("mc_minijeu_prefab");
            contentObj.transform.parent.localPosition = Vector3.zero;

			// Get all worms :
			UMovieClipBase[] worms = clip.FindAllByTag("mc_worms");

			if (worms != null)
			{
				foreach (UMovieClipBase clipBase in worms)
				{
					// Each worm runs its own state machine. The StopWorm broadcast that
					// PlayIntroMiniGame sends at the end of Awake holds the worms in NONE until
					// StartMiniGame sends StartWorm.
					clipBase.gameObject.AddComponent<WormBehavior>();
				}
			}

			// MC Chrono
			UMovieClipBase chronoObj = clip.FindByTag("mc_timer");
			m_Timer.SetClip(chronoObj);

			//MC_JAUGE :
            UMovieClipBase clipGauge = clip.FindByTag("mc_jauge");
            if(clipGauge != null)
            {
                m_eatGauge = clipGauge.gameObject.AddComponent<ChickenGauge>();
                m_eatGauge.SetAnimationTime(0);
            }

			//TXT WIN
            UMovieClipBase txtGoods = clip.FindByTag("mc_txt_win");
            if(txtGoods != null)
            {
                m_GoodTextList = txtGoods.GetComponentsInChildren<UMovieClipText>(true);
            }

			//TXT BAD
            UMovieClipBase txtBad = clip.FindByTag("mc_txt_wrong");
            if(txtBad != null)
            {
                m_BadTextList = txtBad.GetComponentsInChildren<UMovieClipText>(true);
            }

			//INTRO
			m_introClip = clip.FindByTag("mc_anim_123") as UMovieClip;

			UMovieClipBase button = clip.FindByTag("btn_pause");

			if (button != null)
			{
				m_buttonPause = button.gameObject.GetComponent<MiniGameButton>();
				
				// An existing button component is reused, and one is added only if none is found.
				if (m_buttonPause == null)
					m_buttonPause = button.gameObject.AddComponent<MiniGameButton>();

				m_buttonPause.SetPressedCallBack(OnPauseButton);
				
				AddInGameButton( m_buttonPause );
			}
		}

		// The intro is reset and started as the last step, after every part it uses has been
		// looked up.
		PlayIntroMiniGame();
	}

	// Worms ---
	private void BroadcastWormMessage(WormBehavior.Message message)
	{
		if (m_Worms != null)
		{
			// BroadcastMessage calls the method named by the enum value on every component of
			// m_Worms and its children, so each enum name must match a public method of
			// WormBehavior.
			m_Worms.BroadcastMessage(message.ToString());
		}
	}
	
	public void ResetGame()
	{
		// Récup Worms :
		BroadcastWormMessage(WormBehavior.Message.StopWorm);
		
		// Récup Timer :
		if (m_Timer != null)
		{
			// Setting Timer directly clamps and redraws the time but does not start the countdown;
			// counting begins in StartMiniGame.
			m_Timer.Timer = GAME_DURATION;
		}

		if (m_introClip != null)
		{
			m_introClip.Visible = false;
		}

		score = 0;
		goodCount = 0;
		badCount = 0;
	}

	public override void PlayIntroMiniGame()
	{
		ResetGame();

		base.PlayIntroMiniGame();

		// With no intro clip the duration stays zero, so the first intro update starts the game at
		// once.
		m_introDuration = 0.0f;
		m_introTimer = 0.0f;
		
		if (m_introClip != null)
		{
			m_introClip.Visible = true;
			
			Utils.SetWrapAnimationRecursively(m_introClip.gameObject, WrapMode.Loop);
			
			// Looping keeps the clip moving until UpdateIntroMiniGame hides it, once m_introTimer
			// reaches this longest animation time.
			m_introDuration = Utils.GetBiggestAnimationTime(m_introClip.gameObject, 0.0f);
			// Play Anim
			m_introClip.Play();
            SoundManager.Instance.PlaySFX("123Go", false);
		}
	}
	
	// Update is called once per frame
	public override void UpdateIntroMiniGame()
	{
		// Update Timer :
		m_introTimer += Time.deltaTime;

		if (m_introTimer >= m_introDuration)
		{
			if (m_introClip != null)
			{
				m_introClip.Visible = false;
			}

			//Start Real Game 
			StartMiniGame();
		}
	}

	public override void PlayEndMiniGame()
	{
		base.PlayEndMiniGame();
		BroadcastWormMessage(WormBehavior.Message.StopWorm);

        // The score is capped at 99 so the floor stays inside the range. A score of 100 is read as
        // 99, giving food 1 + floor(0.99*100) = 100 and intelligence 1 + floor(0.99*3) = 3. A
        // score of 50 gives 51 and 2.
        int foodWin = MIN_FOOD_WIN + Mathf.FloorToInt(Mathf.Min(score, SCORE_MAX - 1) / SCORE_MAX * (1 + MAX_FOOD_WIN - MIN_FOOD_WIN));
        int intelligenceWin = MIN_INTELLIGENCE_WIN + Mathf.FloorToInt(Mathf.Min(score, SCORE_MAX - 1) / SCORE_MAX * (1 + MAX_INTELLIGENCE_WIN - MIN_INTELLIGENCE_WIN));

		// The reward array lists food first, then intelligence.
		ShowPopupEnd(new int[] { foodWin, intelligenceWin });

		// Update Stat :
		Chicken chicken = ChickenManager.Instance.CurrentChicken;
		if (chicken != null)
		{
            // The food reward is applied to the moral stat.
            chicken.AffectStat(ChickenStat.moral, foodWin, false);
            chicken.AffectStat(ChickenStat.intelligence, intelligenceWin, false);
            ChickenManager.Instance.UpdateChickenProfile(false, false);
		}
        SoundManager.Instance.StopSFX("123Go");
	}

	public override void UpdateEndMiniGame()
	{
	}

	public override void StartMiniGame()
	{
		base.StartMiniGame();

		// Start is called without a duration, so the countdown keeps the GAME_DURATION set in
		// ResetGame.
		m_Timer.Start();
		
		// Start Game :
		WormBehavior.aliveWormCountMax = WORM_COUNT_MIN;
		BroadcastWormMessage(WormBehavior.Message.StartWorm);
	}

	// Update is called once per frame
	public override void UpdateMiniGame()
	{
		// Update Timer :
		m_Timer.Update();
		// Reaching zero ends the game, and PlayEndMiniGame stops all the worms.
		if (m_Timer.Timer <= 0)
		{
			// fin du jeu :
			PlayEndMiniGame();
		}
		else
		{
			// ratio rises from 0 at the start toward 1 at the end, and the cap is floor(2 +
			// ratio*8). With 12.5 s left, ratio 0.5 gives a cap of 6; just before the end it
			// reaches 9.
			float ratio = (GAME_DURATION-m_Timer.Timer)/GAME_DURATION;
			// Update Worms :
			WormBehavior.aliveWormCountMax = Mathf.FloorToInt(WORM_COUNT_MIN + ratio*WORM_COUNT_MAX);
		}
	}

	public override void Quit()
	{
		base.Quit();
	}

	public override bool GetVictory()
	{
		return false;
	}

	protected override void OnGUI()
	{
		base.OnGUI();
	}

	// Called by worms :
	public void AddGood()
	{
		// Adding to the unrounded m_Score keeps the half points: two good eats store 7.0.
		score = m_Score + GOOD_SCORE;
		goodCount += 1;
		SoundManager.Instance.PlaySFX("eat_good", false);
	}

	public void AddBad()
	{
		// The clamp in the setter holds the score at zero when a bad eat comes first.
		score = m_Score + BAD_SCORE;
		badCount += 1;
		SoundManager.Instance.PlaySFX("eat_bad", false);
	}

    public override void PauseMiniGame(bool toPause)
	{
		if (toPause)
        {
			BroadcastWormMessage(WormBehavior.Message.PauseWorm);
		}
		else
        {
			BroadcastWormMessage(WormBehavior.Message.ResumeWorm);
		}

		// With m_introDuration at zero, the next UpdateIntroMiniGame call meets its end test and
		// starts the game; the intro clip and its sound are cut here.
		m_introDuration = 0.0f;

		if (m_introClip != null)
		{
			m_introClip.Visible = false;
		}

        SoundManager.Instance.StopSFX("123Go");

 		base.PauseMiniGame(toPause);
	}
}
