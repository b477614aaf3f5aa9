/*
 * A colour picker with two sliders, a hue bar and a white-to-black bar. Init finds each slider
 * handle and each bar's begin and end markers, then registers the bar buttons. Pressing a bar
 * records which one is active. While the mouse is down, Update moves that bar's handle to the
 * raycast hit's x, rebuilds the colour from both handle positions and re-seats the handles on
 * their bar lines. The resulting colour is shown on the optional result clip and passed to the
 * callback set by SetCallBack.
 */
using UnityEngine;
using System;

using BulkyPix.Unity;

public class SousMenuColors : MonoBehaviour
{
    private const string BTN_BAR_MULTI =                    "mc_reglette_multi";
	private const string BTN_BAR_NB =                    	"mc_reglette_nb";

	private const string BEGIN_MULTI =                    "mc_debut_multi";
	private const string BEGIN_NB =                    	"mc_debut_nb";
	private const string END_MULTI =                    "mc_fin_multi";
	private const string END_NB =                    	"mc_fin_nb";

	private const string BAR_MULTI =                    "btn_barre_multi";
	private const string BAR_NB =                    	"btn_barre_nb";

	/// <summary>
	/// These limits split the hue bar into five equal segments of the colour ramp in
	/// CalculateFromMulti.
	/// </summary>
	private const float FIRST_LIMIT = 0.2f;
	private const float SECOND_LIMIT = 0.4f;
	private const float THIRD_LIMIT = 0.6f;
	private const float FOURTH_LIMIT = 0.8f;
	private const float FIFTH_LIMIT = 1.0f;

	/// <summary>
	/// NB_COLOR is the count of bars and sizes every per-bar array.
	/// </summary>
	private enum ColorId
	{
		MULTI,
		WHITE_BLACK,
		NB_COLOR
	}

	private bool 	m_bInitDone 														= false;
    
    private Color							m_currentColor								= Color.white;
    private UMovieClipElement				m_colorResult 								= null;


	private ColorId 				m_currentColorId;

	private bool				m_MouseDown											= false;
	private UMovieClip				m_root												= null;
    private UMovieClipBase[]		m_barsBtn ;

	private GUIButton[]				m_bars;
	private GUIButton 				m_currentMoveBtn;
	
	private	Vector3[]				m_mins;
	private	Vector3[]				m_maxs;

	private	Boolean					m_isLock 											= false;
	private	Action<Color>			m_callBack											= null;
	
	void Awake()
	{
		Init();
	}
	
	private void Init()
	{
		// Awake and the public and update methods all call Init, and this flag makes every call
		// after the first return at once.
		if (m_bInitDone)
			return;
		m_bInitDone = true;
        
        m_root 								= this.GetComponent<UMovieClip>();
		
        m_barsBtn = new UMovieClipBase[(int)ColorId.NB_COLOR];

		m_bars							= new GUIButton[(int)ColorId.NB_COLOR];

		m_mins		= new Vector3[(int)ColorId.NB_COLOR];
		m_maxs		= new Vector3[(int)ColorId.NB_COLOR];

        // datas
        UMovieClip aClip 					= m_root.FindByTag(BAR_MULTI) as UMovieClip;
		m_mins[(int)ColorId.MULTI]			= aClip.FindByTag(BEGIN_MULTI).transform.position;
		m_maxs[(int)ColorId.MULTI]			= aClip.FindByTag(END_MULTI).transform.position;

		UMovieClip bClip 					= m_root.FindByTag(BAR_NB) as UMovieClip;
		m_mins[(int)ColorId.WHITE_BLACK]	= bClip.FindByTag(BEGIN_NB).transform.position;
		m_maxs[(int)ColorId.WHITE_BLACK]	= bClip.FindByTag(END_NB).transform.position;

		// initialization
        m_barsBtn[(int)ColorId.MULTI]		= m_root.FindByTag(BTN_BAR_MULTI);
		m_barsBtn[(int)ColorId.WHITE_BLACK]	= m_root.FindByTag(BTN_BAR_NB);

		m_bars[(int)ColorId.MULTI]			= aClip.gameObject.GetComponent<GUIButton>();
		m_bars[(int)ColorId.WHITE_BLACK]	= bClip.gameObject.GetComponent<GUIButton>();
		
		m_bars[(int)ColorId.MULTI].SetCallBack(OnBarUp,OnCheckBars, OnBarDown);
		m_bars[(int)ColorId.MULTI].SetParam (ColorId.MULTI);
		
		m_bars[(int)ColorId.WHITE_BLACK].SetCallBack(OnBarUp,OnCheckBars, OnBarDown);
		m_bars[(int)ColorId.WHITE_BLACK].SetParam (ColorId.WHITE_BLACK);
	}

	void Update()
	{
		
		if (m_MouseDown)
		{
			RayCastManager.Instance.ComputeMouseRay();
			RaycastHit hit;
			// Only hits on this fixed layer mask move the handle. The handle keeps its y and z
			// here, and UpdateHeightBar sets y afterwards.
			if(RayCastManager.Instance.GetRayCastHit(8192, out hit))
            {
                UMovieClipBase bar = m_barsBtn[(int)m_currentColorId];
				Vector3 pos = bar.transform.position;
				pos.x 		= hit.point.x;
				bar.transform.position 		= pos;
				
				UpdateCurrentColor();
				UpdateHeightBar();
            }
			// Dragging stops on mouse-button release here, as well as through OnBarUp.
			if(Input.GetMouseButtonUp(0))
				m_MouseDown = false;
		}
	}
	
