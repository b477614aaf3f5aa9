/*
 * Runs one worm's pop-up cycle as a timed state machine: hidden for a random time, growing out,
 * standing for a random time, then shrinking back, or dead after a tap. The static aliveWormCount,
 * shared by all worms, counts the worms that are out. OUTING gives up when the count has reached
 * aliveWormCountMax, which the game raises over time. Each worm is randomly good or bad, with the
 * bad chance rising after each good pick, and it shows the matching clip. A tap inside its OnGUI
 * rectangle reports AddGood or AddBad to the game found by the "Game" tag.
 */
using UnityEngine;

using BulkyPix.Unity;

// Worm's states :
public class WormBehavior : MonoBehaviour
{
	public enum Message
	{
		StopWorm,
		StartWorm,
		PauseWorm,
		ResumeWorm
	}

	public enum WormState
	{
		NONE,
		HIDE,
		OUTING,
		STAND,
		HIDING,
		DEAD
	}
	/// <summary>
	/// Animation state names passed to the good and bad clips for outing, standing and hiding.
	/// </summary>
	static readonly string WormState_OUTING = "apparition";
	static readonly string WormState_STAND  = "stand";
	static readonly string WormState_HIDING = "disparition";

	// Min size for a Worm from a graphic point of view
	public const float	SIZE_WIDTH	= 80.0f;
	public const float	SIZE_EIGHT	= 90.0f;
	
	// Duration of each state :
	private const float HIDE_DURATION_MIN		= 0.5f;
	private const float HIDE_DURATION_MAX		= 3.0f;
	private const float OUTING_DURATION			= 0.5f;
	private const float HIDING_DURATION			= 0.5f;
	private const float OUT_DURATION_MIN		= 0.3f;
	private const float OUT_DURATION_MAX		= 3.0f;
	private const float DEAD_DURATION			= 0.6f;
	
	// Worm's head for GOOD and BAD :
	private const string GOOD_WORM_HEAD			= @"^.^";
	private const string BAD_WORM_HEAD			= @"**";
	private const string DEAD_WORM_HEAD			= @"x.x";
	
	/// <summary>
	/// Example: after NONE sets the chance to 0.4, three good picks in a row raise it to 0.7, and a
	/// bad pick resets it to 0.4.
	/// </summary>
	private const float BAD_CHANCE				= 0.4f;    // Chance of have a BAD Worm
	private const float BAD_ADD_CHANCE			= 0.1f;    // Added to the BAD chance after each GOOD Worm


	
	//Camera :
	GameObject m_cameraObj = null;
	
	/// <summary>
	/// Shared by every worm instance and changed only through isAlive, so each worm counts at most
	/// once.
	/// </summary>
	static public int aliveWormCount = 0;

	static public int aliveWormCountMax;
	
	private bool isAlive
	{
		get { return m_isAlive; }
		set 
		{
			// Only a real change moves the count, so repeated false values from HIDE, NONE, DEAD
			// or OnDestroy do not lower it twice.
			if (m_isAlive != value)
			{
				if (value)
					aliveWormCount++;
				else
					aliveWormCount--;
			}
			m_isAlive = value;
		}
	}

	private bool isBad
	{
		get { return m_isBad; }
		set { 
			m_isBad = value;
			// Shows one of the two clips, hides the other, and picks the head text used while the
			// worm is alive.
			if (m_isBad)
			{
				if (m_badWormClip)
				{
					m_badWormClip.Visible = true;
				}
				if (m_goodWormClip)
				{
					m_goodWormClip.Visible = false;
				}
				m_aliveHead = BAD_WORM_HEAD;
			}
			else
			{
				if (m_badWormClip)
				{
					m_badWormClip.Visible = false;
				}
				if (m_goodWormClip)
				{
					m_goodWormClip.Visible = true;
				}
				m_aliveHead = GOOD_WORM_HEAD;
			}

		}
	}
	
	private WormState m_state = WormState.HIDE;
	
	private EatThemAll	m_parentGame;
	
	private float m_sizeRatio			= 0;
	private float m_growthSpeed			= 0;
	
	private string m_head				= string.Empty;
	private string m_aliveHead			= string.Empty;
	private bool m_isAlive				= false;
	
