using UnityEngine;
using System.Collections;
using BulkyPix.Unity;

public class ChickenGraphicsSWF : MonoBehaviour
{

	#region CONSTANTS
	
	private const float FIGHT_ZOOM_LEVEL = 1.0f;
	
	private const float CAMP_ZONE_X = 100.0f;
	private const float CAMP_ZONE_Y = 100.0f;
	
	private const float CHICKEN_SPEED = 2000f;
	private const float CHICKEN_SPEED_SLOW = 1000f;
	private const float CHICKEN_SLOW_DISTANCE = 0.0f;
	private const float CHICKEN_ATTACK_DISTANCE = 150.0f;
	
	private const float CHICKEN_SIZE_EGG = 80.0f;
	private const float CHICKEN_SIZE_YOUNG = 35.0f;
	private const float CHICKEN_SIZE_TEEN = 80.0f;
	private const float CHICKEN_SIZE_ROOSTER = 90.0f;
	
	private const float HIT_OSCILLATE_AMPLITUDE = 100;
	private const float BLOCK_AMPLITUDE = 150;
	private const float DODGE_AMPLITUDE = 50;
	private const float HIT_OSCILLATE_SPEED = 20;
	
	private const float HIT_CONTAINER_SPEED_Y = 500.0f;
	
	private const float HULK_SIZE_FACTOR = 1.3f;
	private const float HULK_ANIM_DURATION = 0.5f;
	
	private const float FX_FEATHER_ANGLE = 20.0f;
	private const float FX_BLOCK_SCALE = 0.5f;
	private const float FX_DAMAGE_DISPLAY_SCALE = 0.8f;
	private const float FX_DISARM_SCALE = 0.8f;
	
	#endregion
	
	#region MEMBERS
	
	public ChickenGraphicsSWF m_opponent;
	public ChickenViewer m_structure;
	
	public Vector3 m_togo;
	public Vector3 m_backPos;
	public Vector3 m_startPos;
	
	public Vector3 m_startScale;
	
	
	public Texture2D m_thumbnail;
	
	public state m_actualState;
	public state ActualState
	{
		get { return m_actualState;}
		set { m_actualState = value; }
	}

	#endregion
	
    public bool triggerhit = false;

    public string m_equippedWeapon = string.Empty;

	public Transform m_damage;

    public bool opponent;

    private System.Collections.Hashtable m_hitSoundsAvailables;

    [HideInInspector]
    public state m_previousState = state.NULL;
    public bool m_ended = false;
    public float seconds = 0;
    public float m_fps = 1.0f/30.0f;

    private int m_cptBlur = 0;

    private Vector3 m_blurOldPos1 = Vector3.zero;
    private Vector3 m_blurOldPos2 = Vector3.zero;

    private Vector3 m_blurPos1;
    private Vector3 m_blurPos2;

    public GameObject trailArc;

    public int actualWeapon = -1;
    public int actualAbility = -1;
    public int numAttack = -1;
    private int cpt = 0;
    float oscillate = 0;
    private float dist;
    public float m_swfWidth;

    public float countFPS;
    public float startTime;
    public float tempTime;
    public bool m_dashTrigger;

    public TrailArc trailWeapon;
	
	public bool m_weapondropped = false;

    public bool lastWeaponDrop = false;
    public bool needOpponentToPlayHit = false;

    private string[] availableSounds ={
        "Hit_baseball",
        "Hit_baton",
        "Hit_bouteille",
        "Hit_boxe",
        "Hit_carotte",
        "Hit_clavier",
        "Hit_epee",
        "Hit_fer",
        "Hit_fourche",
        "Hit_golf",
        "Hit_guitar",
        "Hit_hache",
        "Hit_marteau",
        "Hit_pelle",
        "Hit_sabre",
        "Hit_sai",
        "Hit_tennis",
        "Hit_bequille"
    };
	public float m_hulkAnimScaleStart = 1.0f;
	public float m_hulkAnimScaleEnd = 1.0f;
	public ChickenClips.STATE debugAnimState = ChickenClips.STATE.NB_STATE;
	public bool m_init = false;

    private static ChickenGraphicsSWF m_instance = null;
    public static ChickenGraphicsSWF PlayerGraphsInst
    {
        get
        {
            return m_instance;
        }
        set
        {
            m_instance = value;
        }
    }
    public static ChickenGraphicsSWF OpponentGraphsInst
    {
        get
        {
            if (m_instance != null)
            {
                return m_instance.m_opponent;
            }
            return null;
        }
        set
        {
            m_instance.m_opponent = value;
        }
    }
    private Chicken GetChicken()
    {
        return opponent ? ChickenManager.Instance.Opponent : ChickenManager.Instance.m_ChickenPlayer;
    }

    private void Awake()
    {
        m_startScale = transform.localScale;
        m_startPos = transform.position;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}

	public float m_animCountdown = 0.0f;
	public float m_hulkAnimCountDown = 0.0f;

