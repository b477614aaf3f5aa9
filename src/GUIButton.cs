/*
 * Drives a clickable GUI button by switching named states on a movie clip and passing pointer
 * events to caller-supplied callbacks. The first SetCallBack call runs InitButton, which finds the
 * clip, chooses the roll-out state, builds an enlarged box collider from the combined child meshes
 * and registers the button with GUIManager. Other code then calls RollOver, RollOut, MouseDown and
 * MouseUp. A callback that returns false locks the button, and Update then unlocks it or re-runs
 * the check-state callback each frame. Togglable buttons keep an on/off toggle, and grey mode
 * swaps the name used for the off state.
 */
using System;
using UnityEngine;
using BulkyPix.Unity;

/// <summary>
/// GUIButton contains information about a button in the game.
/// </summary>
[AddComponentMenu("Scripts/GUI/GUIButton")]
public class GUIButton : MonoBehaviour
{
    //State of button. Can be found on the movieClip.
    #region Constants for state of buttons
    public string[] m_possibleClickSongs = { "click" };
    public const string ROLLOUT_STATE = "rollout";
    public const string ROLLOVER_STATE = "rollover";
    public const string OFF_STATE = "off";
    public const string LOCKED_STATE = "locked";
    public const string ON_STATE = "on";
    public const string APPEAR = "appear";
    public const string INVISIBLE = "invisible";
    public const string GREY = "gris";

    protected const float COLLIDER_ENLARGE_X = 10f;
    protected const float COLLIDER_ENLARGE_Y = 10f;

    /// <summary>
    /// State names in a fixed order, with an empty entry at index 0. GREY is not among them.
    /// </summary>
    public static readonly string[] TAB_STATE =
    {
        String.Empty,
        ROLLOUT_STATE,
        ROLLOVER_STATE,
        OFF_STATE,
        LOCKED_STATE,
        ON_STATE,
        APPEAR,
        INVISIBLE
    };

    /// <summary>
    /// Added to the combined mesh bounds in CombineMesh, so bounds measuring 100 by 40 give a 110
    /// by 50 box with unchanged depth.
    /// </summary>
    protected static readonly Vector3 COLLIDER_ENLARGE = new Vector3(COLLIDER_ENLARGE_X, COLLIDER_ENLARGE_Y, 0.0f);
    #endregion

    #region GameObject elements
    /// <summary>
    /// Stops InitButton from running twice and keeps Update idle until it is set. DestroyCollider
    /// clears it, so the next SetCallBack builds a new collider.
    /// </summary>
    protected bool m_initialized;
    /// <summary>
    /// Filled on first read of buttonName, which uses the parent element's tag instance.
    /// </summary>
    protected string m_buttonName;
    protected UMovieClip m_movieClip;
    protected GameObject m_colliderObject;
    protected Animation m_buttonAnimation = null;
    #endregion

    #region Button Cache
    /// <summary>
    /// -1 means the layer has not been cached yet. GetActiveLayer fills it from the movie clip.
    /// </summary>
    protected int m_activeLayer = -1;
    #endregion

    #region State Manager Cache
    //Access to root movieClip instead of batching it.
    protected UMovieClip m_rootMovieClip;

    // Flag about Locked or roll out state
    protected bool m_locked;
    /// <summary>
    /// True while the pointer counts as outside the button. RollOver acts only while it is true, so
    /// repeated RollOver calls fire the over callback once until RollOut sets it again.
    /// </summary>
    protected bool m_rollOut;
    #endregion

    #region Params Data for the Button
    /// <summary>
    /// Opaque value for callback code. The callbacks receive the button and can read it back
    /// through GetParam.
    /// </summary>
    protected object m_param;
    protected object m_infoSuppType;
    #endregion

    /// <summary>
    /// Only has an effect when togglable is set. While it is true, RollOver and RollOut leave the
    /// clip in its on state.
    /// </summary>
    private bool m_toggled;
    protected bool m_togglable;
    public bool togglable {
        get {
            return m_togglable;
        }
        set {
            m_togglable = value;
        }
    }

    private bool m_grey;

    #region Listener Types
    /// <summary>
    /// Each flag is paired with the delegate below it, and SetCallBack and RemoveCallBacks always
    /// set or clear both together.
    /// </summary>
    protected bool m_mouseDownListener;
    protected bool m_checkStateListener;
    protected bool m_mouseUpListener;
    protected bool m_mouseOutListener;
    protected bool m_mouseOverListener;
    #endregion Listener Types