	private Color m_wormColor			= Color.white;
	
	private float m_stateTimer			= 0;
	private float m_stateDuration		= 0;

	private Vector2 m_position			= Vector2.zero;

	private bool m_isPaused             = false;

	private UMovieClip m_movieClip;
	private UMovieClip m_badWormClip;
	private UMovieClip m_goodWormClip;
	
	private UMovieClip m_goodValidClip;
	private UMovieClip m_badValidClip;

	private float m_badChance;
	
	private bool m_isBad       = false;

	/// <summary>
	/// Frees this worm's slot in the shared count if it is destroyed while out.
	/// </summary>
	void OnDestroy()
	{
		isAlive = false;
	}

	public void Awake()
	{
		//Camera :
		m_cameraObj = GameObject.FindGameObjectWithTag("BulkyCamera");
		if (m_cameraObj == null)
		{
			m_cameraObj = Camera.main.gameObject;
        }
        // Sets a first screen position; OnGUI recomputes it every frame with the camera found
        // above.
        m_position = Camera.main.WorldToScreenPoint(transform.position);;

		// Depends on EatThemAll tagging its object "Game" before this component is added.
		GameObject gameObj = GameObject.FindGameObjectWithTag("Game");
		if (gameObj != null)
		{
			m_parentGame = gameObj.GetComponent<EatThemAll>();
		}
		
		// Get Movie Clip
		m_movieClip = gameObject.GetComponent<UMovieClip>();
		if (m_movieClip != null)
        {
            Utils.SetWrapAnimationRecursively(m_movieClip.gameObject, WrapMode.Loop);

			UMovieClipBase[] importantMovieClips = m_movieClip.FindAllByTag("mc_anim_worms_bad");
			if (importantMovieClips != null && importantMovieClips.Length > 0)
			{
				m_badWormClip = importantMovieClips[0] as UMovieClip;
			}
			
			importantMovieClips = m_movieClip.FindAllByTag("mc_anim_worms_good");
			if (importantMovieClips != null && importantMovieClips.Length > 0)
			{
				m_goodWormClip = importantMovieClips[0] as UMovieClip;
			}
			
			importantMovieClips = m_movieClip.FindAllByTag("mc_win");
			if (importantMovieClips != null && importantMovieClips.Length > 0)
			{
				m_goodValidClip = importantMovieClips[0] as UMovieClip;
				// The stored clip is the UMovieClip three levels above the tagged one, so the
				// whole validation animation is shown or hidden together.
				m_goodValidClip = m_goodValidClip.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<UMovieClip>();
			}
			
			importantMovieClips = m_movieClip.FindAllByTag("mc_wrong");
			if (importantMovieClips != null && importantMovieClips.Length > 0)
			{
				m_badValidClip = importantMovieClips[0] as UMovieClip;
				m_badValidClip = m_badValidClip.transform.parent.transform.parent.transform.parent.gameObject.GetComponent<UMovieClip>();
			}

        }
	}
	
	// Update
	public void Update()
	{
        if (m_isPaused)
            return;

		// Size moves by m_growthSpeed per second and stays within 0..1; an OUTING speed of 2 takes
		// 0.5 s to go from 0 to 1.
		m_sizeRatio += m_growthSpeed * Time.deltaTime;
		m_sizeRatio = Mathf.Clamp01( m_sizeRatio );

		m_stateTimer += Time.deltaTime;
		switch(m_state)
		{
		case WormState.HIDE:
			if (m_stateTimer >= m_stateDuration)
			{
				SetState(WormState.OUTING);
			}
			break;
			
		case WormState.OUTING:
			// The exact comparisons work because Clamp01 returns exactly 1 or 0 at its bounds.
			if (m_sizeRatio == 1.0f)
			{
				SetState(WormState.STAND);
			}
			break;
			
		case WormState.STAND:
			if (m_stateTimer >= m_stateDuration)
			{
				SetState(WormState.HIDING);
			}
			break;
			
		case WormState.HIDING:
			if (m_sizeRatio == 0)
			{
				SetState(WormState.HIDE);
			}
			break;
			
		case WormState.DEAD:
			// DEAD waits the fixed DEAD_DURATION rather than m_stateDuration.
			if (m_stateTimer >= DEAD_DURATION)
			{
				SetState(WormState.HIDE);
			}
			break;

		case WormState.NONE:
			break;
			
		default:
			break;
		}
		
		float validationClipsScale = 1.0f;
		// A worm at size zero has its clips flattened to zero height; any other size shows them at
		// full height.
		if (m_sizeRatio == 0.0f)
		{
			validationClipsScale = 0.0f;
		}
		
		if (m_badWormClip != null)
		{
			m_badWormClip.transform.localScale = new Vector3(m_badWormClip.transform.localScale.x, validationClipsScale, m_badWormClip.transform.localScale.z);
		}

		if (m_goodWormClip != null)
		{
			m_goodWormClip.transform.localScale = new Vector3(m_badWormClip.transform.localScale.x, validationClipsScale, m_badWormClip.transform.localScale.z);
		}

	}
	