    public FxViewer m_block_fx;
    public FxViewer m_feather_fx;
    public FxViewer m_damage_display_fx;
    public FxViewer m_disarm_fx;
    private Vector3 FX_DAMAGE_DISPLAY_VEC = new Vector3(0.0f, 220.0f, 0.0f);
    private Vector3 FX_DISARM_VEC = new Vector3(50.0f, 70.0f, 0.0f);

    public void Init()
    {
        if (m_init)
        {
            return;
        }

        m_init = true;
        triggerhit = false;
        startTime = Time.time;
        tempTime = startTime;
        countFPS = 0;
        if (!opponent)
        {
            m_instance = this;
        }

        m_structure = gameObject.AddComponent<ChickenViewer>();
        m_structure.SetChicken(GetChicken(), false, true);

        GameObject myGO = new GameObject("FX");
        myGO.transform.parent = transform;
        m_block_fx = myGO.AddComponent<FxViewer>();
        m_block_fx.Init("Models/1024x768/fx/CLIP_mc_fx_impact_ps_cucul_prefab", gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f), gameObject.layer, -20);
        m_block_fx.Scale(FX_BLOCK_SCALE, FX_BLOCK_SCALE);

        myGO = new GameObject("FX");
        myGO.transform.parent = transform;
        m_feather_fx = myGO.AddComponent<FxViewer>();
        m_feather_fx.Init("Models/1024x768/fx/CLIP_mc_explosion_plumes", gameObject.transform, new Vector3(0.0f, 0.0f, 0.0f), gameObject.layer, -20);
        m_feather_fx.Rotate(FX_FEATHER_ANGLE * (opponent ? (-1) : (1)));

        myGO = new GameObject("FX");
        myGO.transform.parent = transform;
        m_damage_display_fx = myGO.AddComponent<FxViewer>();
        m_damage_display_fx.Init("Models/1024x768/fx/CLIP_mc_fx_bonus", gameObject.transform, FX_DAMAGE_DISPLAY_VEC, gameObject.layer, -20);
        m_damage_display_fx.Scale(FX_DAMAGE_DISPLAY_SCALE, FX_DAMAGE_DISPLAY_SCALE);

        myGO = new GameObject("FX");
        myGO.transform.parent = transform;
        m_disarm_fx = myGO.AddComponent<FxViewer>();
        Vector3 localPos = new Vector3(FX_DISARM_VEC.x * (opponent ? (-1) : (1)), FX_DISARM_VEC.y, FX_DISARM_VEC.z);
        m_disarm_fx.Init("Models/1024x768/fx/CLIP_mc_fx_etourdissement_forme_anim", gameObject.transform, localPos, gameObject.layer, -20);
        m_disarm_fx.Scale(FX_DISARM_SCALE, FX_DISARM_SCALE);

        dist = Vector3.Distance(transform.position, m_opponent.transform.position);
        m_swfWidth = GetChickenSize();

