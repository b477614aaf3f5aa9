/*
 * Provides the base for one screen. The manager adds the screen's component to an empty object,
 * then calls SetParams and Init. Init takes the graphic view from the shared InterfaceView
 * hierarchy or instantiates a Resources prefab, then runs the subclass hooks and wires the
 * buttons. Visibility is pushed to the movie clip, grey plane and mall button through one private
 * property. A screen may own one child screen, and closing is routed through a message to the
 * manager, which destroys the object and so triggers the cleanup in OnDestroy.
 */
using UnityEngine;

public abstract class InterfaceBase : GUIElemBase
{
	private const string BTN_CLOSE = "btn_close";
	
	public bool CanBeRefresh = true;
	
	public InterfaceManager interfaceManager;
	public bool isClosing;
	
	protected string m_assetName = string.Empty;
	
	protected int m_interfaceID = -1;	
	
	protected bool m_visible = false;	
	
	protected Color _customBackgroundColor = Color.black;
	
	protected GameObject m_graphicView = null;	
			
	private GameObject m_planeGrey = null;	
	private Texture2D m_textureGrey = null;
	
	private GUIButton m_mallBtn = null;	
		
	protected bool m_showGreyPlane = false;	
	protected bool m_OcultBackGround = false;	
	
	protected InterfaceBase m_interfaceParent = null;
	protected InterfaceBase m_interfaceChild = null;
	
	public bool isNextOnClose = false;

	private bool m_bOpenedWithView = false;


	/// <summary>
	/// Because visible starts false, a freshly built screen stays hidden until the manager calls
	/// Show.
	/// </summary>
	public InterfaceBase (int _interfaceID, string _strAssetName, GUIManager.GUI_ELEM_TYPE _elemType = GUIManager.GUI_ELEM_TYPE.NONE) : base(_elemType)
	{
		visible = false;
		m_showGreyPlane = true;

		m_assetName = _strAssetName;
		
		SetInterfaceID(_interfaceID);	
	}	
	
	public virtual string name
	{
		get
		{
			return m_interfaceID.ToString();
		}
	}

	public int interfaceID
	{
		get
		{
			return m_interfaceID;
		}
	}
	
	public virtual void SetInterfaceID(int _interfaceID)
	{
		m_interfaceID = _interfaceID;
	}

	public abstract void SetParams(params object[] _parameters);

	public void Awake ()
	{
	}
	
	protected abstract void InitInterface ();
	
	protected virtual void EndInitInterface ()
	{		
	}
	
	protected virtual void InitMusic ()
	{
	}

	public virtual void Show ()
	{
		visible = true;
		
		PickingContext.instance.Refresh ();
	}

	public virtual void Hide ()
	{
		visible = false;
		
		PickingContext.instance.Refresh ();
	}

	/// <summary>
	/// The setter updates only the pieces that already exist, and Init reapplies m_visible once the
	/// movie clip is known.
	/// </summary>
	private bool visible {
		get {
			return m_visible;
		}set {
			m_visible = value;
			if (guiMovieClip != null) {
				guiMovieClip.Visible = m_visible;
			}
			if (m_planeGrey != null) {
				m_planeGrey.SetActive (m_visible);
			}
			if (m_mallBtn != null) {
				m_mallBtn.Visible = m_visible;
			}
		}
	}	

	protected GameObject graphicView 
	{
		get
		{
			return m_graphicView;
		}	
		set
		{
			m_graphicView = value;
		}
	}

