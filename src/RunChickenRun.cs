using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;

/// <summary>
/// Implementation of the Run Chicken Run minigame
/// </summary>
public class RunChickenRun : MiniGameBase
{
	#region Constante

	/// <summary>
	/// The start position of the obstacles.
	/// </summary>
	private static readonly Vector3 START_POS_OBSTACLE = new Vector3 (2094.2f, -125f, 0f);
	/// <summary>
	/// The path of the terrain data.
	/// </summary>
	private const string TERRAIN_DATA_PATH = "Minigame1TerrainData";
	/// <summary>
	/// The terrain position.
	/// </summary>
	private static readonly Vector3 TERRAIN_POSITION = new Vector3 (-852.7606f, -178.7239f, -135.2113f);
	/// <summary>
	/// The local position for the root.
	/// </summary>
	private static readonly Vector3 LOCAL_POS_ROOT = new Vector3 (-525f, 389f, 0f);

	/// <summary>
	/// The position for the chicken when he won
	/// </summary>
	private const float POS_VICTORY_CHICKEN = 400f;

	/// <summary>
	/// Because the criket need decale about y->
	/// </summary>
	private const float DECAL_Y_CHICKEN = -100f;
	#endregion

	#region Fields

	/// <summary>
	/// The last position of apparition of the barriere.
	/// </summary>
	private double m_lastTimePop = 0f;

	/// <summary>
	/// The speed.
	/// </summary>
	private float m_speed;

	/// <summary>
	/// The chicken.
	/// </summary>
	private PlayerChicken m_Chicken;

	/// <summary>
	/// The displayed backgrounds.
	/// </summary>
	private List<UMovieClip> m_background;

	/// <summary>
	/// The background of the front.
	/// </summary>
	private List<UMovieClipBase> m_front;

	/// <summary>
	/// The base obstacle.
	/// </summary>
	private UMovieClip m_baseObstacle;

	/// <summary>
	/// The obstacle parent.
	/// </summary>
	private Transform m_obstacleParent;

	/// <summary>
	/// The origine of the backgrounds.
	/// </summary>
	private float m_origineBackground = 0f;
	/// <summary>
	/// The origine of the first front.
	/// </summary>
	private float m_origineFront = 0f;
	/// <summary>
	/// The origine of the second front.
	/// </summary>
	private float m_origine2Front= 0f;
	/// <summary>
	/// The width of the front.
	/// </summary>
	private float m_widthFront = 0f;
	/// <summary>
	/// The list of all obstacles.
	/// </summary>
	private List<Barriere> m_listObstacles;

	/// <summary>
	/// ChickenTimer object
	/// </summary>
	private ChickenTimer m_timer;

	/// <summary>
	/// The pause button.
	/// </summary>
	private MiniGameButton m_btnPause;

	/// <summary>
	/// Player is prepared to jump
	/// </summary>
	private bool m_prepareToJump;
	/// <summary>
	/// Reset the jump for popup or pause
	/// </summary>
	private bool m_resetJump = false;

	/// <summary>
	/// The movie clip of intro.
	/// </summary>
	private UMovieClip m_introClip;

	/// <summary>
	/// Time of the intro
	/// </summary>
	private float m_introDuration = 0f;

	/// <summary>
	/// Intro timer
	/// </summary>
	private float m_introTimer = 0f;

	/// <summary>
	/// Score, in case we need it.
	/// </summary>
	private int m_score;

	/// <summary>
	/// The energy won by playing
	/// </summary>
	private int m_energyWin;

	/// <summary>
	/// The speed won by playing
	/// </summary>
	private int m_speedWin;

	#endregion

	#region Properties

	/// <summary>
	/// The time of game.
	/// </summary>
	private float TimeGame = 25f;

	/// <summary>
	/// The increment in a second of speed.
	/// </summary>
	private float SpeedIncrement = 100f;

	/// <summary>
	/// The decrease in a second of the speed.
	/// </summary>
	private float DecreaseSpeed = 1600f;

	/// <summary>
	/// The minimal speed.
	/// </summary>
	private float MinSpeed = 400f;

	/// <summary>
	/// The maximal speed.
	/// </summary>
	private float MaxSpeed = 2500f;

	/// <summary>
	/// The min distance between obstacle.
	/// </summary>
	private float DistBarriere = 2500;

	/// <summary>
	/// The jump power.
	/// </summary>
	private float Jump = 85000;

	/// <summary>
	/// The gravity.
	/// </summary>
	private float Gravity = -5000f;

	/// <summary>
	/// The maximum win if win the game.
	/// </summary>
	private float MAX_WIN= 1000f;