    #region Callbacks
    protected Action MouseDownFunction;
    /// <summary>
    /// Unlike the other callbacks, it returns a result, and MouseUp uses it to decide whether to
    /// run the click animation or toggle.
    /// </summary>
    protected CallBackMouseEvent MouseUpFunction;
    protected Action CheckStateFunction;
    protected Action MouseOutFunction;
    protected Action MouseOverFunction;
    #endregion Callbacks

    #region Extra Data for the Button
    /// <summary>
    /// The state names passed to SetState. InitButton overwrites the roll-out name, and SetGrey
    /// swaps the off name.
    /// </summary>
    protected string m_rollOutName = ROLLOUT_STATE;
    protected string m_rollOverName = ROLLOVER_STATE;
    protected string m_onName = ON_STATE;
    protected string m_lockName = LOCKED_STATE;
    protected string m_offName = OFF_STATE;
    protected GUIManager.GUI_ELEM_TYPE m_menuBtn = GUIManager.GUI_ELEM_TYPE.NONE;
    /// <summary>
    /// UpdateVisible shows the parent element only when this and m_lockVisible are both true.
    /// </summary>
    protected bool m_intefaceVisible = true;
    protected bool m_lockVisible = true;
    private string m_missionState = string.Empty;
    /// <summary>
    /// End of the current click animation, in the same units as m_timer. MouseUp records a new end
    /// only after m_timer has passed this one.
    /// </summary>
    private float m_clickAnimEndTime;
    #endregion Extra Data for the Button 

    #region Button Timer
    /// <summary>
    /// Reset to 0 by InitButton and compared with m_clickAnimEndTime in MouseUp.
    /// </summary>
    protected float m_timer;
    #endregion Button Timer

    //called only once when the object is destroyed
    public virtual void OnDestroy()
    {
        // Skips unregistering when GUIManager.Instance is null.
        if (GUIManager.Instance != null)
        {
            GUIManager.Instance.RemoveButton(this);
        }

        // Drops the reference to the caller's parameter object.
        m_param = null;
    }

    /// <summary>
    /// Update the state of the button.
    ///   Runs the check state callback if there is one, otherwise unlocks a non togglable button.
    ///   A grey button is kept in its off state.
    /// </summary>
    protected virtual void Update()
    {
        // Nothing runs before InitButton, or after DestroyCollider has cleared the flag.
        if (!m_initialized)
        {
            return;
        }

        // With a check-state callback, its result sets the lock every frame. Without one, a
        // non-togglable button is unlocked every frame, so a lock from a failed mouse callback
        // lasts only until the next Update. A togglable button stays locked.
        if (m_checkStateListener && CheckStateFunction != null)
        {
            CheckStateFunction();
        }
        else if (!togglable)
        {
            UnlockButton();
        }

        // Off does nothing while locked, so a locked grey button keeps its lock state.
        if(m_grey)
        {
            Off();
        }
    }

    /// <summary>
    /// The button is only initialized once. \n
    /// Sets the button's moveClip and the default button state. \n
    /// Creates a collider. \n
    /// Adds this button to the GUIManager list of buttons.
    /// </summary>
    protected void InitButton()
    {
        if (m_initialized)
        {
            return;
        }

        // Resets the lock and listener flags. SetCallBack, which calls this first, sets the
        // listener flags again right after.
        m_checkStateListener = m_locked = m_mouseDownListener = m_mouseOutListener = m_mouseUpListener = m_mouseOverListener = m_initialized = false;
        m_rollOut = true;
        m_timer = 0;

        if (m_movieClip == null)
        {
            m_movieClip = GetComponent<UMovieClip>();
        }

        // The roll-out state defaults to the off state. It becomes "rollout" only when some clip
        // state's text before its first ':' is exactly "rollout", e.g. an entry "rollout:a"
        // matches but "rollout2" does not.
        m_rollOutName = OFF_STATE;
        if (m_movieClip != null)
        {
            foreach (string state in m_movieClip.states)
            {
                string[] seperateInfo = state.Split(':');
                if (seperateInfo[0].Equals(ROLLOUT_STATE))
                {
                    m_rollOutName = ROLLOUT_STATE;
                    break;
                }
            }

            // ClampForever makes clip animations hold their last frame instead of looping.
            m_movieClip.SetWrapMode(WrapMode.ClampForever, true);
        }

        // The collider is built once per initialization, so calling DestroyCollider then
        // SetCallBack rebuilds it.
        CombineMesh();

        GUIManager.Instance.AddButton(this);

        m_initialized = true;

        UpdateVisible();
    }

    public void DestroyCollider()
    {
        // Clearing the flag makes Update idle and lets the next InitButton build a new collider
        // and register the button again.
        Destroy(m_colliderObject);
        m_initialized = false;
    }

