/*
 * Keeps one MonoBehaviour instance that owns the menu pages and switches the active page, either
 * at once, through a fade, or after a delay held in a time-keyed dictionary that Update polls. It
 * also keeps a queue of popups: the head of the queue is the one drawn in each OnGUI pass, and its
 * type decides the menu status. A static status value (ACTIVE, FADEIN, FADEOUT, POPUP, UNKNOW,
 * DISABLED) is shared by page changes, popups and the hit test in TestGUIElements. Input is
 * throttled by a static cooldown that LockInputs raises and Update lowers. OnGUI computes the
 * screen ratio and skin on its first call and rebuilds the skin when a font bundle finishes
 * loading; bundles are named from the device tier and platform, and a coroutine polls for them
 * once per second.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.InteropServices;
using System.Linq;
using System.Reflection;
using UnityEngine;
using BulkyPix.Unity;


[System.Serializable]
public class MEMenu : MonoBehaviour {

	/// <summary>
	/// Set by Awake and Check each time they run, and by Instance only when it is still null.
	/// </summary>
	private static MEMenu m_instance 		= null;
	public static string OBJECT_NAME        = "MEMenu";
	/// <summary>
	/// Scale factor computed in Init from the safe frame against the reference screen; it is
	/// clamped to at least 0.5.
	/// </summary>
	protected static float m_ratio			= 1f;
	protected static bool m_initialized     = false;
	/// <summary>
	/// Update resets this to false; any code that sets it later in the same frame makes
	/// DisplayPopUp draw nothing until the next Update.
	/// </summary>
	public static bool m_hideThisFrame 		= false;
	private static Vector2 m_screenCenter;

    
	/// <summary>
	/// Both start as empty delegates, so they can be invoked without subscribers; they receive the
	/// page's GameObject name.
	/// </summary>
	public Action< string > OnPageLoad		= delegate {};
	public Action< string > OnPageUnload	= delegate {};
    
    public Action OnPopupActive = delegate { };
    public Action OnPopupUnActive = delegate { };

	/// <summary>
	/// BlockPageTransitions sets this and each OnGUI call clears it; while it is set,
	/// GotoMenuMorphee logs a warning and keeps the current page.
	/// </summary>
	protected static bool m_blockthisframe		= false;
    
    /// <summary>
    /// Pages waiting to open, keyed by the Time.time at which they are due. A page due at exactly
    /// the same time as an earlier one replaces it.
    /// </summary>
    public static Dictionary<float, MEPage> m_delayedPage = new Dictionary<float,MEPage>();
    
    private MEPage 				m_pageActive = null;
	/// <summary>
	/// When this is null, Start falls back to the name of the first child page.
	/// </summary>
	public string 				m_startPage  = null;
	public GUISkin		 	    m_skin = null;
	/// <summary>
	/// Awake fills this with a new skin built from m_skin's styles.
	/// </summary>
	public GUISkin				m_backUpSkin = null;
	public bool					m_zoomOnHoverButtons = false;
    
	public static Rect 			m_safeFrame = new Rect();
 
	/// <summary>
	/// Set when a font bundle finishes loading or when ReinitFont runs; the next OnGUI consumes it
	/// through ChangeMainFontTrigger.
	/// </summary>
	private bool 				m_reinitGuiskin = false;

	public static float				m_fixedUpdateTime = 0.2f;

	/// <summary>
	/// The add accessor skips a handler that is already in the invocation list, so subscribing
	/// twice still gives one call per event.
	/// </summary>
	public event EventHandler PageDisabled
	{
		add
		{
			if (m_pageDisabled == null || !m_pageDisabled.GetInvocationList ().Contains (value))
				m_pageDisabled += value;
		}
		remove
		{
			m_pageDisabled -= value;
		}
	}

	protected static UnityEngine.Object m_targetObject = null;
	
	#region Status management
	
	/// <summary>
	/// Written only inside this class; Status is the read-only public view.
	/// </summary>
	private static MENU_STATUS_t _menuStatus = MENU_STATUS_t.UNKNOW;
	
	private static MENU_STATUS_t m_menuStatus
	{
		get{return _menuStatus;}
		set{_menuStatus = value;}
	}
	
	public static MENU_STATUS_t Status
	{
		get{return m_menuStatus;}
	}
	
	#endregion
	
	public static float GlobalRatio
	{
		get{return m_ratio;}
	}
	
	/// <summary>
	/// The getter calls SetTargetObject(false) on an MEObject target on every read, before
	/// returning it; the setter calls SetTargetObject(true) on the new value.
	/// </summary>
	public static UnityEngine.Object TargetObject
	{
		get
		{
			if (m_targetObject != null && m_targetObject is MEObject
				)
				((MEObject)m_targetObject).SetTargetObject(false);
			return m_targetObject;
		}
		
		set
		{
			m_targetObject = value;
			
			if (m_targetObject is MEObject)
				((MEObject)m_targetObject).SetTargetObject(true);
		}
	}
	
	/// <summary>
	/// Minimum cooldown, in seconds, that a plain LockInputs call guarantees.
	/// </summary>
	private static float m_CoolDownTimer = 0.2f;
	private static float m_mouseCoolDown = 0f;
	
	/// <summary>
	/// True only once Update has brought the cooldown down to exactly 0; Update clamps it with
	/// Mathf.Max so it reaches 0 and does not go below.
	/// </summary>
	public static bool IsReady
	{
		get{ return m_mouseCoolDown == 0f; }
	}

	/// <summary>
	/// Raises the cooldown and never lowers it. With a cooldown of 0.05, LockInputs() gives 0.2;
	/// with 0.2, LockInputs(0.5f) gives 0.5; with 0.3, LockInputs() leaves 0.3.
	/// </summary>
	public static void LockInputs(float a_forceValue = 0f)
	{
		if ( a_forceValue > m_mouseCoolDown )
			m_mouseCoolDown = a_forceValue;
		else if (m_mouseCoolDown < m_CoolDownTimer )
			m_mouseCoolDown = m_CoolDownTimer ;
	}
	
	public static void BlockPageTransitions()
	{
		m_blockthisframe = true;
	}
		
	
	public static bool IsInit
	{
		get{ return m_initialized ; }
	}
	
	/// <summary>
	/// In edit mode an empty list is filled from active child pages; at runtime the list is
	/// returned as it is, filled by Start and RegisterPage.
	/// </summary>
	public List<MEPage> PageList 
	{
		get{
			
			if(!Application.isPlaying && m_pageList.Count == 0)
			{
				
				MEPage[] pages = gameObject.GetComponentsInChildren<MEPage>(false);
				m_pageList.AddRange(pages);
			}
			return m_pageList;

		}
	}
	
	private List<MEPage> m_pageList = new List<MEPage>();

	public static GUISkin GUISkin
	{
		get
		{
			// Falls back to the current GUI.skin and stores it, so later reads return that same
			// skin.
			if (Instance.m_skin == null)
				Instance.m_skin = GUI.skin;
			
			return Instance.m_skin;
		}
	}

	/// <summary>
	/// Finds or creates the GameObject named OBJECT_NAME and always reassigns m_instance, while
	/// Instance does this only when m_instance is null.
	/// </summary>
	public static MEMenu Check()
	{
		GameObject go = GameObject.Find( OBJECT_NAME );
		
		if ( go == null ) 
			go = new GameObject( OBJECT_NAME, typeof(MEMenu) );
		
		m_instance = go.GetComponent<MEMenu>();
		return m_instance;
	}
	
    //				GESTION DU RATIO 

    public static float ReferenceScreenDPI
    { 
        // Reads m_instance directly instead of Instance, so it relies on Awake, Check or Instance
        // having run first.
        get{ return m_instance.m_referenceScreenDPI;} 
    }

    public static float ReferenceScreenSize
    { 
        get { return m_instance.m_referenceScreenSize; } 
    }

    /// <summary>
    /// Fills the font-name map before anything else, creates the loaded-font cache, registers this
    /// as the instance and keeps the screen from sleeping.
    /// </summary>
    private void Awake()
	{
        if (this.tag != "MEMenu")
            this.tag = "MEMenu";
        onInitialisation();
        m_loadedFonts = new Dictionary<string, Font>();
        m_instance = this;
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
		if (m_skin != null)
		{
			CopyGUISkin(ref m_backUpSkin, m_skin);
		}
	}

	/// <summary>
	/// Returns the given font unchanged; the style argument has no effect on the result.
	/// </summary>
	public static Font TryMobileFont( Font a_font, MEFontStyle a_style )
	{
		return a_font ;

	}

	/// <summary>
	/// Changes the passed offset in place and returns that same object; each side is truncated
	/// toward zero, so left 5 at ratio 1.5 becomes 7.
	/// </summary>
	public RectOffset RectOffsetRatio( RectOffset a_rectOffset, float a_ratio )
	{
		a_rectOffset.left 	= (int)(a_rectOffset.left 	* a_ratio);
		a_rectOffset.right 	= (int)(a_rectOffset.right 	* a_ratio);
		a_rectOffset.top 	= (int)(a_rectOffset.top 	* a_ratio);
		a_rectOffset.bottom = (int)(a_rectOffset.bottom * a_ratio);
		
		return a_rectOffset;
	}
	
	/// <summary>
	/// Copies the style and picks a font tier from iPhone.generation: the first three generations
	/// checked get Low, iPad3Gen gets High, and all others get Medium, with a Bold variant for bold
	/// styles.
	/// </summary>
	private GUIStyle PrepareStyle( GUIStyle a_style, float a_ratio )
	{
		GUIStyle style 		= new GUIStyle( a_style );
		
        //				GESTION DU FONT SIZE
		if (iPhone.generation == iPhoneGeneration.iPhone || iPhone.generation == iPhoneGeneration.iPhone3G || iPhone.generation == iPhoneGeneration.iPhone3GS)
		{
			if (style.fontStyle == FontStyle.Bold)
				style.font = TryMobileFont(style.font, MEFontStyle.Bold_Low);
			else
				style.font = TryMobileFont(style.font, MEFontStyle.Low);
		}
		else if( iPhone.generation == iPhoneGeneration.iPad3Gen  )
		{
			if (style.fontStyle == FontStyle.Bold)
				style.font = TryMobileFont(style.font, MEFontStyle.Bold_High);
			else
				style.font = TryMobileFont(style.font, MEFontStyle.High);
		}
		else
		{
			if (style.fontStyle == FontStyle.Bold)
				style.font = TryMobileFont(style.font, MEFontStyle.Bold_Medium);
			else
				style.font = TryMobileFont(style.font, MEFontStyle.Medium);
		}
		
		// Padding and margin are scaled only before the first Init has finished; padding is scaled
		// only when it differs from the border on at least one side.
		if (!m_initialized)
		{
            //				GESTION DU PADDING FONTSIZE
			if (style.padding.left != style.border.left ||
				style.padding.right != style.border.right ||
				style.padding.top != style.border.top ||
				style.padding.bottom != style.border.bottom)
				style.padding		= RectOffsetRatio(a_style.padding, a_ratio);
			style.margin 		= RectOffsetRatio(a_style.margin, a_ratio);
		}
		
		return style;
	}

	private void Init()
	{
        // The ratio below compares the safe frame's diagonal at the reference DPI with the
        // reference screen size; for example, a diagonal of 16 against a size of 8 gives 2.
        m_safeFrame = MEUtilities.GetSafeFrame(m_referenceResolution);
		// Calcul du ratio
        m_ratio = (MEUtilities.GetScreenDiagonal(new Vector2(m_safeFrame.width, m_safeFrame.height), m_referenceScreenDPI) / m_referenceScreenSize);
        // A ratio of 0.3 is raised to 0.5 here.
        m_ratio = Mathf.Max(0.5f, m_ratio);
        // A ratio of 2 or more on a device whose reported DPI is below the reference DPI is reset
        // to 1, except in the editor.
        if (m_ratio >= 2 && !Application.isEditor && Screen.dpi < m_referenceScreenDPI) m_ratio = 1f;
		
		// The skin is prepared only on the first Init, even though UpdateWindow calls Init on
		// every frame that draws a popup.
		if (!m_initialized)
			Instance.PrepareGUISkin(ref m_skin);
		
		GUI.skin = GUISkin;
		
		m_screenCenter = MEUtilities.GetScreenCenter();
		
		// The string converts implicitly to the style of that name in the current skin, and its
		// fixed size is then scaled by the ratio.
		imageStyle = new GUIStyle("PopUp Image");
		
		imageStyle.fixedWidth *= m_ratio;
		imageStyle.fixedHeight *= m_ratio;
		
		m_initialized = true;
	}

	public GUISkin PrepareGUISkin( ref GUISkin a_skin )
	{
		return a_skin;
	}

	public static Vector2 m_referenceResolution = new Vector2(1024f, 768f);

	/// <summary>
	/// Reference diagonal in pixels divided by the DPI: 1024x768 has a diagonal of 1280, and 1280 /
	/// 160 = 8.
	/// </summary>
	public float m_referenceScreenSize { get { return m_referenceResolution.magnitude / m_referenceScreenDPI;} }
	
	private void Start()
	{
        // Rebuilds the list from the active child pages only, dropping anything RegisterPage added
        // before Start.
        PageList.Clear();
        MEPage[] pages = gameObject.GetComponentsInChildren<MEPage>(false);
        PageList.AddRange(pages);

        if (m_startPage == null)
			m_startPage = GetComponentInChildren<MEPage>().name;
        
		if (m_startPage != null)
		{
			m_menuStatus = MENU_STATUS_t.ACTIVE;
			GUIManager.GotoMenu ( m_startPage , 0 ) ;
		}	
		else
		{
			m_menuStatus = MENU_STATUS_t.UNKNOW;
		}
	}
	
	/// <summary>
	/// Builds a new GUISkin in place of whatever a_copy referred to; Array.Clone is shallow, so the
	/// custom styles array holds the same GUIStyle objects as the source.
	/// </summary>
	private void CopyGUISkin( ref GUISkin a_copy, GUISkin a_toCopy )
	{
		string name = a_copy != null ? a_copy.name : a_toCopy.name;
		a_copy = ScriptableObject.CreateInstance<GUISkin> ( ) ;
		
		a_copy.box				= a_toCopy.box;
		a_copy.button			= a_toCopy.button;
		a_copy.toggle			= a_toCopy.toggle;
		a_copy.label			= a_toCopy.label;
		a_copy.textField		= a_toCopy.textField;
		a_copy.textArea			= a_toCopy.textArea;
		a_copy.window			= a_toCopy.window;
		
		a_copy.horizontalSlider				= a_toCopy.horizontalSlider;
		a_copy.horizontalSliderThumb		= a_toCopy.horizontalSliderThumb;
		a_copy.verticalSlider				= a_toCopy.verticalSlider;
		a_copy.verticalSliderThumb			= a_toCopy.verticalSliderThumb;
		
		a_copy.horizontalScrollbar			= a_toCopy.horizontalScrollbar;
		a_copy.horizontalScrollbarThumb		= a_toCopy.horizontalScrollbarThumb;
		a_copy.horizontalScrollbarLeftButton = a_toCopy.horizontalScrollbarLeftButton;
		a_copy.horizontalScrollbarRightButton = a_toCopy.horizontalScrollbarRightButton;
		
		a_copy.verticalScrollbar			= a_toCopy.verticalScrollbar;
		a_copy.verticalScrollbarThumb		= a_toCopy.verticalScrollbarThumb;
		a_copy.verticalScrollbarUpButton	= a_toCopy.verticalScrollbarUpButton;
		a_copy.verticalScrollbarDownButton	= a_toCopy.verticalScrollbarDownButton;
		
		a_copy.scrollView		= a_toCopy.scrollView;
		
		a_copy.customStyles		= (GUIStyle[])a_toCopy.customStyles.Clone() ;
	}
	
	public void Update()
	{
        m_hideThisFrame = false;
        if (m_mouseCoolDown > 0)
		{
			// Counts the input cooldown down by the frame time, stopping at 0.
			m_mouseCoolDown = Mathf.Max (0f, m_mouseCoolDown - Time.deltaTime);
		}

		if (m_delayedPage != null && m_delayedPage.Count > 0)
		{
			// Iterates over a copy because removing entries from a Dictionary while enumerating it
			// throws.
			var dic = new Dictionary<float, MEPage>(m_delayedPage);
			foreach( KeyValuePair<float, MEPage> kvp in dic)
			{
				// A page keyed 12.5 opens on the first Update with Time.time at or past 12.5, and
				// its entry is removed first.
				if (Time.time >= kvp.Key)
				{
                    m_delayedPage.Remove(kvp.Key);
                    GUIManager.GotoMenu (kvp.Value) ;
				}
			}
		}
	}

	public static MEMenu Instance
	{
		get
		{
			if ( m_instance == null )
			{
				GameObject go = GameObject.Find( OBJECT_NAME );
				
				if ( go == null ) 
					go = new GameObject( OBJECT_NAME, typeof(MEMenu) );
				
				m_instance = go.GetComponent<MEMenu>();
			}
					
			return m_instance ;
		}
	}
	
	/// <summary>
	/// Returns the page's index; a page already in the list keeps its old index, and a null page
	/// gives -1.
	/// </summary>
	public static int RegisterPage( MEPage a_page )
	{
		if( a_page == null ) 
			return -1;
		
		if ( Instance.m_pageList.Contains( a_page ) )
			return Instance.m_pageList.IndexOf( a_page );
		else
		{
			Instance.m_pageList.Add( a_page );
			return Instance.m_pageList.Count - 1;
		}
	}
	
	public static MEPage pageActive
	{
		get{ return Instance.m_pageActive; }
	}

    /// <summary>
    /// Does nothing when no page is active; otherwise it deactivates the page, drops queued delayed
    /// pages and sends the unload event before clearing the page reference.
    /// </summary>
    public static void CloseCurrentMenu()
    {
        if (Instance.m_pageActive != null)
        {
            Instance.m_pageActive.Desactive();
            AddPreviousPage(Instance.m_pageActive);
            m_delayedPage.Clear();
            if (Instance.OnPageUnload != null) Instance.OnPageUnload(Instance.m_pageActive.name);
            m_menuStatus = MENU_STATUS_t.UNKNOW;
            Instance.m_pageActive = null;
        }
    }

    /// <summary>
    /// Turns the page into its GUIConstants menu type and hands that to the other overload.
    /// </summary>
    public static void AddPreviousPage(MEPage page)
    {
        if (page != null)
        {
            AddPreviousPage(GUIConstants.GetMenuType(page));
        }
    }

    public static void AddPreviousPage(GUIConstants.MenuType typePage)
    {

    }

	public static void GotoMenuMorphee( int a_pageId  )
	{
        // Ids at or above the page count are ignored.
        if (a_pageId < Instance.m_pageList.Count)
        {
            GotoMenuMorphee(Instance.m_pageList[a_pageId]);
        }
	}
    
	public static void GotoMenuMorphee( string a_name )
	{
        // Unknown names are ignored without a warning, unlike GotoPageMorpheeNamed.
        MEPage page = GetPage(a_name);
        if (page != null)
        {
            GotoMenuMorphee(page);
        }
	}

	/// <summary>
	/// Switches the active page. When the old page fades out, the new one is not activated here;
	/// FadeOutCompleted activates it once the fade ends.
	/// </summary>
	public static void GotoMenuMorphee( MEPage a_page )
	{

		// Asking for the page that is already active is a no-op, so load and unload events do not
		// fire for it.
		if (a_page == null || a_page == Instance.m_pageActive)
			return;
	
		if(m_blockthisframe)
		{
			Debug.LogWarning("No page change this frame") ;
			return ;
		}
		
		if (Instance.m_pageActive != null)
		{
			if (Instance.m_pageActive.HasFade)
			{
				m_menuStatus = MENU_STATUS_t.FADEOUT;
				Instance.m_pageActive.StartFadeOut();
			}
			else
				Instance.m_pageActive.Desactive();
            
            AddPreviousPage(Instance.m_pageActive);
		}
        // Any page switch cancels the pages still waiting in the delayed queue.
        m_delayedPage.Clear();
        // Must run before m_pageActive is reassigned, so handlers receive the old page's name.
        if (Instance.OnPageUnload != null && Instance.m_pageActive != null) Instance.OnPageUnload(Instance.m_pageActive.name);
		
		Instance.m_pageActive = a_page;
		
		// The status check also covers a FADEOUT left over from an earlier fade that has not
		// finished yet.
		if (m_menuStatus != MENU_STATUS_t.FADEOUT)
			a_page.Active();
		
		// Each page chooses whether game input stays locked while it is shown.
		if (a_page.m_lockInput)
			MEInput.GUILockInputs();
		else
			MEInput.GUIUnlockInputs();
		
		LockInputs();

        if (Instance.OnPageLoad != null) Instance.OnPageLoad(Instance.m_pageActive.name);
	}
	
	/// <summary>
	/// Applies the page's input lock at once but only queues the page, at Time.time + delay: a call
	/// at time 10 with a delay of 2 opens it at 12. A later page switch or CloseCurrentMenu cancels
	/// it.
	/// </summary>
	public static void GotoPageMorphee( MEPage a_page, float a_delay )
	{
		if (a_page.m_lockInput)
			MEInput.GUILockInputs();
		else
			MEInput.GUIUnlockInputs();
		
		LockInputs();

        float key = Time.time + a_delay;

        m_delayedPage[key] = a_page;
	}

	public void GotoPageMorpheeNamed( string a_string )
	{
		MEPage page = GetPage( a_string );
		if (page != null)
			GotoMenuMorphee( page );
		else
			Debug.LogWarning("Unable to find " + a_string + " page");
	}
	
	/// <summary>
	/// Matches on the GameObject name and returns the first match, or null.
	/// </summary>
	public static MEPage GetPage( string a_name )
	{
        return Instance.PageList.Find(page => page.name == a_name);
	}
	
	public static void GoBackPage()
	{
		GUIManager.GoBackMenu();
	}

	/**@ brief : Register the page as a valid back page.
	 **/
	public static void AddBackPage( GUIConstants.MenuType a_page )
	{
		AddPreviousPage( a_page );
	}
	
	/// <summary>
	/// Reports whether a screen point is over menu UI. A shown popup or a fade in progress counts
	/// as covering the whole screen.
	/// </summary>
	public bool TestGUIElements(Vector2 a_position)
	{
		if (Status == MENU_STATUS_t.POPUP)
			return true;
		
		if (m_pageActive != null && m_menuStatus != MENU_STATUS_t.DISABLED)
		{
			if (m_menuStatus == MENU_STATUS_t.FADEIN
				|| m_menuStatus == MENU_STATUS_t.FADEOUT)
				return true;
					
			Vector2 resolution	= MEUtilities.GetResolution();
			// Input positions count y from the bottom and GUI rects count from the top; with a
			// height of 768, y 700 becomes 68.
			a_position.y		= resolution.y - a_position.y;
					
			foreach(MEGUIElement guiElement in m_pageActive.m_elementsList)
			{
				if (guiElement.rect.Contains(a_position))
					return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Spreads the children 10 units apart around the centre, then asks each of them to update its
	/// own hierarchy.
	/// </summary>
	public void UpdateHierarchy()
	{
		if (transform.childCount > 0)
		{
			int gap = 10;
			int yOffset = 0;
			
			for ( int i = 0; i < transform.childCount; i++ )
			{
				var child = transform.GetChild(i);
				// Integer division sets the offsets: with 4 children, i - 2 gives -20, -10, 0 and
				// 10.
				child.localPosition = transform.position + new Vector3((i - transform.childCount / 2) * gap, yOffset, 0);
			}
		}
		
		for ( int i = 0; i < transform.childCount; i++ )
		{
			transform.GetChild(i).SendMessage("UpdateHierarchy", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	#region Animations Functions
	
	public void StartFadeIn()
	{
		m_menuStatus = MENU_STATUS_t.FADEIN;
	}
	
	public void ActivePage()
	{
		m_menuStatus = MENU_STATUS_t.ACTIVE;
	}
	
	public void FadeInCompleted()
	{
		m_menuStatus = MENU_STATUS_t.ACTIVE;
	}
	
	/// <summary>
	/// Ends a fade-out: it deactivates the page that GUIManager reports as previous (looked up by
	/// name) and activates the page that GotoMenuMorphee chose.
	/// </summary>
	public void FadeOutCompleted()
	{
		if (m_pageActive != null)
		{
			m_menuStatus = MENU_STATUS_t.FADEIN;
            GetPage(GUIManager.GetPreviousMenu().ToString()).Desactive();
			Instance.m_pageActive.Active();
		}
		else
		{
			m_menuStatus = MENU_STATUS_t.UNKNOW;
		}
	}
	
	#endregion
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once for each GUI event, so the transition
	/// block lasts only until the next call.
	/// </summary>
	private void OnGUI()
	{
		m_blockthisframe = false ;
		
		if (!m_initialized)
			Init();
		
		if (m_reinitGuiskin)
		{
			ChangeMainFontTrigger();
		}
		
		GUI.color		= Color.white;
		
		DisplayPopUp();
    }

    //				GESTION DES POPUPS

    public static List<MEPopup> m_popupList = new List<MEPopup>();

    /// <summary>
    /// Flags of the popup types that may be shown; a type counts as allowed only when all of its
    /// bits are set here.
    /// </summary>
    protected MEPopupType m_allowedPopupTypes = MEPopupType.Alert | MEPopupType.Confirm | MEPopupType.Transition | MEPopupType.Notif | MEPopupType.Load;

    public void ShowPopupTransition(MEPage a_page, string a_description)
    {
        if (m_popupList != null)
        {
            // Closes every queued transition popup before showing a new one; ToArray is needed
            // because ClosePopup removes from the list.
            foreach (MEPopup popup in m_popupList.ToArray())
            {
                if (popup.type == MEPopupType.Transition)
                {
                    ClosePopup(popup);
                }
            }
        }
        ShowPopupTransition(a_page, a_description, null);
    }

    public void ShowPopupTransition(MEPage a_page, string a_description, Texture a_image)
    {
        if (a_page != null)
        {
            MEAction action = new MEAction();
            action.component = GUIManager.Instance;
            // Looks up the GotoMenu overload taking (MEPage, int) by reflection, so that closing
            // the popup can open the page with 0.
            action.method = GUIManager.Instance.GetType().GetMethod("GotoMenu", new Type[] { typeof(MEPage), typeof(int) });
            action.AddParamValue(typeof(MEPage), a_page);
            action.AddParamValue(typeof(int), 0);
            // The message is looked up as "txt_" plus the description, so "loading" becomes
            // "txt_loading".
            AddPopup(a_page.GetPageTitle(), UTextManager.GetText("txt_" + a_description), MEPopupType.Transition, action, a_image);
        }
    }
    public static void ClosePopup()
    {
        if (m_popupList.Count > 0)
            ClosePopup(m_popupList[0]);
    }

	/// <summary>
	/// Sets the status to ACTIVE, then back to POPUP if the new head is allowed and is not a Notif.
	/// Removing a popup that is not in the list changes nothing else.
	/// </summary>
	public static void ClosePopup( MEPopup popup, bool a_execute = false)
	{
        m_menuStatus = MENU_STATUS_t.ACTIVE;
		
		LockInputs();
		
		if(a_execute && popup.action != null)
			popup.action.ExecuteMethod();
		
		m_popupList.Remove(popup);
		if (m_popupList.Count > 0 && IsAllowedPopUpType(m_popupList[0].type) && m_popupList[0].type != MEPopupType.Notif)
			m_menuStatus = MENU_STATUS_t.POPUP;

        if (Instance.OnPopupUnActive != null) Instance.OnPopupUnActive();
	}
    
    /// <summary>
    /// Waits until the end of the frame before closing; it has to be started with StartCoroutine to
    /// run.
    /// </summary>
    public IEnumerator ClosePopupSafe(MEPopup popup, bool a_execute = false)
    {
        yield return new WaitForEndOfFrame();
        ClosePopup(popup, a_execute);
    }
    
    public static bool IsPopUpActive()
    {
        return m_popupList.Count > 0;    
    }
    
    public static bool isTutoActive()
    {
        return m_popupList.Count > 0 ? m_popupList[0].type == MEPopupType.Tuto : false;
    }

    /// <summary>
    /// Each AddPopup overload first offers the popup to GUIManager.OpenPopup; when that returns
    /// true, nothing is queued here and null is returned, so callers must handle null.
    /// </summary>
    public static MEPopup AddPopup(string a_title, string a_message, MEPopupType a_type, MEAction a_action = null, Texture a_image = null, GUISkin a_skin = null, float displayTime = 0, params GUILayoutOption[] a_layoutOptions)
    {
        PopupBase.PopupConfig popupConfig = new PopupBase.PopupConfig();
        popupConfig.SetText("Title", a_title);
        popupConfig.SetText("Message", a_message);
        popupConfig.OnClose = a_action;
        popupConfig.OnAnswer = null;
        popupConfig.displayTime = displayTime;
        if (GUIManager.OpenPopup(a_type, false, popupConfig))
        {
            return null;
        }

        MEPopup popup = new MEPopup(a_type, a_title, a_message, a_action, a_image, a_skin, displayTime, a_layoutOptions);
        return AddPopup(popup);
    }

    /// <summary>
    /// The Optional and DefaultParameterValue attributes let callers leave out the middle
    /// parameters. The answer callback goes both into the config and onto the queued popup.
    /// </summary>
    public static MEPopup AddPopup(string a_title, string a_message, MEPopupType a_type, Action<bool> a_OnAnswer, [Optional][DefaultParameterValue(null)] MEAction a_action, [Optional][DefaultParameterValue(null)] Texture a_image, [Optional][DefaultParameterValue(null)] GUISkin a_skin, [Optional][DefaultParameterValue(0f)] float displayTime, [Optional][DefaultParameterValue(TutoType.NONE)] TutoType a_tutoType, int a_tutoSlideID = -1, params GUILayoutOption[] a_layoutOptions)
    {
        PopupBase.PopupConfig popupConfig = new PopupBase.PopupConfig();
        popupConfig.SetText("Title", a_title);
        popupConfig.SetText("Message", a_message);
        popupConfig.OnClose = a_action;
        popupConfig.OnAnswer = a_OnAnswer;
        popupConfig.displayTime = displayTime;
        if (GUIManager.OpenPopup(a_type, false, popupConfig))
        {
            return null;
        }

        MEPopup popup = new MEPopup(a_type, a_title, a_message, a_action, a_image, a_skin, displayTime, a_tutoType, a_tutoSlideID, a_layoutOptions);
        popup.addACallBackOnClosePopup(a_OnAnswer);
        return AddPopup(popup);
    }

    public static MEPopup AddPopup(Rect a_rect, string a_title, string a_message, MEPopupType a_type, Action<bool> a_OnAnswer, MEAction a_action = null, Texture a_image = null, GUISkin a_skin = null, float displayTime = 0, params GUILayoutOption[] a_layoutOptions)
    {
        PopupBase.PopupConfig popupConfig = new PopupBase.PopupConfig();
        popupConfig.SetText("Title", a_title);
        popupConfig.SetText("Message", a_message);
        popupConfig.OnClose = a_action;
        popupConfig.OnAnswer = a_OnAnswer;
        popupConfig.displayTime = displayTime;
        if (GUIManager.OpenPopup(a_type, false, popupConfig))
        {
            return null;
        }

        MEPopup popup = new MEPopup(a_rect, a_type, a_title, a_message, a_action, a_image, a_skin, displayTime, a_layoutOptions);
        popup.addACallBackOnClosePopup(a_OnAnswer);
        return AddPopup(popup);
    }

    /// <summary>
    /// The popup's body is drawn by the given callback, so the config's message is left empty.
    /// </summary>
    public static MEPopup AddPopup(string a_title, Action<Rect> a_drawGUI, MEPopupType a_type, Action<bool> a_OnAnswer, MEAction a_action = null, Texture a_image = null, GUISkin a_skin = null, float displayTime = 0, params GUILayoutOption[] a_layoutOptions)
    {
        PopupBase.PopupConfig popupConfig = new PopupBase.PopupConfig();
        popupConfig.SetText("Title", a_title);
        popupConfig.SetText("Message", string.Empty);
        popupConfig.OnClose = a_action;
        popupConfig.OnAnswer = a_OnAnswer;
        popupConfig.displayTime = displayTime;
        if (GUIManager.OpenPopup(a_type, false, popupConfig))
        {
            return null;
        }

		MEPopup popup = new MEPopup(a_type, a_title, a_drawGUI, a_action, a_image, a_skin, displayTime, a_layoutOptions);
        popup.addACallBackOnClosePopup(a_OnAnswer);
		return AddPopup(popup);
    }

	/// <summary>
	/// When the queue is empty, the popup becomes its head. Otherwise it is put before the first
	/// queued popup whose type is not allowed, or appended at the end. Only the first two cases can
	/// switch the status to POPUP.
	/// </summary>
	public static MEPopup AddPopup( MEPopup newPopup  )
	{	    
        if (newPopup == null)
            return null;
            
		bool isPopUp		= true;
        bool mustBeAdded    = false;
		
		if (m_popupList.Count > 0)
		{
			foreach( MEPopup popup in m_popupList)
			{
				// With [Alert] queued and Alert disallowed, adding a Confirm inserts it at index
				// 0, so the Confirm is shown first.
				if ((popup.type & m_instance.m_allowedPopupTypes) != popup.type)
				{
				    Debug.LogError("Insert");
                    m_popupList.Insert(m_popupList.IndexOf(popup), newPopup);
					isPopUp			= false;
                    mustBeAdded     = true;
					// The loop breaks right after the insert, so the enumerator never steps over
					// the changed list, which would throw.
					break;
				}
			}
		}
		else
		{
			isPopUp				= false;
            mustBeAdded = true;
			m_popupList.Add( newPopup );
        
            
        }
        
        if (!mustBeAdded)
        {
            m_popupList.Add(newPopup);
            mustBeAdded = true;
        }

		if (!isPopUp)
		{
			if (IsAllowedPopUpType(newPopup.type) && newPopup.type != MEPopupType.Notif)
			{
				m_menuStatus	= MENU_STATUS_t.POPUP;
				LockInputs();
			}
		}

		// The popup sound plays for every popup added here, whether it is shown or only queued.
		if (MESound.Instance.m_popUpSound != null)
		{
			MESound.PlayOneShot(MESound.Instance.m_popUpSound, 1f);
		}

        Instance.OnPopupActive();
		return newPopup;
	}
	
	public static void ReplaceTutoFromContainer(Rect a_container)
	{
		if(isTutoActive() && m_popupList[0].rect != a_container)
		{
			m_popupList[0].rect = a_container;
		}
	}

	/// <summary>
	/// After the optional answer callback, it closes the head with its MEAction executed and raises
	/// the cooldown to at least 0.5 seconds.
	/// </summary>
	public static void RemoveCurrentPopup( bool a_executeCallBack = false, bool a_answer = true )
	{
        // The callback runs before the popup closes, and only when there is a popup.
        if (a_executeCallBack && m_popupList.Count > 0)
            m_popupList[0].onAnswerAction(a_answer);
		if (m_popupList.Count > 0)
			ClosePopup( m_popupList[0], true );
		LockInputs(0.5f);
	}

    public static void RemovePopup(string a_title, bool forceIfDisplayed = false )
    {
        // Bulky popups are known by type: the loading title names the Load popup.
        GUIManager.ClosePopup(a_title == UTextManager.GetText("txt__Loading") ? MEPopupType.Load.ToString() : a_title);
		// Titles match by substring, so "Save" also picks up "Save failed".
		List<MEPopup> popupsFound  = m_popupList.FindAll(popup => popup.title.text.Contains(a_title));

		foreach (MEPopup popup in popupsFound)
		{
            // The popup that is shown is closed only when forced; popups waiting in the queue are
            // always closed.
            if (forceIfDisplayed || !IsDisplayed(popup))
			    ClosePopup(popup, true);
		}
        // This fires even when nothing matched, and on top of the calls made by ClosePopup.
        if (Instance.OnPopupUnActive != null) Instance.OnPopupUnActive();
    }
	
	/// <summary>
	/// Renvoit la première popup de la liste correspondante au titre donné
	/// </summary>
	/// <param name="a_title">Title of the popup to search</param>
	/// <returns>The first popup found with the given title, or null if none are found</returns> 
	public static MEPopup GetPopup(string a_title)
	{
		// Unlike RemovePopup, this compares the whole title text.
		return m_popupList.Find(popup => popup.title.text == a_title);
	}
	
	/// <summary>
	/// TutoType.ALL matches any tutorial type and a negative a_nb matches any slide; (ALL, -1) is
	/// true whenever a tutorial popup is at the head.
	/// </summary>
	public static bool isThisTutoSlide( TutoType a_type, int a_nb )
	{
		if (isTutoActive())
		{
			return (a_type == TutoType.ALL || a_type == m_popupList[0].m_tutoType) && (a_nb < 0 || a_nb == m_popupList[0].m_tutoSlideID);
		}
		
		return false;
	}

	/// <summary>
	/// Only the head of the queue counts as displayed.
	/// </summary>
	public static bool IsDisplayed( MEPopup a_popup )
	{
		if (m_popupList.Count == 0)
			return false;
		
		if (!m_popupList.Contains(a_popup))
			return false;
		
		if (m_popupList.IndexOf(a_popup) != 0)
			return false;
		
		return true;
	}
	
	public static int GetPopupIndex( MEPopup a_popup )
	{
		return m_popupList.IndexOf(a_popup) ;
	}
	
	public static void ReplacePopup( MEPopup popup, int a_index )
	{
        if (m_popupList.Count > 0 && a_index < m_popupList.Count)
        {
            m_popupList[a_index] = popup;
        }
	}



	/// <summary>
	/// Draws only the head popup. A head in the Closing state is dropped first, one per call, and a
	/// head whose type is not allowed stays queued without being drawn.
	/// </summary>
	public void DisplayPopUp()
	{
		if (m_hideThisFrame) return;

		if (m_popupList.Count > 0)
		{
			if (m_popupList[0].state == MEPopupState.Closing)
			{
				m_popupList.RemoveAt(0);
                if (m_popupList.Count == 0)
                    return ;
			}

			MEPopup window = m_popupList[0];
			if ((window.type & m_allowedPopupTypes) == window.type)
			{
				UpdateWindow(ref window);
				
				Vector2 screenCenter = MEUtilities.GetScreenCenter();
				
				Rect popupSave = new Rect (screenCenter.x - (window.rect.width / 2),
				                           screenCenter.y - (window.rect.height / 2),
				                           window.rect.width,
				                           window.rect.height);
				
				if (window.skin != null)
				{
					// GUILayout.Window passes window.id to DisplayPopup, which uses it as an index
					// into the queue.
					popupSave = GUILayout.Window(window.id, window.rect, DisplayPopup, string.Empty, window.skin.window, m_guiLayoutOptions);
				}
				else
				{
					popupSave = GUILayout.Window(window.id, window.rect, DisplayPopup, string.Empty, m_guiLayoutOptions);
				}

				// Writes the window, possibly changed by UpdateWindow, back into the head slot.
				m_popupList[0] = window;
			}
		}
	}
	
	public static void DisallowPopUpType( MEPopupType a_type )
	{
		// XOR clears the bits only because the type is checked to be fully allowed first; on a
		// disallowed type it would set them instead. Alert|Confirm minus Alert leaves Confirm.
		if (IsAllowedPopUpType(a_type))
			m_instance.m_allowedPopupTypes ^= a_type;
	}
	
	public static void AllowPopUpType( MEPopupType a_type )
	{
		m_instance.m_allowedPopupTypes |= a_type;
		// When the newly allowed type is at the head and is not a Notif, the menu enters POPUP
		// status at once.
		if (m_popupList.Count > 0 && m_popupList[0].type == a_type)
			if (IsAllowedPopUpType(a_type) && a_type != MEPopupType.Notif)
				m_menuStatus = MENU_STATUS_t.POPUP;
	}

	public static bool IsAllowedPopUpType( MEPopupType a_type )
	{
		return (m_instance.m_allowedPopupTypes & a_type) == a_type;
	}
	
	private GUILayoutOption[] m_guiLayoutOptions = new GUILayoutOption[3];
	
	/// <summary>
	/// Met à jour la fenetre en prennant en compte le ratio
	/// </summary>
	/// <param name="window">Window.</param>
	private void UpdateWindow( ref MEPopup window )
	{
		// Runs Init again on every frame that draws a popup, so the safe frame and ratio follow
		// the current screen.
		Init();
		
		// With a safe frame 1000 wide, popups are 100 to 800 wide; the minimum height is 10% of
		// the safe frame height.
		m_guiLayoutOptions[0] = GUILayout.MinWidth(m_safeFrame.width * 0.1f) ;
		m_guiLayoutOptions[1] = GUILayout.MaxWidth(m_safeFrame.width * 0.8f) ;
		m_guiLayoutOptions[2] = GUILayout.MinHeight(m_safeFrame.height * 0.1f) ;
		
		if (!window.ready)
		{
			
			// A popup whose width is still 0 is parked at the bottom-right screen corner until a
			// later frame finds a width and marks it ready.
			if (window.rect.width == 0)
			{
				window.rect.x = Screen.width;
				window.rect.y = Screen.height;
			}
			else
				window.ready = true;
		}
	}
	
	private GUIStyle imageStyle = new GUIStyle();

	private void DisplayPopup( int a_id )
	{
		// Ids outside the queue bounds draw nothing.
		if (a_id < 0 || a_id >= m_popupList.Count)
			return;

		m_popupList[a_id].MyOnGUI() ;
	}
	
	public string GetMenuStatus()
	{
		return m_menuStatus.ToString();
	}

    public static Dictionary<string, string> formData
    {
        get
        {
            return Instance.m_formData;
        }
        set
        {
            Instance.m_formData = value;
        }
    }

    //################################################
    //               EVENT

    public delegate void EventHandler(MEPage p);

	private event EventHandler m_pageDisabled;
    public void CallPageDisabledEvent(MEPage a_page)
    {
        // Copying the delegate first keeps the null check and the call on the same invocation
        // list.
        EventHandler tmp = m_pageDisabled;
        if (tmp != null)
        {
            tmp(a_page);
        }
    }

    public AnimationCurve m_fadeInCurve = new AnimationCurve();
    public AnimationCurve m_fadeOutCurve = new AnimationCurve();

    /// <summary>
    /// Created in Awake and keyed by base font name plus tier suffix; isLoaded stores each font
    /// under its regular and Bold keys.
    /// </summary>
    public static Dictionary<string, Font> m_loadedFonts;

    
#region BUNDLE MANAGER
    //Multi langues
    protected string m_bundleName;
    /// <summary>
    /// Language key chosen by ChangeMainFont or ReinitFont; isLoaded looks it up in m_fontsNames,
    /// so it has to be one of the keys added there.
    /// </summary>
    protected string m_bundle_name;
    protected Dictionary<string, string> m_fontsNames;
    protected string m_font_name;
    
    public Dictionary<string, string> m_formData = new Dictionary<string, string>();
    
    public int m_defaultFontSize = 16;
    public int m_referenceScreenDPI = 160;
    
    public List<FontSize> m_fontSizes = new List<FontSize>();
    public static List<FontSize> FontSizes { get { return Instance.m_fontSizes; } set { Instance.m_fontSizes = value; } }
    
    /// <summary>
    /// Returns 0 when no entry has that name.
    /// </summary>
    public static int GetFontSize(string a_fontName)
    {
        FontSize f = FontSizes.Find(a_fontSize => a_fontSize.name == a_fontName );
        if (f != null) return f.size;
        return 0;
    }
    
    
    
    
    //Chargement du Bundle;
    protected bool m_loaded;
    protected AssetBundle m_bundle;
    protected bool m_startLoaded;
    
    /// <summary>
    /// Builds a fresh map from language names to base font names; the last seven languages all
    /// share one font.
    /// </summary>
    public void onInitialisation()
    {
        m_fontsNames = new Dictionary<string, string>();
        m_fontsNames.Add(LANGUAGES.JAP.ToString(), "epgyosho_jap");
        m_fontsNames.Add(LANGUAGES.KOR.ToString(), "MALGUN_Korean");
        m_fontsNames.Add(LANGUAGES.CHI.ToString(), "wts11_CHI");
        m_fontsNames.Add(LANGUAGES.RUS.ToString(), "xsuni_russian");
            
        m_fontsNames.Add(LANGUAGES.AUTO.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.DE.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.FR.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.ES.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.IT.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.PT.ToString(), "BradBunR");
        m_fontsNames.Add(LANGUAGES.DUT.ToString(), "BradBunR");

    }
    

    internal static bool StatusClickable(bool a_elementTuto)
    {
        // && binds tighter than ||, so this is ACTIVE, or POPUP with a tutorial at the head and a
        // tutorial element.
        return Status == MENU_STATUS_t.ACTIVE || Status == MENU_STATUS_t.POPUP && isTutoActive() && a_elementTuto;
    }
    
    /// <summary>
    /// Clears the flag first, so OnGUI runs this only once for each font change.
    /// </summary>
    internal static void ChangeMainFontTrigger()
    {
        Instance.m_reinitGuiskin = false;
        Instance.PrepareGUISkin(ref Instance.m_skin);
        Instance.StartCoroutine(Instance.updateLanguageThread());
    }

    /// <summary>
    /// Swaps the language key, unloads the current bundle and starts loading the new one.
    /// </summary>
    internal static void ChangeMainFont(string a_font_name)
    {
        Instance.m_bundle_name = a_font_name;
        Instance.unloadBundle();
        Instance.loadFromBundle();
    }
    IEnumerator updateLanguageThread()
    {
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// Does not load anything itself; the flag makes the next OnGUI run ChangeMainFontTrigger.
    /// </summary>
    internal static void ReinitFont()
    {
        Instance.m_bundle_name = LANGUAGES.AUTO.ToString();
        Instance.unloadBundle();
        Instance.m_reinitGuiskin = true;
    }
    public void loadFromBundle()
    {
        m_bundle = null;
        // The name is the language key plus a tier and a platform suffix, so "DE" on a Medium-tier
        // Android device becomes "DE_Medium_Android".
        m_bundleName = "" + m_bundle_name;

        if (iPhone.generation == iPhoneGeneration.iPhone || iPhone.generation == iPhoneGeneration.iPhone3G || iPhone.generation == iPhoneGeneration.iPhone3GS)
            m_bundleName += "_Low";
        else if (iPhone.generation == iPhoneGeneration.iPad3Gen)
            m_bundleName += "_High";
        else
            m_bundleName += "_Medium";

        if (Application.platform == RuntimePlatform.Android)
            m_bundleName += "_Android";
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
            m_bundleName += "_IOS";
        else if (Application.platform == RuntimePlatform.WindowsWebPlayer || Application.platform == RuntimePlatform.OSXWebPlayer || Application.isWebPlayer)
            m_bundleName += "_WebPlayer";
        else
            m_bundleName += "_WebPlayer";



        // Only marks loading as started; CheckLoadedBundle then polls isLoaded until the bundle
        // exists.
        m_startLoaded = true;
        StartCoroutine(CheckLoadedBundle());
    }

    public bool isLoaded()
    {
        if (m_loaded)
        {
            return true;
        }
        else if (m_startLoaded)
        {
            // Asks the bundle manager for the bundle on each poll; it stays not loaded while that
            // returns null.
            m_bundle = MEBundleManager.Instance.GetAssetBundle(m_bundleName);
            if (m_bundle != null)
            {
                m_loaded = true;
                
                m_font_name = m_fontsNames[m_bundle_name];
                Font a_font;
                if (iPhone.generation == iPhoneGeneration.iPhone || iPhone.generation == iPhoneGeneration.iPhone3G || iPhone.generation == iPhoneGeneration.iPhone3GS)
                {
                    a_font = m_bundle.Load(m_font_name + "_Low", typeof(Font)) as Font;
                    // One font file serves both the regular and Bold keys; Dictionary.Add throws
                    // if a key is already there, which is why unloadBundle replaces the cache.
                    m_loadedFonts.Add(m_font_name + "_Bold_Low", a_font);
                    m_loadedFonts.Add(m_font_name + "_Low", a_font);
                }
                else if (iPhone.generation == iPhoneGeneration.iPad3Gen)
                {
                    a_font = m_bundle.Load(m_font_name + "_High", typeof(Font)) as Font;
                    m_loadedFonts.Add(m_font_name + "_Bold_High", a_font);
                    m_loadedFonts.Add(m_font_name + "_High", a_font);
                }
                else
                {
                    a_font = m_bundle.Load(m_font_name + "_Medium", typeof(Font)) as Font;
                    m_loadedFonts.Add(m_font_name + "_Bold_Medium", a_font);
                    m_loadedFonts.Add(m_font_name + "_Medium", a_font);
                }
                // Makes the next OnGUI rebuild the skin with the new fonts.
                Instance.m_reinitGuiskin = true;
                return true;
            }
        }

        return false;
    }

    public bool isStartedLoaded()
    {
        return m_startLoaded;
    }
    
    public void unloadBundle()
    {
        // Returns early unless a load has completed, so a load still in progress keeps
        // m_startLoaded set.
        if (!m_loaded)
            return;
        
        m_loaded = false;
        m_startLoaded = false;
        
        m_loadedFonts.Clear();
        m_loadedFonts = new Dictionary<string, Font>();
        
        MEBundleManager.UnloadBundle(m_bundleName, true);
    }

    public bool isDebugMode()
    {
        return Debug.isDebugBuild;
    }

    public IEnumerator CheckLoadedBundle()
    {

        // Polls once per second until a load completes; both branches wait the same second.
        while (!Instance.m_loaded)
        {
            if (Instance.isLoaded())
            {

                yield return new WaitForSeconds(1f);
            }
            else
                yield return new WaitForSeconds(1f);
        }
        yield break;
    }

    
    #endregion
}