	/// <summary>
	/// The minimum energy won
	/// </summary>
	private int MIN_ENERGY_WIN = 1;

	/// <summary>
	/// The minimum speed won.
	/// </summary>
	private int MIN_SPEED_WIN = 1;

	/// <summary>
	/// The max energy won
	/// </summary>
	private int MAX_ENERGY_WIN = 5;

	/// <summary>
	/// The max speed won.
	/// </summary>
	private int MAX_SPEED_WIN = 3;

	/// <summary>
	/// The width of the background image.
	/// </summary>
	private float WidthBack = 2419f;

	#endregion

	/// <summary>
	/// Constructor assign the type of the game and the price of the entry
	/// </summary>
	public RunChickenRun() : base(MiniGameBase.GameType.RUN_CHICKEN, ChickenManager.Instance.CurrentChicken.m_priceTrainPhysics)
	{
	}

	/// <summary>
	/// The name of the game.
	/// </summary>
	/// <returns>The name.</returns>
	public static string GetLevelName() {
		return "MiniGame1";
	}

	/// <summary>
	/// The type of game.
	/// </summary>
	/// <returns>The GameType</returns>
	public static MiniGameBase.GameType GetGameType(){
		return MiniGameBase.GameType.RUN_CHICKEN;
	}

	/// <summary>
	/// Awake this instance, and set every values
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		m_root.transform.localPosition = LOCAL_POS_ROOT;

		// Hide the intro clip
		m_introClip = m_root.FindByTag("mc_layer_go") as UMovieClip;
		m_introClip.Visible = false;

		// Hide the popup pause
		m_root.FindByTag("mc_popup_pause").Visible = false;

		TerrainData data = Resources.Load(TERRAIN_DATA_PATH) as TerrainData;
		GameObject terrain = Terrain.CreateTerrainGameObject(data);
		terrain.transform.parent = transform;
		terrain.transform.localPosition = TERRAIN_POSITION;

		CreateFront();
		CreateBackground();

		// Set the base parameter of the obstacle
		m_baseObstacle = m_root.FindByTag("mc_obstacles") as UMovieClip;
		m_obstacleParent = transform;
		m_baseObstacle.transform.parent = transform;
		m_baseObstacle.Visible = false;

		m_listObstacles = new List<Barriere>();

		UMovieClipBase chickenObj = m_root.FindByTag("mc_anim_poulet");
		chickenObj.Visible = false;

		UMovieClipElement elem = (UMovieClipElement) chickenObj.transform.parent.GetComponent<UMovieClipElement>();
		elem.Color = new Color(1f, 1f, 1f,1f);
		Vector3 createPosition = chickenObj.transform.position;
		// The offset position is computed, but the viewer is given the unshifted position.
		createPosition.y += DECAL_Y_CHICKEN;
		GameObject chickenViewObj = new GameObject("Chicken");
		ChickenViewer chicken = chickenViewObj.AddComponent<ChickenViewer>();
		chicken.SetParameters(ChickenManager.Instance.CurrentChicken, elem.transform, chickenObj.transform.position, 13, false, true,-10f);
		m_Chicken = chickenViewObj.AddComponent<PlayerChicken>();

		// Init the last position of creation at 0
		m_lastTimePop = 0f;

		// Set the timer
		m_timer = new ChickenTimer();
		m_timer.SetClip(m_root.FindByTag("mc_timer"));

		// Set the pause clip and the btn
		UMovieClipBase btn = m_root.FindByTag("btn_pause");
		m_btnPause = btn.gameObject.AddComponent<MiniGameButton>();
		m_btnPause.SetPressedCallBack(OnPause);
		AddInGameButton(m_btnPause);