	private void UpdateCurrentColor()
	{
		Init();

		Color colorR  		= new Color(0, 0, 0, 1);
		float whiteBlack 	= 1f;
		

        for (int i = 0; i != (int)ColorId.NB_COLOR;++i)
        {
			Vector3 pos 	= m_barsBtn[i].transform.position;
			float min		= m_mins[i].x;
			float max		= m_maxs[i].x;
			// The handle is clamped between its bar's begin and end markers, and range maps it to
			// 0..1. With begin x 0 and end x 10, a handle at 12 is moved back to 10 and gives 1.
			pos.x			= Mathf.Clamp(pos.x, min, max);
			
			float range 	= (pos.x - min) / (max - min);

			switch ((ColorId)i)
			{
				case ColorId.MULTI:
					colorR 			= this.CalculateFromMulti(range);
					break;
				case ColorId.WHITE_BLACK:
					// The white-black bar is inverted. Range 0 gives coefficient 1 (toward white),
					// range 1 gives 0 (black), and 0.5 leaves the hue unchanged.
					whiteBlack		= 1f - range;
					break;
			}
			
			m_barsBtn[i].transform.position = pos;
        }
		m_currentColor	= ApplyLuminence (colorR, whiteBlack);
		
        if (m_colorResult != null)
        {
            m_colorResult.Color = m_currentColor;
        }

		
		m_callBack(m_currentColor);
	}
	
	private Color ApplyLuminence(Color baseColor, float coefLuminence)
	{
		float r = baseColor.r;
		float g = baseColor.g;
		float b = baseColor.b;
	
		// Below 0.5 the channels scale toward black, and above 0.5 they move toward white; alpha
		// is kept. For r 0.8, coefficient 0.25 gives 0.4 and coefficient 0.75 gives 0.9.
		if(coefLuminence < 0.5f)
		{
			r = r * coefLuminence *2f;
			g = g * coefLuminence *2f;
			b = b * coefLuminence *2f;
		}
		else if(coefLuminence >0.5f)
		{
			r = r + (1f - r) * (coefLuminence -0.5f) *2;
			g = g + (1f - g) * (coefLuminence -0.5f) *2;
			b = b + (1f - b) * (coefLuminence -0.5f) *2;
		}
		
		baseColor.r = r;
		baseColor.g = g;
		baseColor.b = b;
	
		return baseColor;
	}
	
	private Color CalculateFromMulti(float colValue)
	{
		Color res;

		// The ramp runs red, yellow, green, cyan, blue, magenta. For example, 0.1 gives (1, 0.5,
		// 0) and 0.5 gives (0, 1, 0.5).
		if(colValue < FIRST_LIMIT)
			res = new Color(1, colValue/FIRST_LIMIT, 0, 1);
		else if (colValue < SECOND_LIMIT)
			res = new Color(1f - (colValue - FIRST_LIMIT)/FIRST_LIMIT, 1, 0, 1);
		else if (colValue < THIRD_LIMIT)
			res = new Color(0, 1, (colValue - SECOND_LIMIT)/(THIRD_LIMIT - SECOND_LIMIT), 1);
		else if (colValue < FOURTH_LIMIT)
			res = new Color(0, 1f -(colValue - THIRD_LIMIT)/(FOURTH_LIMIT - THIRD_LIMIT), 1, 1);
		else 
			res = new Color((colValue- FOURTH_LIMIT)/(FIFTH_LIMIT - FOURTH_LIMIT), 0, 1, 1);

		return res;
	}
	
	private void UpdateHeightBar()
	{
		Init();

		for (int i = 0; i != (int)ColorId.NB_COLOR;++i)
        {
			Vector3 pos 	= m_barsBtn[i].transform.position;
			float minX		= m_mins[i].x;
			float maxX		= m_maxs[i].x;
			
			float minY		= m_mins[i].y;
			float maxY		= m_maxs[i].y;
			
			// Places the handle on the straight line from the begin marker to the end marker, so
			// it follows a sloped bar; halfway along x gives halfway along y.
			pos.y 			= (maxY-minY)* (pos.x-minX) / (maxX-minX)+minY;

			m_barsBtn[i].transform.position = pos;
		}	
	}

	public void SetResultClip(UMovieClipElement _result)
	{
		m_colorResult = _result;
        if (m_colorResult != null)
        {
            m_colorResult.Color = m_currentColor;
        }
    }

	public void InitBarColors()
	{
		Init();
        
		// Centres both handles on their bars. The stored colour becomes mid grey with alpha 0.5,
		// and the callback is not called.
		m_currentColor	= new Color(0.5f, 0.5f, 0.5f, 0.5f);
        for (int i = 0; i != (int)ColorId.NB_COLOR; ++i)
        {
			Vector3 pos 	= m_barsBtn[i].transform.position;
			float minX		= m_mins[i].x;
			float maxX		= m_maxs[i].x;
			
			float minY		= m_mins[i].y;
			float maxY		= m_maxs[i].y;

			float range = 0.5f;
			
			pos.x 			= range * (maxX-minX) + minX;

			m_barsBtn[i].transform.position = pos;
        }
		
		UpdateHeightBar(); 
	}

	public void SetCallBack(Action<Color> _callBack)
	{
		m_callBack 		= _callBack;
	}

	public void SetLock(Boolean _actifMenu)
	{
		m_isLock = _actifMenu;
	}

	private bool OnBarDown (GUIButton _button)
	{
		// The bar's parameter, set in Init, is the ColorId that Update will drag.
		m_currentColorId	= (ColorId)(int)_button.GetParam(); 
		
		m_MouseDown = true;
		return true;
	}
	
	private bool OnCheckBars(GUIButton _button)
	{
		// Hands the button the lock flag set by SetLock.
		return m_isLock;
	}
	
    private bool OnBarUp (GUIButton _button)
    {
        m_MouseDown = false;
        return true;
    }
}
