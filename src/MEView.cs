/*
 * Moves a view object, following m_targetView each frame when one is set, and derives a zoom value
 * and centred world bounds from a world size. POINTER_INPUTS_s converts a pointer's screen
 * position to GUI coordinates.
 */
#region using
using UnityEngine;
#endregion

public class MEView : MonoBehaviour
{
	#region fields
	public ScreenOrientation m_mobileScreenOrientation = ScreenOrientation.LandscapeLeft;
	
	public float m_maxScrollSpeed = 10;
	public float m_minAutoScrollDistance = 200;
	
	public bool m_canScroll = false;
	public float m_zoomFactor = 3;
	
	private float m_defaultZoom;
	
	private Camera m_camera;
	#endregion

	private Vector3 m_position = Vector2.zero;
	/// <summary>
	/// Sets only x and y, keeping the z read in Awake.
	/// </summary>
	protected Vector2 position
	{
		get{return m_position;}
		set
		{
			m_position.x = value.x;
			m_position.y = value.y;
			transform.position = m_position;
		}
	}

	#region accessors
	protected Rect m_worldBounds;
	protected float m_zoom;

	public GameObject m_targetView;

	public Camera Camera
	{
		get
		{
			if(m_camera == null)
				m_camera = Camera.main;
			return m_camera;
		}
	}
	#endregion
	
	#region methods
	#region mono
	private void Awake()
	{
		m_camera = Camera.main;
		m_position = transform.position;
	}

	private void Update()
	{
		if(m_targetView != null)
		{
			position = m_targetView.transform.position;
		}
	}
	#endregion

	/// <summary>
	/// Takes the smaller of the width and height world-per-pixel ratios and stores it negated. For
	/// 2000x1000 on a 1000x800 screen, 2 becomes 1000/800=1.25.
	/// </summary>
	public void SetWorldSize(Vector2 a_dimensions)
	{
		float zoom = a_dimensions.x/Screen.width;
		if(a_dimensions.y < Screen.height * zoom)
		{
			zoom = a_dimensions.y/Screen.height;
		}
		m_zoom = m_defaultZoom = -zoom;
		m_worldBounds = new Rect(-a_dimensions.x/2, -a_dimensions.y/2, a_dimensions.x, a_dimensions.y);
	}
	
	public void ScrollView(Vector2 a_scroll)
	{
		position += a_scroll;
	}

	public void Zoom(Vector2 a_position)
	{
		
		transform.position = m_camera.ScreenToWorldPoint(a_position);
		
		// Toggles between the default zoom and that zoom divided by m_zoomFactor.
		if(m_zoom == m_defaultZoom)
			m_zoom = m_defaultZoom / m_zoomFactor;
		else
			m_zoom = m_defaultZoom;
	}
	#endregion
}



//POINTER STATE								
//----------------------------------------------
public struct POINTER_INPUTS_s
{
	public Vector2 position;
	public Vector2 position2;
	public POINTER_STATE_t state;

	/// <summary>
	/// Flips y from bottom-up screen space to top-down GUI space, so y 100 on an 800-pixel screen
	/// gives 700.
	/// </summary>
	public Vector2 guiPosition
	{
		get{return new Vector2(position.x, Screen.height - position.y);}
	}
}
