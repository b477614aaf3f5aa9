/*
 * Runner-game chicken that adds a solid box and a gravity rigidbody, can move only vertically, and
 * remembers its starting height as ground. Init sets the speed limits and jump force. UpdateSpeed
 * and UpdateChicken are not Unity messages, so the owner must call them each frame. Touching a
 * trigger plays the hit animation, lowers speed and starts a one-second blink. The jump phases
 * advance on animation length or falling velocity, and Pause freezes the body and later restores
 * its velocity.
 */
using UnityEngine;

public class PlayerChicken : MonoBehaviour
{
	/// <summary>
	/// The blink lasts one second and toggles every 0.1 s, about ten toggles, and the clip is
	/// forced visible when it ends.
	/// </summary>
	const float TIME_BLINK = 1.0f;
	const float BETWEEN_BLINK = 0.1f;


	private ChickenViewer m_view;

	private BoxCollider m_box;
	
	private Rigidbody m_body;
	
	private float m_currentSpeed;

	private float m_timeAnim;
	private float m_ground;
	
	private float m_minSpeed;
	private float m_maxSpeed;
	private float m_decreaseHit;
	private float m_incrementSpeed;


	
	public float m_jumpValue = 0;

	private Vector3 m_savedVelocity;

	private float m_currentTimeLeftCurrentState = 0.0f;

	private float m_timeBlink = 0.0f;
	private float m_timeBetweenBlink = 0.0f;
	private bool m_isBlicking = false;

	public PlayerChicken()
	{
	}

	void Awake()
	{
		m_view = GetComponent<ChickenViewer>();

		m_box = gameObject.AddComponent<BoxCollider>();
		// Centre y 100 with height 200 spans 0 to 200, so the box rises from the pivot.
		m_box.size = new Vector3(100,200,1);
		m_box.center = new Vector3(0,100,0);
		m_box.isTrigger = false;
		
		m_body = gameObject.AddComponent<Rigidbody>();
		m_body.detectCollisions = true;
		m_body.useGravity = true;
		m_body.isKinematic = false;
		// Only vertical motion is free, from jumps and gravity; forward speed is just a number
		// read through GetSpeed.
		m_body.constraints = RigidbodyConstraints.FreezeRotation  | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;

		// The starting height counts as ground; Jump works only at or below it.
		m_ground = transform.position.y;

		m_isBlicking = false;
		m_timeBetweenBlink = 0.0f;
	}
	
	public void Init(float MIN_SPEED, float MAX_SPEED, float DECREASE_SPEED_HIT, float SPEED_INCREMENT, float JUMP)
	{
		m_minSpeed = MIN_SPEED;
		m_maxSpeed = MAX_SPEED;
		m_decreaseHit = DECREASE_SPEED_HIT;
		m_incrementSpeed = SPEED_INCREMENT;
		m_jumpValue = JUMP;
		
		m_currentSpeed = m_minSpeed;
		
		m_view.GetMovieClip().SetWrapMode(WrapMode.Loop);
	}

	private static readonly string[] HIT_SOUNDS = new string[]{"Hit_1", "Hit_2"};
	
	public ChickenClips.STATE GetCurrentState()
	{
		return m_view.GetCurrentState();
	}
	
	public void SetState(ChickenClips.STATE state)
	{
		m_view.playAnim(state);
		// UpdateState compares the time spent in this state against this animation length.
		m_timeAnim = m_view.GetCurrentAnimationLength();
		m_currentTimeLeftCurrentState = 0;
	}
	
	public void Jump()
	{
		// A height check, so a second jump cannot start while airborne.
		if(transform.position.y <= m_ground)
		{
			SoundManager.Instance.PlaySFX("Jump", false);
			m_body.AddRelativeForce(0, m_jumpValue, 0);
			SetState(ChickenClips.STATE.JUMP_OBSTACLE_BEGIN);
		}
	}

	BulkyPix.Unity.UMovieClip m_shadow = null;
	public void SetShadow(BulkyPix.Unity.UMovieClip shadow)
	{
		m_shadow = shadow;
	}
	