    /// <summary>
    /// Sets the param object.
    /// </summary>
    /// <param name="paramToPass">a param object</param>
    public void SetParam(object paramToPass)
    {
        m_param = paramToPass;
    }

    /// <summary>
    /// Gets the param attached to the button.
    /// </summary>
    /// <returns>a param object</returns>
    public object GetParam()
    {
        return m_param;
    }

    public void SetExtraInformation(object _infoSupp)
    {
        m_infoSuppType = _infoSupp;
    }

    /// <summary>
    /// Removes all CallBacks.
    /// </summary>
    public void RemoveCallBacks()
    {
        m_mouseDownListener = false;
        MouseDownFunction = null;
        m_mouseUpListener = false;
        MouseUpFunction = null;
        m_mouseOutListener = false;
        MouseOutFunction = null;
        m_mouseOverListener = false;
        MouseOverFunction = null;
        m_checkStateListener = false;
        CheckStateFunction = null;
    }

    /// <summary>
    /// Adds mouse up, check state, mouse down, mouse out and mouse over callbacks to the button.
    /// </summary>
    /// <param name="_onMouseUp">a callback on mouse up</param>
    /// <param name="_onCheckState">a callback on check state</param>
    /// <param name="_onMouseDown">a callback on mouse down</param>
    /// <param name="_onMouseOut">a callback on mouse out</param>
    /// <param name="_onMouseOver">a callback on mouse over</param>
    public void SetCallBack(CallBackBtnMethod _onMouseUp, CallBackBtnMethod _onCheckState = null, CallBackBtnMethod _onMouseDown = null, CallBackBtnMethod _onMouseOut = null, CallBackBtnMethod _onMouseOver = null)
    {
        // The button becomes live on its first SetCallBack, so callers need no separate init call.
        InitButton();

        if (_onMouseDown != null)
        {
            // Each wrapper passes this button to the caller's method and locks the button when the
            // method returns false.
            MouseDownFunction = delegate()
            {
                if (!_onMouseDown(this))
                {
                    LockButton();
                }
            };
            m_mouseDownListener = true;
        }
        else
        {
            m_mouseDownListener = false;
            MouseDownFunction = null;
        }

        if (_onCheckState != null)
        {
            // Runs each frame from Update, so the returned value drives both locking and
            // unlocking.
            CheckStateFunction = delegate()
            {
                if (!_onCheckState(this))
                {
                    LockButton();
                }
                else
                {
                    UnlockButton();
                }
            };
            m_checkStateListener = true;
        }
        else
        {
            m_checkStateListener = false;
            CheckStateFunction = null;
        }

        if (_onMouseUp != null)
        {
            // A failed mouse-up locks only non-togglable buttons. The result is passed on so
            // MouseUp skips the animation and toggle on failure.
            MouseUpFunction = delegate()
            {
                if (!_onMouseUp(this))
                {
                    if(!togglable)
                        LockButton();
                    return false;
                }
                return true;
            };
            m_mouseUpListener = true;
        }
        else
        {
            m_mouseUpListener = false;
            MouseUpFunction = null;
        }

        if (_onMouseOut != null)
        {
            MouseOutFunction = delegate()
            {
                if (!_onMouseOut(this))
                {
                    LockButton();
                }
            };
            m_mouseOutListener = true;
        }
        else
        {
            m_mouseOutListener = false;
            MouseOutFunction = null;
        }

        if (_onMouseOver != null)
        {
            MouseOverFunction = delegate()
            {
                if (!_onMouseOver(this))
                {
                    LockButton();
                }
            };
            m_mouseOverListener = true;
        }
        else
        {
            m_mouseOverListener = false;
            MouseOverFunction = null;
        }
    }

    protected void CombineMesh()
    {
        // Passing true also collects meshes on inactive children.
        MeshFilter[] meshes = GetComponentsInChildren<MeshFilter>(true);

        CombineInstance[] combine = new CombineInstance[meshes.Length];
        for (int i = 0; i < meshes.Length; i++)
        {
            combine[i].mesh = meshes[i].sharedMesh;
            // Each mesh is placed with its world matrix, so the combined bounds are in world
            // units.
            combine[i].transform = meshes[i].transform.localToWorldMatrix;
        }

        // The combined mesh is used only for its bounds and is never attached to a renderer.
        Mesh combinedMesh = new Mesh();
        combinedMesh.CombineMeshes(combine);

        m_colliderObject = new GameObject("ButtonCollider");
        m_colliderObject.transform.parent = transform;
        m_colliderObject.layer = gameObject.layer;

        BoxCollider boxCollider = m_colliderObject.AddComponent<BoxCollider>();
        // Moves the collider child one unit along the button's local z. Only the bounds size is
        // used, so the box stays centered on this child's origin.
        m_colliderObject.transform.localPosition = Vector3.forward;

        boxCollider.size = combinedMesh.bounds.size + COLLIDER_ENLARGE;
    }