        m_hitSoundsAvailables = new System.Collections.Hashtable();
        foreach (string weaponSusbstring in availableSounds)
        {
            m_hitSoundsAvailables.Add(weaponSusbstring, true);
        }
    }
	
	public void Release()
	{
		if(m_structure != null)
		{
			m_structure.Release();
			m_structure = null;
		}

        if (m_block_fx != null)
        {
            Destroy(m_block_fx.gameObject);
            m_block_fx = null;
        }

        if (m_feather_fx != null)
        {
            Destroy(m_feather_fx.gameObject);
            m_feather_fx = null;
        }

        if (m_damage_display_fx != null)
        {
            Destroy(m_damage_display_fx.gameObject);
            m_damage_display_fx = null;
        }

        if (m_disarm_fx != null)
        {
            Destroy(m_disarm_fx.gameObject);
            m_disarm_fx = null;
        }
		
		m_init = false;
	}
	
	private void SetWeaponGraphics()
	{
		string weaponName = ChickenManager.Instance.GetActualWeapon(opponent, true);
		if (weaponName != m_equippedWeapon)
		{
			m_equippedWeapon = weaponName;
			
			int accessoryId = ChickenAccessoryManager.GetAccessoryIdByName(typeAccessory.WEAPON, weaponName);
			int frame = ChickenAccessoryManager.GetFrameForAccessorieById(accessoryId);
			
			m_structure.SetTempAccessorie(typeAccessory.WEAPON, frame);
		}
	}
	
	private void SetAbilityGraphics()
	{
	}

    private void playAbilityEffectOnScene()
    {
    }

	
	private void CheckEndAnimation()
	{
		if (m_structure == null || m_structure.GetMovieClip() == null)
		{
			return;
		}
		
		if (!isPlaying())
		{
			if (m_structure.GetMovieClip().CurrentStateName == m_structure.GetAnimationName(ChickenClips.STATE.DEATH))
			{
				stopAnim();
			}
			else if (m_structure.GetMovieClip().CurrentStateName == m_structure.GetAnimationName(ChickenClips.STATE.HIT_OBSTACLE))
			{
				if (SelectOpponent.Instance.m_currentFightType == FightType.DEATH || SelectOpponent.Instance.m_currentFightType == FightType.DEATH_FRIENDS)
				{
					playAnim(ChickenClips.STATE.DEATH);
				}
				else
				{
                    playAnim(ChickenClips.STATE.DEFEAT);
				}
			}
			else if (m_structure.GetMovieClip().CurrentStateName == m_structure.GetAnimationName(ChickenClips.STATE.DEFEAT))
			{
				playAnim(ChickenClips.STATE.DEFEAT);
			}
			else if (m_structure.GetMovieClip().CurrentStateName == m_structure.GetAnimationName(ChickenClips.STATE.VICTORY))
			{
                playAnim(ChickenClips.STATE.VICTORY);
				ChickenFight.DisplayEndFight();
			}
			else if (m_structure.GetMovieClip().CurrentStateName == m_structure.GetAnimationName(ChickenClips.STATE.STAND))
			{
				playAnim(ChickenClips.STATE.STAND);
			}
		}
	}
	
	private void SetGabarit(Chicken a_chicken)
	{
		int category = 0;
		if(a_chicken!=null)
		{
			if(a_chicken.m_stats[ChickenStat.category]==(int)Category.TEEN)
			{
				category = Mathf.Min(2, (int)((float)a_chicken.m_stats[ChickenStat.weight]/1000.0f)) - 1;
			}
			else if(a_chicken.m_stats[ChickenStat.category]==(int)Category.ROOSTER)
			{
				category = Mathf.Min(4, (int)((float)a_chicken.m_stats[ChickenStat.weight] / 600.0f)) - 2;
			}
		}
		
		transform.localScale *= 1.0f;
	}

	void SetAnimationWithState()
	{
		debugAnimState = (ChickenClips.STATE)m_structure.GetMovieClip().CurrentState;
		if(m_ended)
		{
			ActualState = ChickenFight.m_HP <= 0 ? state.DEATH : state.WIN;
			m_opponent.ActualState = ActualState == state.WIN ? state.DEATH : state.WIN;
			m_ended = false;
		}
		else if(m_animCountdown > 0.0f)
		{
			m_animCountdown = Mathf.Max(m_animCountdown - Time.deltaTime , 0.0f);
			if(m_animCountdown <= 0.0f)
			{
				ChickenClips.STATE clipState = (ChickenClips.STATE)m_structure.GetMovieClip().CurrentState;
				
				switch(clipState)
				{
					case ChickenClips.STATE.ATTACK_HAND:
					case ChickenClips.STATE.ATTACK_WEAPON_01:
					case ChickenClips.STATE.ATTACK_WEAPON_02:
					case ChickenClips.STATE.ATTACK_WEAPON_03:
					{
						if(ActualState == state.PLUIE_DE_LAMES && !m_weapondropped)
						{
							m_weapondropped = true;
							Vector3 weaponPosition = m_structure.GetCurrentWeaponPosition();

                            GetChicken().RemoveFromUnusedList(GetChicken().m_unusedWeapons[0].m_id);
                            m_structure.SetTempAccessorie(typeAccessory.WEAPON, -1);
						}
						
						needOpponentToPlayHit = true;
						break;
					}
				}
			}
		}
		else if(m_previousState == ActualState && !isPlaying() && !m_ended && ActualState != state.WIN && ActualState != state.DEATH)
		{
			ChickenClips.STATE clipState = (ChickenClips.STATE)m_structure.GetMovieClip().CurrentState;
			switch(clipState)
			{
				case ChickenClips.STATE.STAND_FIGHT:
					playAnim(ChickenClips.STATE.STAND_FIGHT);
					break;
                case ChickenClips.STATE.ATTACK_HAND:
                case ChickenClips.STATE.ATTACK_WEAPON_01:
                case ChickenClips.STATE.ATTACK_WEAPON_02:
                case ChickenClips.STATE.ATTACK_WEAPON_03:
					playAnim(ChickenClips.STATE.STAND);
                    m_opponent.triggerhit = false;
                    numAttack = -1;
                    if (ActualState == state.ATTACK)
                    {
						ActualState = state.RUN;
                    }
                    else if (ActualState != state.RETURN_WIN)
                    {
						ActualState = state.IDLE;
                    }

                    break;
				case ChickenClips.STATE.DRAW_WEAPON:
					playAnim(ChickenClips.STATE.STAND);
					ActualState = state.CHARGE;
					break;
                case ChickenClips.STATE.RUN:
                    playAnim(ChickenClips.STATE.RUN);
                    break;
				case ChickenClips.STATE.HIT_OBSTACLE:
					playAnim(ChickenClips.STATE.HIT_OBSTACLE);
					break;
                case ChickenClips.STATE.JUMP:
                        if (ActualState == state.POTION_RESURECT)
                        {
                            ActualState = state.IDLE;
                            playAnim(ChickenClips.STATE.STAND_FIGHT);
                            ChickenFight.Instance.ChickenReady();
                        }
                    break;
				case ChickenClips.STATE.BLOCK:
					playAnim(ChickenClips.STATE.BLOCK);
					break;
				case ChickenClips.STATE.DEATH:
					stopAnim();
					break;
				case ChickenClips.STATE.DEFEAT:
					playAnim(ChickenClips.STATE.DEFEAT);
					break;
				case ChickenClips.STATE.VICTORY:
                    playAnim(ChickenClips.STATE.VICTORY);
					break;
				case ChickenClips.STATE.DRINK_POTION:
					if(!opponent && MEProfile.IsPotionFireEnable)
					{
						m_structure.SetFireFXVisible(true);
					}
					
                    if (!opponent && MEProfile.IsPotionHulkEnable)
					{
						ActualState = state.POTION_HULK;
					}
					else
					{
						ActualState = state.READY_TO_START;
					}
					break;
			}
		}

        if (m_previousState != ActualState && m_previousState != state.DEATH && m_previousState != state.WIN) 
        {
            m_previousState = state.IDLE;
            switch (ActualState)
            {
                case state.ATTACK:
                    m_previousState = state.ATTACK;
                    numAttack = Mathf.Min(3, (int)GetChicken().actualWeapon.m_subType);

                    if ((ChickenFight.Instance.currentDefense == Defense.CounterAttack) || (ChickenFight.Instance.currentDefense == Defense.Counter))
                    {
                        ActualState = state.IDLE;
                        m_previousState = state.IDLE;
                        playAnim(ChickenClips.STATE.STAND);
                        m_opponent.StopCoroutine("Hit");
                        m_opponent.ActualState = state.COUNTER_ATTACK;
                        numAttack = -1;
                    }
                    else
                    {
                        if (m_opponent.transform.position.z < transform.position.z)
                        {
                            float myZ = transform.position.z;
                            transform.position = new Vector3(transform.position.x, transform.position.y, m_opponent.transform.position.z);
                            m_opponent.transform.position = new Vector3(m_opponent.transform.position.x, m_opponent.transform.position.y, myZ);
                        }

                        if (numAttack <= 1)
                        {
                            numAttack = Random.Range(0, 2);
                        }

                        if (GetChicken().actualWeapon.m_name.Length > 0)
                        {
                            string weaponSound = "Hit_" + GetChicken().actualWeapon.m_name.ToLower();
                            if (m_hitSoundsAvailables[weaponSound] != null)
                            {
                                SoundManager.Instance.PlaySFX(weaponSound, false);
                            }
                        }
                        playAnim((ChickenClips.STATE)(6 + numAttack));
                    }
                    break;
                case state.HIT:
                    m_previousState = state.HIT;
                    switch (ChickenFight.Instance.currentDefense)
                    {
                        case Defense.Block:
                            playAnim(ChickenClips.STATE.BLOCK);
							m_block_fx.Play();

                            SoundManager.Instance.PlaySFX("block", false);
                            break;
                        case Defense.Dodge:
                            playAnim(ChickenClips.STATE.JUMP);
                            SoundManager.Instance.PlaySFX("esquive", false);
							Utils.SetClipText(m_damage_display_fx.GetMovieClip(), "mc_txt_fx_bonus", UTextManager.GetText("txt__Miss"));
							m_damage_display_fx.Play();
                            break;
                        default:
                            playAnim(ChickenClips.STATE.HIT_OBSTACLE);
                            m_feather_fx.Play();
                            break;
                    }
                    break;
                case state.COUNTER_ATTACK:
                    numAttack = Mathf.Min(3, (int)GetChicken().actualWeapon.m_subType);
                    if (numAttack <= 1)
                    {
                        numAttack = Random.Range(0, 2);
                    }
                    playAnim((ChickenClips.STATE)(6 + numAttack));
                    if (m_opponent.transform.position.z < transform.position.z)
                    {
                        float myZ = transform.position.z;
                        transform.position = new Vector3(transform.position.x, transform.position.y, m_opponent.transform.position.z);
                        m_opponent.transform.position = new Vector3(m_opponent.transform.position.x, m_opponent.transform.position.y, myZ);
                    }
                    m_previousState = ActualState;
                    break;

                case state.RUN:
                    m_previousState = ActualState;
                    playAnim(ChickenClips.STATE.RUN);
                    break;

                case state.WEAPON_OUT:
                    m_previousState = ActualState;
                    if ((int)GetChicken().actualWeapon.m_subType != 0)
                    {
                        playAnim(ChickenClips.STATE.DRAW_WEAPON);
                    }
                    else
                    {
                        ActualState = state.CHARGE;
                        m_previousState = ActualState;
                        playAnim(ChickenClips.STATE.RUN);
                    }
                    break;

                case state.WEAPON_DROP:
                    m_previousState = ActualState;
                    playAnim(ChickenClips.STATE.DRAW_WEAPON);

                    break;

                case state.PLUIE_DE_LAMES:
                    m_previousState = ActualState;
                    if (GetChicken().m_unusedWeapons != null && GetChicken().m_unusedWeapons.Count > 0)
                        playAnim(ChickenClips.STATE.ATTACK_WEAPON_03);
                    else
                    {
                        ActualState = state.IDLE;
                        m_previousState = ActualState;
                        playAnim(ChickenClips.STATE.STAND_FIGHT);
                    }
                    break;

                case state.CHARGE:
                    m_previousState = ActualState;
                    playAnim(ChickenClips.STATE.RUN);
                    break;

                case state.IDLE:
                    ChickenClips.STATE currentanim = (ChickenClips.STATE)m_structure.GetMovieClip().CurrentState;
                    if (currentanim != ChickenClips.STATE.STAND_FIGHT && currentanim != ChickenClips.STATE.DEFEAT)
                    {
                        playAnim(ChickenClips.STATE.STAND_FIGHT);
                    }

                    break;

                case state.DEATH:
                    m_previousState = state.DEATH;
                    playAnim(ChickenClips.STATE.HIT_OBSTACLE);
                    break;

                
                case state.RETURN_WIN:
                    m_previousState = state.RETURN_WIN;
                    playAnim(ChickenClips.STATE.RUN);

                    m_previousState = state.RETURN_WIN;
                    Return(state.RETURN_WIN);
                    
                    break;
                case state.WIN:
                    m_previousState = state.WIN;
                    playAnim(ChickenClips.STATE.VICTORY);

                    if (ChickenFight.m_HP > 0)
                    {
                        SoundManager.Instance.StopMusic("Fight_Theme");
                        SoundManager.Instance.PlaySFX("Victory", false);
                    }
                    else
                    {
                        SoundManager.Instance.StopMusic("Fight_Theme");
                        SoundManager.Instance.PlaySFX("defaite", false);
                    }
                    break;
                case state.DRINK_POTION:
                    m_previousState = state.DRINK_POTION;
                    playAnim(ChickenClips.STATE.DRINK_POTION);

                    SoundManager.Instance.PlaySFX("potion", false);
                    break;
				case state.POTION_HULK:
					m_previousState = state.POTION_HULK;
					playAnim(ChickenClips.STATE.STAND_FIGHT);
					
					m_hulkAnimScaleStart = transform.localScale.x;
					m_hulkAnimScaleEnd = m_hulkAnimScaleStart * HULK_SIZE_FACTOR;
					m_hulkAnimCountDown = HULK_ANIM_DURATION;
					break;

                case state.READY_TO_START:
                    m_previousState = state.READY_TO_START;
                    playAnim(ChickenClips.STATE.STAND_FIGHT);
                    break;

				case state.POTION_RESURECT:
					m_previousState = state.POTION_RESURECT;
					playAnim(ChickenClips.STATE.JUMP);
					break;
				default:
					break;
			}


		}
		else
		{
            CheckEndAnimation();
 		}
	}
	
	public void ResetDisplay( bool a_free = true , bool a_forced = false )
	{
		// Released with the fight page (a popup opened after it closed, as on leaving a tournament): nothing shown to reset.
		if (m_structure == null) return;
		m_structure.SetChicken(GetChicken(),false,true);
		if( !opponent )
		{
            m_opponent.ResetDisplay( a_free , true );
			
			transform.position = m_startPos;
            transform.localScale = m_startScale * (GetChicken().CATEGORY == Category.YOUNG ? 0.8f : 1.0f);

			SetGabarit(GetChicken());
			
			m_structure.SetFlipped(false);
			
			ActualState = state.IDLE;

            m_previousState = state.NULL;
            m_ended = false;
            SetWeaponGraphics();
            SetAbilityGraphics();

            SetAnimationWithState();

			playAnim(ChickenClips.STATE.STAND_FIGHT);
			
            lastWeaponDrop = false;
			
			if( a_free )
			{
                ChickenFight.m_instance.FreeFight();
			}
			else
			{
				dist = Vector3.Distance(transform.position, m_opponent.transform.position);
			}
			
			m_togo = m_backPos = m_startPos;
		}
		else if( a_forced )
		{
			transform.position = m_startPos;
			transform.localScale = m_startScale * (GetChicken() != null && GetChicken().CATEGORY == Category.YOUNG ? (0.8f) : (1));
			SetGabarit(GetChicken());
			
			m_structure.SetFlipped(true);
			
			ActualState = state.IDLE;
			m_previousState = state.NULL;

			m_ended = false;
			
			SetWeaponGraphics();
			SetAbilityGraphics();
			
			SetAnimationWithState();

			playAnim(ChickenClips.STATE.STAND_FIGHT);
			
			lastWeaponDrop = false;
			
			m_togo = m_backPos = m_startPos;
		}

        m_block_fx.Stop();
        m_feather_fx.Stop();
        m_damage_display_fx.Stop();
        m_disarm_fx.Stop();
		
		m_feather_fx.SetColor(0, GetChicken().SkinColor);

        m_structure.GetMovieClip().SetWrapMode(WrapMode.Once, true);
	}

    public void CheckState()
    {
        if (ChickenFight.m_state != FightingStates.END && ChickenFight.m_state != FightingStates.NULL)
        {
            if ((ChickenFight.m_state == FightingStates.RESURRECT1 && !opponent) || (ChickenFight.m_state == FightingStates.RESURRECT2 && opponent))
            {
                if (ActualState != state.POTION_RESURECT)
                {
                    ActualState = state.POTION_RESURECT;
                }
            }
            else if ((ChickenFight.m_state == FightingStates.START_RESURRECT1 || ChickenFight.m_state == FightingStates.START_RESURRECT2)
#if UNITY_ANDROID
				&& BulkyPix.Unity.AnimPSSystemPooled.instance.isInit  
#endif
				)
            {
                if ((ChickenFight.m_state == FightingStates.START_RESURRECT1 && !opponent) || (ChickenFight.m_state == FightingStates.START_RESURRECT2 && opponent))
                {
                    playAnim(ChickenClips.STATE.DEFEAT);
                    m_actualState = state.IDLE;
                    ChickenFight.m_state = FightingStates.RETURN;
                }
                else
                {

                }
            }
            else if (opponent)
            {
                if (ActualState != state.HIT && ActualState != state.ATTACK && m_opponent.ActualState != state.COUNTER_ATTACK && ActualState != state.COUNTER_ATTACK)
                {
					if(ChickenFight.m_state == FightingStates.Chicken_2_Attack && ActualState!= state.CHARGE && ActualState!= state.WEAPON_OUT && ActualState != state.WEAPON_DROP)
                    {
                        Attack();
                    }
                    else if (ChickenFight.m_state == FightingStates.RETURN)
                    {
                        if (ActualState == state.RUN)
                        {
                            Return(state.RUN);
                        }
                    }
                    else if (ChickenFight.m_state == FightingStates.WAITING)
                    {
                        ActualState = state.IDLE;
                    }
                }
            }
            else
            {
                if (ActualState != state.HIT && ActualState != state.ATTACK && m_opponent.ActualState != state.COUNTER_ATTACK && ActualState != state.COUNTER_ATTACK)
                {
					if(ChickenFight.m_state == FightingStates.Chicken_1_Attack && ActualState!= state.CHARGE)
                    {
                        Attack();
                    }
                    else if (ChickenFight.m_state == FightingStates.RETURN)
                    {
                        if (ActualState == state.RUN)
                        {
                            Return(state.RUN);
                        }
                    }
                    else if (ChickenFight.m_state == FightingStates.WAITING)
                    {
                        ActualState = state.IDLE;
                    }
                }
            }
        }
        else if (ChickenFight.m_state != FightingStates.NULL && !m_ended)
        {
            if (!opponent)
            {
                m_ended = true;
                ChickenFight.m_state = FightingStates.END_WIN;
            }
        }
        else if ( ChickenFight.m_state == FightingStates.NULL )
        {
            if ( ActualState == state.IDLE )
            {
                bool isPotionEnable = false;
                if ( !opponent ) {
                    for ( int potionType = 0 ; potionType < (int)typePotion.TYPEPOTION_COUNT && !isPotionEnable ; ++potionType ) {
                        isPotionEnable = MEProfile.IsPotionTypeEnable( (typePotion)potionType );
                    }
                }

                if ( isPotionEnable ) 
                {
                    ActualState = state.DRINK_POTION;
                }
                else 
                {
                    ActualState = state.READY_TO_START;
                }
            }

            if ( !opponent && ActualState==state.READY_TO_START && m_opponent.ActualState == state.READY_TO_START )
            {
                ActualState = state.IDLE;
                m_opponent.ActualState = state.IDLE;
                ChickenFight.Instance.ChickenReady();
            }
        }
	}

	private void SetPosition(Vector3 a_position, Vector3 a_scale)
	{
        transform.localScale = m_startScale;

		a_scale = new Vector3(Mathf.Max(a_scale.x,a_scale.y),Mathf.Max(a_scale.x,a_scale.y),1.0f);
		
		transform.localScale = new Vector3(a_scale.x,a_scale.y,1.0f);
		
		Vector3 pp = Camera.main.ScreenToWorldPoint(a_position);
		transform.position = MEMaths.ProjectPointOnPlane( transform.forward, transform.position + transform.right , pp );
	}

    void Update()
    {
        if (GetChicken() != null)
        {
            if (ChickenFight.m_state != FightingStates.FREE)
            {
                CheckState();
                SetAnimationWithState();
                SetWeaponGraphics();
                SetAbilityGraphics();


                if (ActualState == state.CHARGE || ActualState == state.RUN || ActualState == state.RETURN_WIN)
                {
                    if (m_togo != transform.position)
                    {
                        float d = Vector3.Distance(m_togo, transform.position);

                        float speed = d > dist * (CHICKEN_SLOW_DISTANCE) ? CHICKEN_SPEED : CHICKEN_SPEED_SLOW;
                        float distance = speed * Time.deltaTime;

                        if (d <= distance)
                        {
                            transform.position = m_togo;

                        }
                        else
                        {
                            Vector3 direction = (m_togo - transform.position).normalized;
                            transform.position = transform.position + direction * distance;
                        }

                    }

                    else if (ActualState == state.CHARGE)
                    {
                        ActualState = state.ATTACK;
                    }
                    else if (ActualState == state.RUN)
                    {
                        m_structure.SetFlipped(opponent);

                        if (m_opponent.ActualState == state.IDLE && ChickenFight.m_state == FightingStates.RETURN)
                        {
                            if (Return(state.RUN))
                            {
                                ActualState = state.IDLE;
                                ChickenFight.m_instance.ChickenReady();
                            }
                        }
                        else if (ChickenFight.m_state == FightingStates.END_WIN)
                        {
                            if ((ChickenFight.m_HP <= 0 && opponent) || (ChickenFight.m_opp_HP <= 0 && !opponent))
                            {
                                ActualState = state.WIN;
                                playAnim(ChickenClips.STATE.VICTORY);
                            }
                        }
                    }
                    else if (m_previousState == state.RETURN_WIN)
                    {
                        m_structure.SetFlipped(opponent);
                        ActualState = state.WIN;
                        playAnim(ChickenClips.STATE.VICTORY);
                    }

                }
                if (ActualState == state.IDLE || ActualState == state.HIT)
                {
                    if (m_opponent.ActualState != state.PLUIE_DE_LAMES && m_opponent.needOpponentToPlayHit)
                    {
                        triggerhit = ActualState == state.HIT;
                        ActualState = state.HIT;
                        if (!triggerhit)
                        {
                            triggerhit = true;
                            StartCoroutine(Hit(ChickenFight.Instance.currentDefense == Defense.CounterAttack || ChickenFight.Instance.currentDefense == Defense.Counter));
                        }
                        m_opponent.needOpponentToPlayHit = false;
                    }
                }
                if (ActualState== state.IDLE && GetChicken().m_specialAttacks.Contains( SpecialAttack.PluieDeLames )) {
                    Attack();
                }else if ( ActualState == state.POTION_HULK )
				{
					m_hulkAnimCountDown = Mathf.Max(0.0f,m_hulkAnimCountDown - Time.deltaTime);

					float currentScale = m_hulkAnimScaleEnd - ((m_hulkAnimScaleEnd - m_hulkAnimScaleStart)*(m_hulkAnimCountDown/HULK_ANIM_DURATION));
					transform.localScale = new Vector3(currentScale,currentScale,currentScale);
					if ( m_hulkAnimCountDown <= 0.0f )
					{
						ActualState = state.READY_TO_START;
					}
                }

                if (ActualState == state.HIT)
                {
                    ChickenClips.STATE currentAnim = (ChickenClips.STATE)m_structure.GetMovieClip().CurrentState;
                    if (currentAnim == ChickenClips.STATE.HIT_OBSTACLE)
                    {
                        Vector3 oscillation = transform.position;
                        oscillation.x += Mathf.Cos(oscillate);
                        transform.position = oscillation;

                        oscillate = (oscillate + Time.deltaTime * HIT_OSCILLATE_SPEED) % MEMaths.TWO_PI;
                    }
                    else if (currentAnim == ChickenClips.STATE.BLOCK)
                    {
                        transform.position = transform.position + new Vector3((opponent ? BLOCK_AMPLITUDE : -BLOCK_AMPLITUDE) * Time.deltaTime, 0, 0);
                    }
                    else if (currentAnim == ChickenClips.STATE.JUMP)
                    {
                        transform.position = transform.position + new Vector3((opponent ? DODGE_AMPLITUDE : -DODGE_AMPLITUDE) * Time.deltaTime, 0, 0);
                    }
                }
            }
            else
            {
                CheckEndAnimation();
            }

		}
	}



    private void ProcessTrail(string a_symbolEnd)
    {
    }
	
	public void Attack()
	{
		if( m_togo == m_backPos )
		{
			m_togo = m_opponent.transform.position;
			
			float distance = GetChickenSize()+m_opponent.GetChickenSize();
			m_togo.x -= opponent ? -distance : distance;
		}
		
		m_backPos = m_startPos + new Vector3(Random.Range(0.0f,opponent ? CAMP_ZONE_X : -CAMP_ZONE_X),Random.Range(-CAMP_ZONE_Y/2,CAMP_ZONE_Y/2),0.0f);
        
        if (GetChicken().m_specialAttacks.Contains( SpecialAttack.PluieDeLames )) {
            ActualState = state.PLUIE_DE_LAMES;
        }
        else if (ChickenFight.m_adds == FightingWeaponStats.NONE)
        {
			if(ActualState != state.WEAPON_OUT)
			{
			}
            ActualState = state.WEAPON_OUT;


        }
        else if (ChickenFight.m_adds == FightingWeaponStats.WEAPON_DROP)
        {
            if (ActualState != state.WEAPON_DROP)
            {

            }
            ActualState = state.WEAPON_DROP;
        }
        else
        {
            ActualState = state.CHARGE;
        }

        if (m_opponent.transform.position.z < transform.position.z)
        {
            float myZ = transform.position.z;
            transform.position = new Vector3(transform.position.x, transform.position.y, m_opponent.transform.position.z);
            m_opponent.transform.position = new Vector3(m_opponent.transform.position.x, m_opponent.transform.position.y, myZ);
        }
	}
	
	public bool Return(state a_state = state.RUN)
	{
		if( m_togo != m_backPos )
		{
			m_dashTrigger = false;
			
			m_togo = m_backPos = m_startPos + new Vector3(Random.Range(0.0f,opponent ? CAMP_ZONE_X : -CAMP_ZONE_X),Random.Range(-CAMP_ZONE_Y/2,CAMP_ZONE_Y/2),0.0f);

			m_structure.SetFlipped(!opponent);

			ActualState = a_state;
			return false;
		}
		
		return true;
	}
	
	public IEnumerator Hit(bool a_attacker)
	{
		int damage = ChickenFight.m_instance.HitPerformed( opponent );

        applySpecialHit(a_attacker, damage);


		m_opponent.m_weapondropped = false;

        if ( ChickenFight.m_instance.currentDefense == Defense.Dodge )
        {
            yield return new WaitForSeconds(0.6f);
        }
        else 
            yield return new WaitForSeconds(0.2f);

		if( a_attacker )
		{
			ActualState = state.RUN;
		}
		else
		{
			ActualState = state.IDLE;

            if (m_opponent.ActualState == state.PLUIE_DE_LAMES && m_opponent.GetChicken().m_unusedWeapons.Count == 0 && !m_opponent.lastWeaponDrop)
            {
                m_opponent.lastWeaponDrop = true;
            }
            else if (m_opponent.ActualState == state.PLUIE_DE_LAMES && m_opponent.lastWeaponDrop)
            {
                m_opponent.ActualState = state.RUN;
                m_opponent.GetChicken().m_specialAttacks.Clear();
            }
		}
	}
	
	public bool isBusy()
	{
		return ActualState != state.IDLE;
	}
	
	public void OnGUI()
	{
	}

	void playAnim( ChickenClips.STATE _state )
	{
		m_structure.playAnim( _state );
	            
	    switch(_state)
	    {
		    case ChickenClips.STATE.ATTACK_HAND:
		    case ChickenClips.STATE.ATTACK_WEAPON_01:
		    case ChickenClips.STATE.ATTACK_WEAPON_02:
		    case ChickenClips.STATE.ATTACK_WEAPON_03:
		    {
                int frame =  m_structure.GetAttackHitFrame(_state);
                m_animCountdown = frame / (float)ChickenClips.ANIM_FPS;
		        break;
		    }
	    }
	}
	
	void stopAnim()
	{
		m_structure.GetMovieClip().Stop(true);
	    m_animCountdown = 0.0f;		
	}

	bool isPlaying()
	{
		UMovieClip clip = m_structure.GetCurrentAnimationMovieClip();
        if (clip == null || clip.animation == null)
        {
            return false;
        }
        return clip.animation.isPlaying;
	}
	
	public float GetChickenSize()
	{
		Category category = GetChicken().CATEGORY;
		
		float size = 0.0f;
		
		switch( category )
		{
		case Category.EGG:
			size = CHICKEN_SIZE_EGG; 
			break;
		case Category.YOUNG:
			size = CHICKEN_SIZE_YOUNG;
			break;
		case Category.TEEN:
			size = CHICKEN_SIZE_TEEN;
			break;
		case Category.ROOSTER:
			size = CHICKEN_SIZE_ROOSTER;
			break;
		default:
			break;			
		}

        size *= transform.localScale.x;
        
        return size;
	}

    public void applySpecialHit(bool a_attacker, int a_damage)
    {
        Defense defense = ChickenFight.Instance.currentDefense;
        if (defense == Defense.Dodge)
        {
            return;
        }

        ChickenGraphicsSWF attacker = defense == Defense.Counter || defense == Defense.CounterAttack ? m_opponent : this;
        ChickenGraphicsSWF defender = defense == Defense.Counter || defense == Defense.CounterAttack ? this : m_opponent;
        if (!a_attacker)
        {
            ChickenGraphicsSWF temp = defender;
            defender = attacker;
            attacker = temp;
        }

        if (attacker.GetChicken().HasAbility(18) && defender.GetChicken().HasEquippedWeapon())
        {
            defender.GetChicken().DesequipWeapon(true);
			defender.m_structure.SetTempAccessorie(typeAccessory.WEAPON,-1);
			
			m_disarm_fx.Play();
			
			SoundManager.Instance.PlaySFX("disarm", false);
        }

		if( defender.GetChicken().HasAbility(13) && attacker.GetChicken().HasEquippedWeapon())
        {
            attacker.GetChicken().DesequipWeapon(true);
			attacker.m_structure.SetTempAccessorie(typeAccessory.WEAPON,-1);
			
			m_disarm_fx.Play();
			
			SoundManager.Instance.PlaySFX("ironskin", false);
        }

        defender.m_structure.BlinkRed();
		
        string damageMessage = string.Empty;
        if (a_damage > 0)
        {
            damageMessage+="-";
        }
        damageMessage += a_damage.ToString();
		
		Utils.SetClipText( m_damage_display_fx.GetMovieClip() , "mc_txt_fx_bonus" , damageMessage );
		
		defender.m_damage_display_fx.Play();

        if (defense != Defense.Block && defense != Defense.Dodge)
        {
            SoundManager.Instance.PlaySFX(Random.Range(0, 2) == 0 ? "Hit_1" : "Hit_2", false);
        }
    }
}