	protected void SetState(WormState state)
	{
		// Resetting the timer first gives each new state its own elapsed time.
		m_stateTimer = 0.0f;
		
		WormState lastState = m_state;
		m_state = state;
		
		switch(m_state)
		{
		case WormState.NONE:
			HideValidation();
			isAlive = false;
			m_head = string.Empty;
			isBad = false;
			m_wormColor = Color.white;
			// Only NONE and a bad pick reset the bad chance, so a run of good picks carries across
			// cycles within a round.
			m_badChance = BAD_CHANCE;
			m_sizeRatio = 0.0f;
			    
			if (m_badWormClip)
			{
				m_badWormClip.Visible = false;
			}
			if (m_goodWormClip)
			{
				m_goodWormClip.Visible = false;
			}
			break;
				
		case WormState.HIDE:
			HideValidation();
			isAlive = false;
			m_head = string.Empty;
			m_wormColor = Color.white;
			m_growthSpeed = 0.0f;
			m_sizeRatio = 0.0f;
			// Example: Random.value 0.5 gives a hidden time of 0.5 + 0.5*2.5 = 1.75 s.
			m_stateDuration = GetRndValue(HIDE_DURATION_MIN, HIDE_DURATION_MAX);
			break;
				
		case WormState.OUTING:
			Utils.SetWrapAnimationRecursively(m_badWormClip.gameObject, WrapMode.Loop);
			Utils.SetWrapAnimationRecursively(m_goodWormClip.gameObject, WrapMode.Loop);
				
			m_badWormClip.SetState(WormState_OUTING);
			m_goodWormClip.SetState(WormState_OUTING);
			
			// When the cap is reached, the worm goes straight back to HIDE with a new random wait,
			// and the return skips the alive setup.
			if (aliveWormCount >= aliveWormCountMax)
			{
				SetState(WormState.HIDE);
				return;
			}


			isAlive = true;
			m_wormColor = Color.white;
			// isBad is set before m_head because its setter chooses m_aliveHead.
			isBad = IsBad();
			m_head = m_aliveHead;
			m_growthSpeed = 1.0f / OUTING_DURATION;
			break;
				
		case WormState.STAND:
			Utils.SetWrapAnimationRecursively(m_badWormClip.gameObject, WrapMode.Once);
			Utils.SetWrapAnimationRecursively(m_goodWormClip.gameObject, WrapMode.Once);
				
			m_badWormClip.SetState(WormState_STAND);
			m_goodWormClip.SetState(WormState_STAND);
			
			m_growthSpeed = 0;
			m_sizeRatio = 1.0f;
			// Growth stops and size is fixed at 1; STAND ends when this random time has passed.
			m_stateDuration = GetRndValue(OUT_DURATION_MIN, OUT_DURATION_MAX);
			break;
				
		case WormState.HIDING:
			
			Utils.SetWrapAnimationRecursively(m_badWormClip.gameObject, WrapMode.Loop);
			Utils.SetWrapAnimationRecursively(m_goodWormClip.gameObject, WrapMode.Loop);
				
			m_badWormClip.SetState(WormState_HIDING);
			m_goodWormClip.SetState(WormState_HIDING);
			
			// A negative speed shrinks the size from 1 to 0 in 0.5 s, and then Update returns the
			// worm to HIDE.
			m_growthSpeed = -1.0f / HIDING_DURATION;

			break;
				
		case WormState.DEAD:
			// Freeing the slot here lets another worm come out while this one shows its result.
			isAlive = false;
			m_head = DEAD_WORM_HEAD;
			m_growthSpeed = 0;
			m_sizeRatio = 0.0f;
			
			// Good means not bad: tapping a good worm shows the win clip and calls AddGood.
			ShowValidation(!isBad);
			
			if (isBad == false)
			{
				m_wormColor = Color.green;
				if (m_parentGame != null)
				{
					m_parentGame.AddGood();
				}
			}
			else
			{
				m_wormColor = Color.red;
				if (m_parentGame != null)
				{
					m_parentGame.AddBad();
				}
			}
				
			break;
		}
	}
	
