/*
 * Turns a movie clip into a clickable button drawn over immediate-mode GUI. It builds a
 * world-space box around its child renderers and projects that box to a screen rectangle in OnGUI.
 * Hovering switches the clip between its OFF and ON states, and a mouse-down while hovered runs
 * the callback. Lock(true) turns off both hover and presses.
 */
using UnityEngine;

public class MiniGameButton : MonoBehaviour 
{


	//--------------------------------------------------------------
	// CONSTANTS
	//--------------------------------------------------------------

	public enum State
	{
		OFF = 0,
		ON = 1,
	}
	public delegate void CallBackBtnMethod();

	//--------------------------------------------------------------
	// MEMBERS
	//--------------------------------------------------------------

	BulkyPix.Unity.UMovieClip m_rootMovieClip = null;

	bool m_locked = false;

	State m_state;

	CallBackBtnMethod m_OnPressedCallBack;

	GameObject m_cameraObj;

	/// <summary>
	/// World-space corners of a box enclosing every child renderer and the object's own position.
	/// </summary>
	Vector3 m_colliderMaxPos = Vector3.zero;
	Vector3 m_colliderMinPos = Vector3.zero;

	//--------------------------------------------------------------
	// METHODS
	//--------------------------------------------------------------

	void Awake()
	{
		// Projection uses the object tagged BulkyCamera and falls back to the main camera.
		m_cameraObj = GameObject.FindGameObjectWithTag("BulkyCamera");
		if(m_cameraObj == null)
		{
			m_cameraObj = Camera.main.gameObject;
		}

		m_rootMovieClip = GetComponent<BulkyPix.Unity.UMovieClip>();

		InitColliders();
	}

	void Update()
	{
		// The bounds are refreshed on each visible frame, so a moving or animated clip keeps a
		// matching hit area.
		if (m_rootMovieClip != null && m_rootMovieClip.Visible)
		{
			InitColliders();
		}
	}

	public void SetPressedCallBack( CallBackBtnMethod OnPressedCallBack )
	{
		m_OnPressedCallBack = OnPressedCallBack;
	}

	private void SetState(State state)
	{
		m_state = state;
		if( m_rootMovieClip != null)
		{
			m_rootMovieClip.SetState((int)state);
		}
	}
	
	public void Lock( bool lockButton )
	{
		m_locked = lockButton;
	}
	

	/// <summary>
	/// Locked buttons ignore presses; the callback runs before the click sound.
	/// </summary>
	void OnPressed()
	{
		if(m_locked)
		{
			return;
		}

		if(m_OnPressedCallBack != null)
			m_OnPressedCallBack();	

		SoundManager.Instance.PlayBtn("click");
	}

	void InitColliders()
	{
		Renderer[] colliders = GetComponentsInChildren<Renderer>(true);

		// Seeded with the object's position, so the box always contains that point; with no
		// renderers the box collapses to it.
		Vector3 colliderMaxPos = transform.position;
		Vector3 colliderMinPos = transform.position;
		foreach(Renderer rend in colliders)
		{
			float value = rend.bounds.max.x;
			if(value > colliderMaxPos.x)
				colliderMaxPos.x = value;

			value = rend.bounds.max.y;
			if(value > colliderMaxPos.y)
				colliderMaxPos.y = value;

			value = rend.bounds.max.z;
			if(value > colliderMaxPos.z)
				colliderMaxPos.z = value;
			
			value = rend.bounds.min.x;
			if(value < colliderMinPos.x)
				colliderMinPos.x = value;
			
			value = rend.bounds.min.y;
			if(value < colliderMinPos.y)
				colliderMinPos.y = value;
			
			value = rend.bounds.min.z;
			if(value < colliderMinPos.z)
				colliderMinPos.z = value;

		}

		m_colliderMaxPos = colliderMaxPos;
		m_colliderMinPos = colliderMinPos;
	}
	
	public void OnGUI()
	{
		if(m_locked)
		{
			return;
		}

		Rect rect = GetBtnTrigger();

		if(!(rect.width < 0 || rect.height < 0))
		{
			if (rect.Contains(Event.current.mousePosition))
			{
				SetState(State.ON);
			}
			else
			{
				SetState(State.OFF);
			}
			
			// A press fires only on a MouseDown event while hovered; OnGUI runs once per GUI
			// event, so other events in the same frame do not trigger it.
			if (m_state == State.ON)
			{
				if (Event.current.type == EventType.MouseDown)
				{
					OnPressed();
				}
			}
		}
	}

	public Rect GetBtnTrigger()
	{
		Vector2 screenPos2;
		Vector2 screenPos1;
		screenPos1 = (Vector2)m_cameraObj.camera.WorldToScreenPoint(m_colliderMinPos);
		screenPos2 = (Vector2)m_cameraObj.camera.WorldToScreenPoint(m_colliderMaxPos);
		
		// GUI y points down, so y is flipped: on a 600-high screen, screen y 100 becomes 500, and
		// the max corner becomes the top edge.
		screenPos1.y = Screen.height - screenPos1.y;
		screenPos2.y = Screen.height - screenPos2.y;

		// Clamped to zero, so corners that invert after projection give an empty rectangle rather
		// than a negative one.
		float width = Mathf.Max(screenPos2.x - screenPos1.x, 0);
		float height = Mathf.Max(screenPos1.y - screenPos2.y, 0);

		Rect rect = new Rect(screenPos1.x, screenPos2.y, width, height);
		return rect;
	}
}
