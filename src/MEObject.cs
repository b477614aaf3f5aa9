/*
 * Base behaviour for objects moved by the pointer. MEMouseDrag starts a drag and remembers the
 * start position, and Update then calls FollowMouse each frame to move the object to the pointer's
 * world position. MEMouseUp ends the drag and returns the object to its start position when
 * IsDropPositionValid, which subclasses may override, returns false. With funny drag on, the
 * object also tilts around its forward axis.
 */
using UnityEngine;

public class MEObject : MonoBehaviour
{
    protected bool m_draggable = true;
    protected bool m_dragActive;
    protected Vector3 m_dragStartPos = Vector3.zero;
    protected float m_funnyInertia;
    protected float m_funnyTimer;
    protected bool m_funnyDrag = true;
    protected bool m_displayDebug = true;
    protected bool m_isTargeted;
    protected string guiDebug = string.Empty;

    public bool CanDrag
    {
        get { return m_draggable; }
    }

    public bool FunnyDrag { get { return m_funnyDrag; } set { m_funnyDrag = value; } }

    void Start() { }

    void Update()
    {

        if (m_dragActive)
            FollowMouse();
    }

    /**
     * a_distance: Can be used to give the object the same distance in relation to the camera.
     */
    public virtual void FollowMouse(float a_distance = 0)
    {
        //we are finding the 3d position from the 2d position of the screen here
        Vector3 mousePos3d = MEngine.View.Camera.ScreenToWorldPoint(MEInput.CurPointerInputs.position);

        // Keeps the object's own depth, so only x and y follow the pointer.
        mousePos3d.z = this.transform.position.z;

        if (a_distance > 0)
        {
            // Moves the target back toward the object by a_distance along the line between them.
            mousePos3d = mousePos3d + (this.transform.position - mousePos3d).normalized * a_distance;
        }

        if (m_funnyDrag)
        {
            Vector3 relativeMousePos = this.transform.position - mousePos3d;
            if (Mathf.Abs(relativeMousePos.x) >= 1f)
            {
                // Eases the inertia toward Lerp(-1, 1, x/10). With a relative x of 5, the target
                // is 0, so an inertia of 0.5 becomes (5 + 0) / 11, about 0.45. Lerp clamps its
                // input, so any negative offset targets -1.
                m_funnyInertia = (m_funnyInertia * 10 + Mathf.Lerp(-1f, 1f, relativeMousePos.x / 10f)) / 11f;
                m_funnyTimer = 1f;
            }
            else
            {
                // Near the pointer, the timer runs down from 1 over about two seconds and scales
                // the inertia down with it.
                m_funnyTimer -= Time.deltaTime / 2f;
                m_funnyInertia = m_funnyTimer * m_funnyInertia;
            }

            if (m_funnyTimer <= 0)
            {
                m_funnyTimer = 0;
            }
            else
            {
                // Resets the rotation first, so the tilt is set afresh each frame instead of
                // adding up.
                this.transform.localRotation = Quaternion.identity;
                this.transform.RotateAroundLocal(Vector3.forward, m_funnyInertia);
            }
        }

        //updating the object 3d position
        this.transform.position = mousePos3d;

    }

    public virtual void MEMouseDown()
    {
        guiDebug = name + " : OnMouseDown";
    }

    public virtual void MEMouseDrag()
    {
        guiDebug = name + " : OnMouseDrag";
        if (m_draggable)
        {
            if (!m_dragActive)
            {
                m_dragStartPos = transform.position;
            }
            m_dragActive = true;
            FollowMouse();
        }
    }

    public virtual void MEMouseUp()
    {
        guiDebug = string.Empty;
        if (m_dragActive)
        {
            if (!IsDropPositionValid())
            {
                transform.position = m_dragStartPos;
            }
            if (m_funnyDrag)
            {
                this.transform.localRotation = Quaternion.identity;
            }
            m_dragStartPos = Vector3.zero;
        }
        m_dragActive = false;

    }

    public virtual void MEMouseUpAsButton()
    {
        guiDebug = name + " : OnMouseUpAsButton";
    }

    public virtual void OnGUI()
    {
        if (m_displayDebug)
        {
            GUILayout.Label(guiDebug);
        }
    }

    public virtual bool IsDropPositionValid()
    {
        return true;
    }

    public void SetTargetObject(bool a_targeted)
    {
        m_isTargeted = a_targeted;
    }
}