		PlayIntroMiniGame();
	}

	#region ! Display
	/// <summary>
	/// Creates the front sequence and modulate them.
	/// </summary>
	private void CreateFront()
	{
		m_front = new List<UMovieClipBase>();
		var trans = m_root.FindAllByTag("mc_premier_plan");
		m_front.AddRange(trans);
		if(m_front.Count > 0)
		{
			m_origineFront = m_front[0].transform.position.x;
			m_origine2Front = m_front[1].transform.position.x;
			m_widthFront = GetWidthMesh(m_front[0].gameObject);
		}

		// This needs at least two front clips, because index 1 is read above. With fewer than
		// three, a copy of the first is placed one width after the second, so the front can loop.
		if(m_front.Count > 0 && m_front.Count < 3) {
			m_front.Add(Instantiate(m_front[0]) as UMovieClipBase);
			m_front[m_front.Count - 1].transform.parent = m_front[0].transform.parent;
			m_front[m_front.Count - 1].transform.localPosition= new Vector3(m_origine2Front + m_widthFront, m_front[0].transform.localPosition.y, m_front[0].transform.localPosition.z);
		}
	}

	/// <summary>
	/// Creates the rear background sequence and modulate them.
	/// </summary>
	private void CreateBackground()
	{
		m_background = new List<UMovieClip> ();
		UMovieClip background = m_root.FindByTag("mc_decor") as UMovieClip;
		background.name = "Origine";
		m_origineBackground = background.transform.localPosition.x;
		UMovieClip secondback = Instantiate(background) as UMovieClip;
		secondback.transform.parent = background.transform.parent;
		secondback.transform.localPosition = new Vector3 (m_origineBackground + WidthBack, background.transform.localPosition.y, background.transform.localPosition.z);
		secondback.name = "Clone1";

		UMovieClip thirdback = Instantiate(background) as UMovieClip;
		thirdback.transform.parent = background.transform.parent;
		thirdback.transform.localPosition = new Vector3 (m_origineBackground - WidthBack, background.transform.localPosition.y, background.transform.localPosition.z);
		thirdback.name = "Clone2";

		m_background.Add (background);
		m_background.Add (secondback);
		m_background.Add (thirdback);
	}

	/// <summary>
	/// Update the rear background sequence and modulate them.
	/// </summary>
	/// <param name="speed">Speed.</param>
	private void UpdateBackground(float speed)
	{
		bool needChange = false;
		foreach (var back in m_background) {
			back.transform.localPosition = new Vector3 (back.transform.localPosition.x - speed, back.transform.localPosition.y, back.transform.localPosition.z);
			// A strip counts as off screen once it has moved two widths left of the origin. At
			// that point all three strips snap back together into one row, so no gap shows between
			// them.
			if(back.transform.localPosition.x < m_origineBackground - (WidthBack * 2)) {
				needChange = true;
			}
		}
		if(needChange)
		{
			// The strips are re-laid from the origin plus one width, stepping left by one width
			// each. With WidthBack at 2419, the three strips go to origin + 2419, origin and
			// origin - 2419.
			float originePos = m_origineBackground + WidthBack;
			foreach (var back in m_background) {
				back.transform.localPosition = new Vector3 (originePos, back.transform.localPosition.y, back.transform.localPosition.z);
				originePos -= WidthBack;
			}
		}
	}

	/// <summary>
	/// Gets the width of the mesh.
	/// </summary>
	/// <returns>The width mesh.</returns>
	/// <param name="clipToMesure">Clip to mesure.</param>
	protected float GetWidthMesh(GameObject clipToMesure)
	{
		// Calculate the width
		MeshFilter[] meshFilters = clipToMesure.GetComponentsInChildren<MeshFilter>(true);
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for(int i = 0; i < meshFilters.Length; i++)
		{
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
		}

		Mesh clipMesh = new Mesh();
		clipMesh.CombineMeshes(combine);
		// Width is taken from the world-space bounds of all child meshes combined, including
		// inactive ones. The temporary mesh is destroyed so it does not leak.
		float width = (clipMesh.bounds.max.x - clipMesh.bounds.min.x);
		Destroy(clipMesh);
		return width;
	}
	#endregion

	#region ! Obstacle Management

	/// <summary>
	/// Destroys the set barriere.
	/// </summary>
	/// <param name="toDestroy">To destroy.</param>
	private void DestroyBarriere(Barriere toDestroy)
	{
		m_listObstacles.Remove(toDestroy);
		GameObject.Destroy(toDestroy.gameObject);
	}
	#endregion

	#region ! Intro

	/// <summary>
	/// Plaies the intro of the minigame, it will initialize every parameter for the intro.
	/// </summary>
	public override void PlayIntroMiniGame()
	{
		base.PlayIntroMiniGame();

		// The chicken, timer, obstacles and gravity are all reset here, so replaying the intro
		// restarts a clean run.
		m_Chicken.transform.localPosition = Vector3.zero;
		m_Chicken.Init(MinSpeed, MaxSpeed, DecreaseSpeed, SpeedIncrement, Jump);
		m_Chicken.SetState(ChickenClips.STATE.STAND);

		m_timer.Start(TimeGame);

		// Always destroy the obstacle, in case of a difine size.
		this.DestroyBarriere();
		m_introDuration = 0f;
		m_introTimer = 0f;
		m_prepareToJump = false;
		if(m_introClip != null)
		{
			m_introClip.Visible = true;
			Utils.SetWrapAnimationRecursively(m_introClip.gameObject, WrapMode.Once);
			// The intro lasts as long as its longest animation. With no intro clip the duration
			// stays 0, so the game starts on the first update.
			m_introDuration = Utils.GetBiggestAnimationTime(m_introClip.gameObject);
			m_introClip.Play();
			SoundManager.Instance.PlaySFX("123Go");
		}

		// This overwrites the global physics gravity for every rigidbody in the scene, not only
		// the chicken.
		Physics.gravity = new Vector3(0f, Gravity, 0f);
	}

	/// <summary>
	/// Updates the intro of the minigame, and wait to finish to continue
	/// </summary>
	public override void UpdateIntroMiniGame()
	{
		this.m_introTimer += Time.deltaTime;
		if(m_introTimer >= m_introDuration)
		{
			if(m_introClip != null)
			{
				m_introClip.Visible = false;
			}
			StartMiniGame();
		}

	}
	#endregion

	#region ! End

	/// <summary>
	/// Plaies the end minigame, it plays the end of the minigame asynchronously with the endUpdate
	/// </summary>
	public override void PlayEndMiniGame()
	{
		base.PlayEndMiniGame();
		DestroyBarriere();
		m_timer.Stop();
		m_Chicken.SetState(ChickenClips.STATE.RUN);

		// The score is the chicken's speed ratio times MAX_WIN, floored, so a ratio of 0.5 gives
		// 500.
		m_score = Mathf.FloorToInt( m_Chicken.GetSpeedRatio() * MAX_WIN);
		// Capping the ratio at 0.99 keeps the floored term below the width of the range: energy
		// stays within MIN_ENERGY_WIN..MAX_ENERGY_WIN. For example, a ratio of 1.0 gives 1 +
		// floor(0.99 * 5) = 5 and a ratio of 0.3 gives 1 + floor(1.5) = 2.
		m_energyWin = MIN_ENERGY_WIN + Mathf.FloorToInt(Mathf.Min(m_Chicken.GetSpeedRatio(), 0.99f) * (1 + MAX_ENERGY_WIN - MIN_ENERGY_WIN));
		// This uses the same capping as energy, so speed stays within 1..3. For example, a ratio
		// of 0.7 gives 1 + floor(0.7 * 3) = 3 and a ratio of 0.2 gives 1 + floor(0.6) = 1.
		m_speedWin = MIN_SPEED_WIN + Mathf.FloorToInt(Mathf.Min(m_Chicken.GetSpeedRatio(), 0.99f) * (1 + MAX_SPEED_WIN - MIN_SPEED_WIN));

		Chicken currentChicken = ChickenManager.Instance.CurrentChicken;
		// The stats are only applied when a current chicken exists, and they are applied once when
		// the end phase starts.
		if (currentChicken != null) {
			currentChicken.AffectStat(ChickenStat.fatigue, m_energyWin);
			currentChicken.AffectStat(ChickenStat.speed, m_speedWin);
			ChickenManager.Instance.UpdateChickenProfile(false, false);
		}
	}

	/// <summary>
	/// Updates the end minigame until the chicken reach the victory position
	/// While he doesn't just continue running
	/// </summary>
	public override void UpdateEndMiniGame()
	{
		// After the run ends, the chicken keeps moving at its current speed until it reaches x =
		// 400. Then the victory state and end popup are triggered once.
		if(m_Chicken.transform.localPosition.x < POS_VICTORY_CHICKEN)
		{
			float distanceToWalk = m_Chicken.GetSpeed() * Time.deltaTime;
			m_Chicken.transform.localPosition = new Vector3(m_Chicken.transform.localPosition.x + distanceToWalk, m_Chicken.transform.localPosition.y, m_Chicken.transform.localPosition.z);
		}
		else if(m_Chicken.GetCurrentState() != ChickenClips.STATE.VICTORY)
		{
			m_Chicken.SetState(ChickenClips.STATE.VICTORY);
			ShowPopupEnd(new int[]{m_energyWin, m_speedWin});
		}
		m_Chicken.UpdateChicken ();
	}
	#endregion

	#region ! Gameplay
	/// <summary>
	/// Start the minigame, after the intro
	/// </summary>
	public override void StartMiniGame()
	{
		base.StartMiniGame();

		m_Chicken.SetState(ChickenClips.STATE.RUN);
		m_lastTimePop = 0f;
		PopBarriere();
	}

	/// <summary>
	/// Pops the barriere.
	/// </summary>
	private void PopBarriere()
	{
		// The obstacle is cloned from a randomly chosen child of the hidden base obstacle.
		// Random.Range with an int upper bound excludes that bound.
		UMovieClip createdBarriere = Instantiate(m_baseObstacle.FindByTag(Barriere.BARRIERE_TYPE[Random.Range(0, Barriere.BARRIERE_TYPE.Length)])) as UMovieClip;
		Barriere barriere = createdBarriere.gameObject.AddComponent<Barriere>();
		barriere.transform.parent = m_obstacleParent;
		// Only x and y come from the spawn constant. z is matched to the chicken, so obstacles
		// share its depth.
		barriere.transform.position = new Vector3(START_POS_OBSTACLE.x, START_POS_OBSTACLE.y, m_Chicken.transform.position.z);
		createdBarriere.Visible = true;
		m_listObstacles.Add(barriere);
	}

	/// <summary>
	/// Destroys all barriere.
	/// </summary>
	private void DestroyBarriere()
	{
		foreach (var barriere in m_listObstacles) {
			GameObject.Destroy(barriere.gameObject);
		}
		m_listObstacles.Clear();
	}

	/// <summary>
	/// Update the minigames
	/// </summary>
	public override void UpdateMiniGame()
	{
		// A pause press sets m_resetJump. This drops a queued jump, and the same click is not read
		// as a jump tap below.
		if(m_resetJump)
		{
			m_prepareToJump = false;
		}
		if(IsCurrentlyPause)
		{
			return;
		}
		// Update speed of the chicken
		m_Chicken.UpdateSpeed();
		float chickenWalk = m_Chicken.GetSpeed() * Time.deltaTime;

		// Move all earlier instantiated obstacles.
		foreach (var obs in m_listObstacles) {
			obs.transform.localPosition = new Vector3(obs.transform.localPosition.x - chickenWalk, obs.transform.localPosition.y, obs.transform.localPosition.z);
		}

		// Update the back
		UpdateBackground(chickenWalk);

		// Update the front infinitly.
		foreach(var front in m_front) {
			// A front clip that is more than 1.5 widths left of its origin wraps to the end of the
			// row, one width per clip further right, before it moves this frame.
			if(front.transform.position.x < m_origineFront - (m_widthFront * 1.5)) {
				front.transform.position = new Vector3(front.transform.position.x + m_widthFront * m_front.Count, front.transform.position.y, front.transform.position.z);
			}
			front.transform.position = new Vector3(front.transform.position.x - chickenWalk, front.transform.position.y, front.transform.position.z);
		}

		// Instatiate if the oend is reached.
		m_lastTimePop += chickenWalk;
		if(m_lastTimePop > DistBarriere) {
			PopBarriere();
			m_lastTimePop -= DistBarriere;
		}

		// A tap is stored this frame and carried out on the next, after any pause press has had a
		// chance to cancel it.
		if(m_prepareToJump) {
			m_Chicken.Jump();
			m_prepareToJump = false;
		}
		if(!m_resetJump && Input.GetMouseButtonDown(0)) {
			m_prepareToJump = true;
		}
		m_resetJump = false;
		m_Chicken.UpdateChicken();

		// Update timer
		m_timer.Update ();
		// The run ends only when the timer reads exactly 0, so this relies on ChickenTimer
		// clamping to zero.
		if(m_timer.Timer == 0f) {
			PlayEndMiniGame ();
		}
	}
	#endregion

	#region ! Pause
	/// <summary>
	/// Pauses the minigame.
	/// </summary>
	/// <param name="toPause">If it's the value true.</param>
	public override void PauseMiniGame(bool toPause)
	{
		base.PauseMiniGame (toPause);
		m_Chicken.Pause(IsCurrentlyPause);
		// The intro animations are frozen or resumed only while in the intro state, because they
		// run outside the gameplay update.
		if(miniGameState == MiniGameBase.MiniGameState.INTRO)
		{
			Utils.EnableAnimationRecursively(m_introClip.gameObject, !IsCurrentlyPause);
		}
	}

	/// <summary>
	/// Raises the pause event.
	/// </summary>
	private void OnPause()
	{
		m_resetJump = true;
		PauseMiniGame(!IsCurrentlyPause);
	}
	#endregion

	/// <summary>
	/// Quit this minigame
	/// </summary>
	public override void Quit () {
		base.Quit ();
	}

	/// <summary>
	/// Determines if the player won this minigame.
	/// </summary>
	/// <returns><c>true</c> if this player won this minigame; otherwise, <c>false</c>.</returns>
	public override bool GetVictory () {
		return false;
	}
}