	// Management of Message :
	public void StartWorm()
	{
        m_isPaused = false;
		// Only a worm in NONE is restarted, so a repeated StartWorm leaves a running cycle alone;
		// it still clears the pause.
		if (m_state == WormState.NONE)
		{
			SetState(WormState.HIDE);
		}
	}
	
	public void StopWorm()
	{
		SetState(WormState.NONE);
	}

    public void PauseWorm()
    {
        m_isPaused = true;
    }

    public void ResumeWorm()
    {
        m_isPaused = false;
    }
	
	// Management of head :
	private bool IsBad()
	{
		bool bad = false;

		float rndValue = Random.value;
		// The pick is bad when the random value is at or below the chance. A bad pick resets the
		// chance, and a good pick raises it by 0.1, up to 1.
		if (m_badChance >= rndValue)
		{
			bad = true;
			m_badChance = BAD_CHANCE;
		}
		else
		{
			m_badChance += BAD_ADD_CHANCE;
			m_badChance = Mathf.Clamp(m_badChance, 0, 1.0f);
		}
		return bad;
	}
	
	private float GetRndValue(float min, float max)
	{
		// Reversed bounds are swapped, so the result always lies between them.
		if (max < min)
		{
			float buffer = min;
			min = max;
			max = buffer;
		}
		
		float rndValue = min;
		rndValue += (Random.value * (max - min));
		
		return rndValue;
	}

	// For ANIMS
	private void ShowValidation(bool isGood)
	{
		if (m_badValidClip)
		{
			m_badValidClip.Visible = !isGood;
			// Both validation clips are replayed; only their visibility depends on isGood.
			m_badValidClip.Stop();
			m_badValidClip.Play();
		}
		if (m_goodValidClip)
		{
			m_goodValidClip.Visible = isGood;
			m_goodValidClip.Stop();
			m_goodValidClip.Play();
		}
	}
	
	private void HideValidation()
	{
		if (m_badValidClip)
		{
			m_badValidClip.Visible = false;
		}
		if (m_goodValidClip)
		{
			m_goodValidClip.Visible = false;
		}
	}

	// OnGUI
	public void OnGUI()
	{
		// Only worms that are out, alive and not paused are hit-tested; a DEAD worm is skipped
		// because isAlive is false.
		if (m_state != WormState.HIDE &&
		    m_state != WormState.NONE &&
		    isAlive == true && 
		    m_isPaused == false)
		{
			// Update Position on Screen :
			m_position = m_cameraObj.camera.WorldToScreenPoint(transform.position);
			// Screen coordinates have y pointing up and GUI coordinates have y pointing down, so y
			// is flipped.
			m_position.y = Screen.height-m_position.y;

			GUI.color = m_wormColor;
			float size = m_sizeRatio * SIZE_EIGHT;
			// The bottom of the rect stays fixed while its top rises with size. At ratio 0.5 the
			// height is 45, and the top sits 45 below its full-size position.
			Rect textRect = new Rect(m_position.x - SIZE_WIDTH/2 - 5, m_position.y - SIZE_EIGHT/2 + (SIZE_EIGHT-size), SIZE_WIDTH, size);

			// Test touch
			if (UnityEngine.Event.current.type == EventType.MouseDown && textRect.Contains(UnityEngine.Event.current.mousePosition))
			{
				// Kill worm :
				SetState(WormState.DEAD);
			}

			GUI.color = Color.white;
		}
	}

} // class WormBehavior
