/*
 * Routes touch input on each frame to one of two picking states, a GUI picker and a nothing
 * picker. Update first picks an active layer from the GUIManager screen state. When the current
 * state allows a change, it raycasts that layer through RayCastManager and switches to the GUI
 * picker on a hit or the nothing picker on a miss. It then sends touch begin, end and move events
 * to the current state, or handles tutorial popups. The state array built in Start is indexed by
 * the PickingState enum, and the singleton is found lazily by FindInstance.
 */
using UnityEngine;

public class PickingContext : MonoBehaviour
{
	public enum PickingState
	{
		GUI_PICKER = 0,
		NOTHING_PICKER,
		STATE_COUNT,
	};

    private IPickingState m_state;
    private IPickingState[] m_pickingStates;
    /// <summary>
    /// This starts at 0, which is GUI_PICKER, while Start begins in NOTHING_PICKER, so the first
    /// switch to GUI_PICKER does not call IsOut on the nothing state.
    /// </summary>
    private int m_oldStateIndex;
    private bool m_isMouseButtonDown;
    /// <summary>
    /// -1 means no layer: GetActiveLayerMask shifts by -1, C# masks the count to 31, and 1 &lt;&lt;
    /// 31 gives -2147483648, which GetRayCastHit rejects as &lt;= 0 and returns false without a
    /// raycast.
    /// </summary>
    private int m_activeLayerID = -1;

    private static PickingContext m_instance = null;
    public static PickingContext instance
    {
        get
        {
            // Unity's bool conversion is also false for a destroyed component, so a destroyed
            // instance triggers a new lookup.
            if (!m_instance)
            {
                m_instance = FindInstance();
            }
            return m_instance;
        }
    }
    /// <summary>
    /// This is never reset, so the missing-instance error is logged at most once while this static
    /// lives.
    /// </summary>
    static bool m_wasWarned = false;
    private static PickingContext FindInstance()
    {
        PickingContext instance = GameObject.FindObjectOfType(typeof(PickingContext)) as PickingContext;
        // if we did not find an instance, look for it on the scene object
        if (!instance)
        {
            var singleton = GameObject.Find("BEScene");
            if(singleton != null)
            {
                instance = singleton.GetComponent<PickingContext>();
            }
        }
        // if there's still no instance, log a message but don't do it every frame
        if (!instance && !m_wasWarned)
        {
            Debug.LogError("unable to locate a PickingContext in the scene");
            m_wasWarned = true;
        }
        return instance;
    }

    void Start()
    {
        // The array is sized by STATE_COUNT so each enum value indexes it directly, and a new
        // state needs an enum entry before STATE_COUNT plus a slot filled here.
        m_pickingStates = new IPickingState[(int)PickingState.STATE_COUNT];
        m_pickingStates[(int)PickingState.GUI_PICKER] = new GUIPicking(this);
        m_pickingStates[(int)PickingState.NOTHING_PICKER] = new NothingPicking();
        // The first state is assigned without IsIn being called on it.
        m_state = m_pickingStates[(int)PickingState.NOTHING_PICKER];
    }

    void Update()
    {
        // Without a GUIManager, both layer selection and all touch handling are skipped for the
        // frame.
        if (GUIManager.Instance == null)
            return;

        // The order of checks sets precedence: if a popup is shown during a loading screen, layer
        // 17 wins over 15.
        if (GUIManager.Instance.IsLoadingScreen())
            SetActiveLayer(17);
        else if (GUIManager.Instance.IsPopupDisplayed())
            SetActiveLayer(15);
        else if (GUIManager.Instance.IsBulkyMenuDisplayed())
            SetActiveLayer(13);
        else
            SetActiveLayer(-1);

        // If the current state refuses to change, neither the switch nor Hover runs, but
        // ComputeMouseActions below still does.
        if (m_state != null && m_state.CanChange())
        {
            if (GUICollided())
                ChangePickingState((int)PickingState.GUI_PICKER);
            else
                ChangePickingState((int)PickingState.NOTHING_PICKER);
            // Hover runs on every frame where a change is allowed, even when the state index
            // stayed the same.
            m_state.Hover();
        }
        ComputeMouseActions();
    }

    public void SetActiveLayer(int layerID)
    {
        m_activeLayerID = layerID;
    }

    public int GetActiveLayerMask()
    {
        // For example, layer 15 gives the mask 32768.
        return 1 << m_activeLayerID;
    }

    // True if a GUI element of the active layer is under the touch
    private bool GUICollided()
    {
        RaycastHit m_guiHit;
        // GetRayCastHit recomputes the mouse ray and clears its cache on every call, so each call
        // here casts a fresh ray.
        bool isHit = RayCastManager.Instance.GetRayCastHit(GetActiveLayerMask(), out m_guiHit);
        return isHit;
    }

    protected void ChangePickingState(int index)
    {
        // IsOut runs only on a real change, but IsIn runs on every call, so the current state gets
        // IsIn on each frame it is reconfirmed.
        if (m_oldStateIndex != index)
        {
            m_state.IsOut();
        }
        m_state = m_pickingStates[index];
        m_state.IsIn();
        m_oldStateIndex = index;
    }

    protected void ComputeMouseActions()
    {
        // While a popup is active, only tutorial popups react to touch: a touch that begins and
        // ends closes the popup, and m_state receives no action callbacks.
        if (MEMenu.IsPopUpActive())
        {
            if (MEMenu.isTutoActive())
            {
                if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
                {
                    RayCastManager.Instance.ComputeMouseRay();
                    // Tracking the press makes an Ended phase count only if this component also
                    // saw the matching Began.
                    m_isMouseButtonDown = true;
                }
                else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && m_isMouseButtonDown)
                {
                    m_isMouseButtonDown = false;
                    MEMenu.ClosePopup();                    
                    // The stored touch position goes back to (-1, -1) after each release.
                    RayCastManager.Instance.ResetMousePos();
                }
            }
        }
        else
        {
            if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began)
            {
                RayCastManager.Instance.ComputeMouseRay();
                m_isMouseButtonDown = true;
                m_state.ActionPressed();
            }
            else if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended && m_isMouseButtonDown)
            {
                m_isMouseButtonDown = false;
                m_state.ActionReleased();
                RayCastManager.Instance.ResetMousePos();
            }

            // MouseMoving is sent on every frame with any touch, including the frames where the
            // touch begins or ends.
            if (Input.touchCount > 0)
                m_state.MouseMoving();
        }
    }

    /// <summary>
    /// Clearing the flag drops a pending release, so the next Ended phase triggers nothing until a
    /// new touch begins.
    /// </summary>
    public void Refresh()
    {
        m_isMouseButtonDown = false;
    }
}