	/// <summary>
	/// m_bOpenedWithView decides the cleanup: a view borrowed from InterfaceView is released
	/// through CloseView so its open count drops, while a prefab instance is destroyed outright.
	/// </summary>
	public override void OnDestroy ()
	{
		base.OnDestroy ();
		
		CloseInterfaceChild ();

		if (m_interfaceParent != null) {
			m_interfaceParent.OnChildClose (this);
		}		

		Destroy(m_planeGrey);
		m_planeGrey = null;
		Destroy(m_textureGrey);
		m_textureGrey = null;

		if (m_bOpenedWithView) {
			InterfaceView view = InterfaceView.Instance;
			if (view != null) {
				view.CloseView(m_assetName);
			}
		} else {
			Destroy(m_graphicView);
		}
		m_graphicView = null;

		Destroy(m_mallBtn);
		m_mallBtn = null;

		// Unload les assets non utilises.
		Resources.UnloadUnusedAssets();

        if (UnityEngine.Debug.isDebugBuild)
        {

			long totalAllocatedMemory = UnityEngine.Profiler.GetTotalAllocatedMemory();
			long totalReservedMemory = UnityEngine.Profiler.GetTotalReservedMemory();
			long totalUnusedReservedMemory = UnityEngine.Profiler.GetTotalUnusedReservedMemory();        
		    
        }
	}

	/// <summary>
	/// Uses 1024-based units, for example 1023 gives "1023b", 1536 gives 1.5 kb, and 3145728 gives
	/// 3.0 mb.
	/// </summary>
	public string MemDisplay (long n)
	{
		string result;
		if (n < 1024) {
			result = n.ToString() + "b";
		} else if (n < 1024 * 1024) {
			result = string.Format("{0:f1}kb", n / 1024.0f);
		} else {
			result = string.Format("{0:f1}mb", n / 1048576.0f);
		}
		return result;
	}

	/// <summary>
	/// By default a screen refuses another copy of its own ID, and the manager queues a new screen
	/// only when every waiting screen allows it.
	/// </summary>
	public virtual bool CanAddOtherInterface (int _otherInterfaceID, params object[] _args)
	{
		if (interfaceID == _otherInterfaceID)
			return false;
		return true;
	}
	
	protected void OnLoadComplete (ObjectLoader _obj)
	{				
		Object result = _obj.asset;
		
		if (result == null) {
			throw new System.Exception ("Object " + _obj.nameToLoad + " doesn't exist in " + _obj.url);
		}
		
		graphicView = Instantiate (result) as GameObject;
	}

	/// <summary>
	/// The order matters: the view must exist before InitInterface, InitButtons and
	/// EndInitInterface run, because InitButtons searches graphicView for buttons.
	/// </summary>
	public void Init ()
	{	
		InitMusic ();
		
		graphicView = null;

		// The flag is set first and reset to false below when the shared view cannot supply the
		// asset, so OnDestroy destroys the prefab instance instead of calling CloseView.
		m_bOpenedWithView = true;
		InterfaceView view = InterfaceView.Instance;
		if (view != null) {
			graphicView = view.OpenView(m_assetName);
		}

		if (graphicView == null)
		{
			m_bOpenedWithView = false;
			
			// The fallback prefixes "Models/1024x768/" to the asset name and places the instance
			// at this object's local origin.
			Object prefab = Resources.Load("Models/1024x768/" + m_assetName);
			if (prefab != null) {
				graphicView = Instantiate(prefab) as GameObject;
				graphicView.transform.parent = this.transform;
				graphicView.transform.localPosition = Vector3.zero;		
			}
		}
		
		gameObject.name = this.name;
		
		if (m_graphicView == null) {
			throw new System.Exception ("GraphicView is null in " + this);
		}
		
		guiMovieClip = m_graphicView.GetComponent<BulkyPix.Unity.UMovieClip>();

		if (guiMovieClip != null)
			guiMovieClip.SetOutlineText(false, Const.DEFAULT_TEXT_OUTLINE_COLOR, 1);
		
		Utils.AutoFitAllTexts(m_graphicView);
		
		InitInterface ();

		InitButtons ();
		
		// Reapplies the current visibility, because the movie clip was unknown when visible was
		// last set.
		if (guiMovieClip != null)
			guiMovieClip.Visible = m_visible;		
		
		transform.localScale = new Vector3(1f, 1f, 5f);
		
		EndInitInterface ();

		// Wrap loop pour animations en boucle.
		if (guiMovieClip != null)
		{
			// Every clip tagged "loop_anim" gets looping wrap mode on its whole subtree and is
			// started.
			BulkyPix.Unity.UMovieClipBase[] loopAnimations = guiMovieClip.FindAllByTag("loop_anim");
			if (loopAnimations != null)
			{
				foreach (BulkyPix.Unity.UMovieClipBase umc in loopAnimations)
				{
					Utils.SetWrapAnimationRecursively(umc.gameObject, WrapMode.Loop);
					BulkyPix.Unity.UMovieClip umovieClip = (BulkyPix.Unity .UMovieClip)umc;

					if (umovieClip != null)
					{
						umovieClip.Play();
					}
				}
			}
		}
	}
	