	/// <summary>
	/// The player's own box is not a trigger, so this fires only when the other collider is a
	/// trigger, such as a barrier.
	/// </summary>
	void OnTriggerEnter(Collider collider)
	{
		SetState( ChickenClips.STATE.HIT_OBSTACLE);

		// Integer Random.Range excludes its maximum, so the index is 0 or 1.
		SoundManager.Instance.PlaySFX(HIT_SOUNDS[Random.Range(0,HIT_SOUNDS.Length)], false);
		DecreaseSpeed();

		m_isBlicking = true;
		// Resetting the timer means a second hit during a blink starts a full second again.
		m_timeBlink = 0.0f;
	}
	
	public void UpdateChicken()
	{
		UpdateState();
		Blinking();
	}

	void Blinking()
	{
		if(m_isBlicking)
		{
			m_timeBlink += Time.deltaTime;
			if(m_timeBlink < TIME_BLINK)
			{
				m_timeBetweenBlink -= Time.deltaTime;
				if(m_timeBetweenBlink <= 0.0f)
				{
					// The shadow's visibility follows the chicken's on each toggle.
					m_view.GetMovieClip().Visible = ! m_view.GetMovieClip().Visible;
					m_timeBetweenBlink = BETWEEN_BLINK;
					if(m_shadow != null)
					   m_shadow.Visible = m_view.GetMovieClip().Visible;
				}
			}
			else 
			{ 
				m_view.GetMovieClip().Visible = true;
				m_isBlicking = false;
				m_timeBetweenBlink = 0.0f;
				if(m_shadow != null)
					m_shadow.Visible = true;
			}
		}
	}
	
	public void UpdateSpeed()
	{
		// Example: with min 5, max 10 and increment 2, frames of 0.5 s give 5, 6, 7… and the speed
		// then stays at 10.
		m_currentSpeed +=  m_incrementSpeed * Time.deltaTime;
		
		m_currentSpeed = Mathf.Clamp(m_currentSpeed, m_minSpeed, m_maxSpeed);
	}
	
	/// <summary>
	/// Example: speed 8, hit 5 and min 5 give Max(3, 5) = 5.
	/// </summary>
	private void DecreaseSpeed()
	{
		// actuellement on decroit la vitesse rapport a sa vitesse actuelle
		m_currentSpeed = Mathf.Max(m_currentSpeed - m_decreaseHit, m_minSpeed);
	}
	
	private void UpdateState()
	{
		ChickenClips.STATE state = m_view.GetCurrentState();
		
		// Time spent in the current state; SetState resets it to zero.
		m_currentTimeLeftCurrentState += Time.deltaTime;
		switch(state)
		{
		case ChickenClips.STATE.JUMP_OBSTACLE_BEGIN:
			if(m_currentTimeLeftCurrentState > m_timeAnim)
			{
				SetState(ChickenClips.STATE.JUMP_OBSTACLE_MIDDLE);
			}
			break;
		// The middle phase ends on physics, not time: it stops once vertical velocity turns
		// negative and the chicken starts falling.
		case ChickenClips.STATE.JUMP_OBSTACLE_MIDDLE:
			if(m_body.velocity.y < 0)
			{
				SetState(ChickenClips.STATE.JUMP_OBSTACLE_END);
			}
			break;
		// Landing and hit both return to RUN once their animation length has passed.
		case ChickenClips.STATE.JUMP_OBSTACLE_END:
		case ChickenClips.STATE.HIT_OBSTACLE:
			if(m_currentTimeLeftCurrentState > m_timeAnim)
			{
				SetState(ChickenClips.STATE.RUN);
			}
			break;
		}
	}
	
	public float GetSpeed()
	{
		return m_currentSpeed;
	}
	
	public float GetSpeedRatio()
	{
		// Example: 6 / 10 = 0.6, capped at 1; a zero max returns 1 rather than dividing.
		if(m_maxSpeed != 0)
			return Mathf.Min(1.0f, m_currentSpeed / m_maxSpeed);
		else
			return 1.0f;
	}
	
	public void Pause(bool toPause)
	{
		m_view.Pause(toPause);
		if(toPause)
		{
			// A kinematic body ignores gravity and forces, so the velocity is saved here and
			// restored on resume to carry on a jump.
			m_savedVelocity = m_body.velocity;
			m_body.isKinematic = true;
		}
		else
		{
			m_body.isKinematic = false;
			m_body.velocity = m_savedVelocity;
		}
	}
	
	void OnDestroy()
	{

	}
}