    public virtual void RollOver()
    {
        // Requires the unlocked state, a clip and a prior roll-out, so the over callback fires
        // once for each entry.
        if (!m_locked && m_movieClip != null && m_rollOut == true)
        {
            // A toggled togglable button keeps its on look while hovered.
            if (!togglable || !m_toggled)
            {
                m_movieClip.SetState(m_rollOverName);
            }

            if (m_mouseOverListener)
            {
                if (MouseOverFunction != null)
                {
                    MouseOverFunction();
                }
            }

            m_rollOut = false;
        }
    }

    public virtual void On()
    {
		if (!m_locked && m_movieClip != null)
        {
			m_movieClip.SetState(m_onName);
        }
    }

    /// <summary>
    /// Has no m_rollOut check, so it runs even without a prior RollOver. The out callback runs
    /// before the state change and may lock the button first.
    /// </summary>
    public virtual void RollOut()
    {
        if (!m_locked && m_movieClip != null)
        {
            if (m_mouseOutListener)
            {
                if (MouseOutFunction != null)
                {
                    MouseOutFunction();
                }
            }

            if (!togglable || !m_toggled)
            {
                m_movieClip.SetState(m_rollOutName);
            }

            m_rollOut = true;
        }
    }

    public virtual void Off()
    {
        if (!m_locked && m_movieClip != null)
        {
            m_movieClip.SetState(m_offName);
        }
    }

    /// <summary>
    /// Locks the button.
    /// </summary>
    public void LockButton()
    {
		// Sets the state only when it differs, so the per-frame locking done through the
		// check-state callback does not apply the lock state again.
		if (m_movieClip.CurrentStateName != m_lockName)
		{
			m_movieClip.SetState(m_lockName);
		}
		m_locked = true;
    }

    /// <summary>
    /// Unlocks the button.
    /// </summary>
    public void UnlockButton()
    {
        // Acts only when locked and returns to the current off name, which is "gris" while greyed.
        if (m_locked)
        {
            m_movieClip.SetState(m_offName);
			m_locked = false;
        }
    }

    #region MouseEvents launched manually
    /// <summary>
    /// MouseDown event with sounds
    /// </summary>
    public void MouseDown()
    {
        // Builds an analytics event name "Menu_" + menu type + "_" + buttonName, e.g. menu type X
        // and button Play give "Menu_X_Play". The event is sent even while the button is locked.
        var currentMenu = (GUIConstants.MenuType)MenuManager.instance.currentInterfaceID;
        ChickenAds.trackButtonEventWithFlurry("Menu_" + currentMenu.ToString() + "_" + buttonName);

        if (!m_locked && m_mouseDownListener)
        {
            if (MouseDownFunction != null)
            {
                MouseDownFunction();
            }
        }

        // m_locked is read again here, so a mouse-down callback that returns false and locks the
        // button also silences the click sound.
        if (!m_locked)
        {
            //Randomly among possible songs, choose which one to play
            if (m_possibleClickSongs != null && m_possibleClickSongs.Length > 0)
            {
                // The integer overload of Random.Range excludes its maximum, so the index stays
                // between 0 and Length - 1.
                SoundManager.Instance.PlaySFX(m_possibleClickSongs[UnityEngine.Random.Range(0, m_possibleClickSongs.Length)], false);
            }                
        }
    }

    /// <summary>
    /// MouseUp event.
    /// </summary>
    public void MouseUp()
    {
        if (!m_locked && m_mouseUpListener)
        {
            //Check if need to launch callback
            if (MouseUpFunction != null)
            {
                if (MouseUpFunction())
                {
                    // For non-togglable buttons, the end time is recorded only when the longest
                    // animation exceeds 0.2. With m_timer 5 and animTime 0.5, the end becomes 5.5.
                    if (!togglable && m_clickAnimEndTime < m_timer)
                    {
                        float animTime = Utils.GetBiggestAnimationTime(gameObject, 0.2f);
                        if (animTime > 0.2f)
                        {
                            m_clickAnimEndTime = m_timer + animTime;
                        }
                    }
                    else if (togglable)
                    {
                        // Flips the toggle. Untoggling shows the roll-over state, and toggling
                        // shows the on state.
                        if (m_toggled)
                        {
                            m_movieClip.SetState(m_rollOverName);
                            m_toggled = false;
                        }
                        else
                        {
                            m_movieClip.SetState(m_onName);
                            m_toggled = true;
                        }
                    }
                }
            }
        }
    }
    #endregion MouseEvents launched manually