	public virtual void askToClose () 
	{ 
	}

	/// <summary>
	/// Hides the screen and sets isClosing before notifying, so the manager's checks already treat
	/// it as gone; with RequireReceiver, Unity reports an error if no object on this object or
	/// above it handles ManageCloseInterface.
	/// </summary>
	public virtual void CloseInterface ()
	{
		Hide ();
		isClosing = true;
		SendMessageUpwards ("ManageCloseInterface", this, SendMessageOptions.RequireReceiver);
	}

	public virtual void PrepareCloseInterface ()
	{
	}

	public virtual void Refresh ()
	{
	}

#region Interface Child

	/// <summary>
	/// The child is built under this object's transform, and any previous child is closed only
	/// after the new one is created successfully; the grey plane is turned off while the child
	/// shows.
	/// </summary>
	public void OpenInterfaceChild (int _interfaceChildID, params object[] _parameters)
	{
		if (interfaceManager != null) {
			InterfaceBase interfaceChild = interfaceManager.CreateInterface (this.transform, _interfaceChildID, _parameters);
			if (interfaceChild != null) {
				CloseInterfaceChild ();
				m_interfaceChild = interfaceChild;
				m_interfaceChild.m_interfaceParent = this;
				m_interfaceChild.Show ();
				if (m_planeGrey) {
					m_planeGrey.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// The reference is dropped right after asking the child to close, so that child's later
	/// OnChildClose no longer matches and will not re-show this screen.
	/// </summary>
	public void CloseInterfaceChild ()
	{
		if (m_interfaceChild != null) {
			m_interfaceChild.CloseInterface ();
		}
		m_interfaceChild = null;
	}

	/// <summary>
	/// Only the current child clears its parent link and re-shows this screen, but the grey plane
	/// is reactivated for any caller.
	/// </summary>
	public virtual void OnChildClose (InterfaceBase _interfaceChild)
	{
		if (m_interfaceChild != null && _interfaceChild == m_interfaceChild) {
			m_interfaceChild.m_interfaceParent = null;
			Show ();
		}
		if (m_planeGrey != null) {
			m_planeGrey.SetActive (true);
		}
	}
#endregion

#region GUI

protected virtual void InitButtons ()
	{
		// Passing true includes inactive children, so buttons that are hidden at startup are wired
		// too.
		GUIButton[] buttons = graphicView.GetComponentsInChildren<GUIButton> (true);

		foreach (GUIButton button in buttons)
		{
			button.rootMovieClip = guiMovieClip;
			button.menu = guiType;

			InitButton (button);
		}
	}

	protected virtual void InitButton (GUIButton _button)
	{
		if (_button == null) {
			return;
		}

		// Only "btn_close" is handled here, and other button names are left to overrides.
		switch (_button.buttonName) 
		{
		case BTN_CLOSE:
			_button.SetCallBack (OnBtnCloseInterface, IsButtonEnable);
			break;
		}
	}

	private bool IsButtonEnable (GUIButton _button)
	{
		return true;
	}

	private bool OnBtnCloseInterface (GUIButton _button)
	{
		CloseInterface();
		return true;
	}
	#endregion GUI	
}