    #region Accessors Methods

    public UMovieClip GetMovieClip()
    {
        // Looks up the clip lazily and caches it, so callers can use this before InitButton has
        // run.
        if (this.m_movieClip == null && this.gameObject != null)
        {
            m_movieClip = GetComponent<UMovieClip>();
        }
        return m_movieClip;
    }

    public virtual bool Visible
    {
        get { return m_intefaceVisible; }
        set
        {
            m_intefaceVisible = value;
            // Applies the new visibility at once through the parent element.
            UpdateVisible();
        }
    }

    protected int GetActiveLayer()
    {
        // Caches the first layer seen, so later layer changes on the clip are not reflected.
        if (m_activeLayer < 0 && m_movieClip != null)
        {
            m_activeLayer = m_movieClip.gameObject.layer;
        }
        return m_activeLayer;
    }
    #endregion Accessors Methods

    protected void UpdateVisible()
    {
        GetMovieClip();

        if (m_movieClip != null)
        {
            // Visibility is set on the parent's UMovieClipElement, not on the clip. Without such a
            // parent, nothing changes.
            Transform parentTransform = m_movieClip.transform.parent;
            if (parentTransform != null)
            {
                UMovieClipElement uMovieElem = parentTransform.GetComponent<UMovieClipElement>();
                if (uMovieElem != null)
                {
                    uMovieElem.Visible = m_lockVisible && m_intefaceVisible;
                }
            }
        }
    }

    #region Class Getters And Accesors

    public UMovieClip rootMovieClip
    {
        get { return m_rootMovieClip; }
        set { m_rootMovieClip = value; }
    }

    public GUIManager.GUI_ELEM_TYPE menu
    {
        get { return m_menuBtn; }
        set { m_menuBtn = value; }
    }

    public string buttonName
    {
        get
        {
            // Reads the parent's element only once. An empty result is cached too, so the lookup
            // is not retried.
            if (m_buttonName == null)
            {
                UMovieClipElement elem = transform.parent.GetComponent<UMovieClipElement>();
                if (elem == null)
                {
                    m_buttonName = string.Empty;
                }
                else
                {
                    m_buttonName = elem.tagInstance;
                }
            }
            return m_buttonName;
        }
        set { m_buttonName = value; }
    }

    public string LockState
    {
        get { return m_lockName; }
        set { m_lockName = value; }
    }

    public string RollOutName
    {
        get { return m_rollOutName; }
        set { m_rollOutName = value; }
    }

    public string RollOverName
    {
        get { return m_rollOverName; }
        set { m_rollOverName = value; }
    }

    public string OffName
    {
        get { return m_offName; }
        set { m_offName = value; }
    }

    public string OnName
    {
        get { return m_onName; }
        set { m_onName = value; }
    }

    public bool isOff
    {
        // While greyed the off name is "gris", so this reports a greyed button as off.
        get { return m_movieClip != null && m_movieClip.CurrentStateName == m_offName; }
    }

    public bool isOn
    {
        get { return m_movieClip != null && m_movieClip.CurrentStateName == m_onName; }
    }

    /// <summary>
    /// Returns true only when a toggled togglable button was untoggled. It then shows roll-out or
    /// roll-over depending on whether the pointer is outside.
    /// </summary>
    public bool ToggleOff()
    {
        if(togglable && m_toggled)
        {
            m_toggled = false;
            if (m_movieClip != null)
            {
                m_movieClip.SetState(m_rollOut ? m_rollOutName : m_rollOverName);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true only when an untoggled togglable button became toggled.
    /// </summary>
    public bool ToggleOn()
    {
        if(togglable && !m_toggled)
        {
            m_toggled = true;
            if (m_movieClip != null)
            {
                m_movieClip.SetState(m_onName);
            }
            return true;
        }
        return false;
    }

    public void SetGrey(bool _grey)
    {
        // Changes the off state name; Update then applies it each frame while greyed, and leaving
        // grey puts a button shown in the grey state back to the normal off state.
        if(_grey)
        {
            OffName = GREY;
        }
        else
        {
            OffName = OFF_STATE;
            if (m_movieClip != null && m_movieClip.CurrentStateName == GREY)
            {
                Off();
            }
        }
        m_grey = _grey;
    }

    #endregion Class Getters And Accesors
}
