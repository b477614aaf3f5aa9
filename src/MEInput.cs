using UnityEngine;
using System;

/// <summary>
/// Pointer states computed once per frame by MEInput.Update. PRESSED is the first frame of contact,
/// DOWN the following frames, RELEASED the frame contact ends. GUILOCKED replaces any state while
/// the pointer is over a menu element or the inputs are locked.
/// </summary>
public enum POINTER_STATE_t
{
    EMPTY,
    PRESSED,
    DOWN,
    RELEASED,
    DOUBLE,
    UP,
    GUILOCKED,
    MULTI_PRESSED,
    MULTI_DOWN
}
//! structure representant l'état actuel d'un objet de pointage (Touch, Mouse, ...). 
public enum POINTER_TYPE_t
{
    MOUSE,
    TOUCH,
    UNKNOW
}
//! MEInput centralise les infos relatives au Touch et Mouse. Le class est une abstraction des méthodes de détection pour chaque plateforme.
public class MEInput  
{

    //! instance du singleton
    private static MEInput m_instance;
    //! stockage du des données de pointer
    private static POINTER_INPUTS_s m_curPointerInputs;
    
    /// <summary>
    /// Copy of the previous frame's inputs, taken at the start of Update before the current ones
    /// are rebuilt.
    /// </summary>
    private static POINTER_INPUTS_s m_oldPointerInputs;

    private static POINTER_TYPE_t m_pointerType;
	private static MEView m_view =null;
    //! mTimestamp Dernière frame à laquelle l'entrée à été enregsitré
    private static int m_lastUpdateFrame = 0;
  
    //! flag debug
    private static bool m_displayDebug = false;
    //! flag lock input
    private static bool m_guiLocked = false;
    
    //! position & taille des infs du debug à l'écran
    private static Rect m_GUIRect = new Rect(0, 15, 256, 128);

    //! proprietes du double clics en secondes
    private static float m_lastClicTimer;
    /// <summary>
    /// Seconds allowed between two presses to count as a double click. Init multiplies it by 1.5 on
    /// handheld devices, giving 0.6 s.
    /// </summary>
    private static float m_doubleClicDelay = 0.4f;
    private static bool m_checkDouble = false;

    //! proprietes de l'objet en cours d'utilisation
    private static MEObject m_focusLocker = null;
    private static MEObject m_lastFocus = null;

    /// <summary>
    /// Set while the focused object is being dragged or a drag is under way over the GUI. It keeps
    /// a missed raycast from releasing the focus in the middle of a drag.
    /// </summary>
    private static bool m_isDragActive = false;
    protected MEInput()
    {
    }
	
    //! retourne l'infos sur les inputs (position principale)
    public static POINTER_INPUTS_s CurPointerInputs
    {
        get
        {
            // Reading the property refreshes the inputs. Within one frame it returns the same
            // values, because Update runs only once per frame.
            Update();
            return m_curPointerInputs;
        }
    }
    //! Retourne l'état précédent des inputs
    public static POINTER_INPUTS_s OldPointerInputs
    {
        get
        {
            Update();
            return m_oldPointerInputs;
        }
    }
    /// <summary>
    /// Stays MOUSE, the enum default, until Init has run.
    /// </summary>
    public static POINTER_TYPE_t PointerType
    {
        get 
        {
            if(m_instance == null)
                m_instance = new MEInput();

            return m_pointerType;
        }
    }
    public static bool IsDragging
    {
        get { return m_isDragActive; }
    }
    //! Retourne le delta en coordonnées physique sur les 2 axes.
    public static Vector2 delta
    {
        get
        {
            // A zero previous position is treated as "no previous input", so the delta is zero
            // rather than a jump from the origin. A real press at screen pixel (0,0) gives the
            // same result.
            if (OldPointerInputs.position == Vector2.zero)
                return OldPointerInputs.position;

            return (CurPointerInputs.position-OldPointerInputs.position) ;
        }
    }
    //! Retourne le delta en coordonnées GUI sur les 2 axes.
    public static Vector2 guiDelta
    {
        get
        {
            if (OldPointerInputs.position == Vector2.zero)
                return OldPointerInputs.position;

            // The y component is negated compared with delta, because GUI space grows downward.
            // For example, old (10,20) and current (15,30) give (-5,10).
            return new Vector2( (OldPointerInputs.position.x - CurPointerInputs.position.x), -(OldPointerInputs.position.y - CurPointerInputs.position.y));
        }
    }
    public static MEInput Instance 
    { 
        get 
        { 
		  	if(m_instance == null) 
			  m_instance =new MEInput();
		         return m_instance;
        } 
    }
    public static MEObject LastFocus { get { return m_lastFocus; } }

    //! Méthode d'init à appeller avant d'utiliser l'objet.
    public static void Init()
    {
        //! On s'aligne sur le deviceType pour connaitre l'interface d'entrée utilisée.
        switch (SystemInfo.deviceType)
        {
            case DeviceType.Desktop:
                m_pointerType = POINTER_TYPE_t.MOUSE;
                break;
            case DeviceType.Handheld:
                m_pointerType = POINTER_TYPE_t.TOUCH;
                // Handheld devices get a longer double-click window, 0.4 × 1.5 = 0.6 s.
                m_doubleClicDelay *= 1.5f;  // Temps plus long sur les device mobiles
                break;
            case DeviceType.Unknown:
            case DeviceType.Console :
                m_pointerType = POINTER_TYPE_t.UNKNOW;
                break;
            default:
                break;

        }
		    
        // The view is read here, so Init must run after a main camera exists. Otherwise object
        // picking and scrolling are skipped until m_view is set.
        m_view = MEngine.View;

        // Primes the old and current inputs, so the first real frame gets a previous state to
        // compare against.
        Update();
    }
    
    public static void Update()
	{
        // Guard that makes Update idempotent within a frame. Both the property getters and
        // MEngine.Update call it.
        if (m_lastUpdateFrame == Time.frameCount)
            return;

        m_lastUpdateFrame = Time.frameCount;

        // The previous state must be saved before the reset below. The PRESSED/DOWN/RELEASED
        // transitions are derived from it.
        m_oldPointerInputs = m_curPointerInputs;
        m_curPointerInputs.position = Vector2.zero;
        m_curPointerInputs.position2 = Vector2.zero;
        m_curPointerInputs.state = POINTER_STATE_t.EMPTY;
        
        switch (m_pointerType)
        {
            case POINTER_TYPE_t.MOUSE:

                //! Position du curseur
                m_curPointerInputs.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                //! Qd on fait un mouse down, le retour est immédiat.
                if (Input.GetMouseButton(0))
                    m_curPointerInputs.state = m_oldPointerInputs.state == POINTER_STATE_t.EMPTY ? POINTER_STATE_t.PRESSED : POINTER_STATE_t.DOWN;
                else
                    m_curPointerInputs.state = (m_oldPointerInputs.state == POINTER_STATE_t.DOWN) ? POINTER_STATE_t.RELEASED : POINTER_STATE_t.EMPTY;

                break;

            case POINTER_TYPE_t.TOUCH:

                //! Au debut, on checke si un touch a été crée
                if (Input.touchCount > 0)
                {
                    //! on récup les infos du 1er touch
                    Touch firstTouch = Input.GetTouch(0);

                    //! position du touch
                    m_curPointerInputs.position = firstTouch.position;

                    
                    // With two contacts the state comes only from the second touch's phase. The
                    // single-touch switch below does not run.
                    if (Input.touchCount == 2)
                    {
                        Touch secondTouch =Input.GetTouch(1);
                        if (secondTouch.phase == TouchPhase.Began)
                            m_curPointerInputs.state = POINTER_STATE_t.MULTI_PRESSED;
                        else
                            m_curPointerInputs.state = POINTER_STATE_t.MULTI_DOWN;

                        m_curPointerInputs.position2 = Input.GetTouch(1).position;  
                    }

                    //! On recupere son etat courant
                    if (Input.touchCount == 1)
                    {
                        // Only a first tap updates the state here. With tapCount of 2 or more the
                        // state stays EMPTY, and double clicks are detected by timing further down
                        // instead.
                        if (firstTouch.tapCount == 1)
                        {
                            switch (firstTouch.phase)
                            {
                                case TouchPhase.Began:
                                    m_curPointerInputs.state = POINTER_STATE_t.PRESSED;
                                    break;

                                //! l'état stationnary correspond encore à un pressed mais signifie que le contact est tenu au même endroit.
                                case TouchPhase.Moved:
                                case TouchPhase.Stationary:
                                    m_curPointerInputs.state = POINTER_STATE_t.DOWN;
                                    break;

                                case TouchPhase.Canceled:
                                case TouchPhase.Ended:
                                    m_curPointerInputs.state = POINTER_STATE_t.RELEASED;
                                    break;

                            }
                           
                        }
                    }
                    else if (Input.touchCount > 2)
                    {
                        // With three or more contacts, the state follows a DOWN to
                        // RELEASED to UP sequence. For three or more contacts the position is
                        // still that of the first touch.
                        if (m_oldPointerInputs.state == POINTER_STATE_t.DOWN || m_oldPointerInputs.state == POINTER_STATE_t.MULTI_DOWN)
                            m_curPointerInputs.state = POINTER_STATE_t.RELEASED;
                        else
                            if (m_oldPointerInputs.state == POINTER_STATE_t.RELEASED)
                                m_curPointerInputs.state = POINTER_STATE_t.UP;
                    }

                }

                break;

            case POINTER_TYPE_t.UNKNOW:
                break;
            default:
                break;
        }

        //! chekcons l'élement sous le curseur si l'input à changé
        if (m_curPointerInputs.state == POINTER_STATE_t.PRESSED)
        {
            // A second PRESSED within the delay after the previous press arms the double-click
            // check. m_lastClicTimer is then reset to this press.
            if ((Time.time - m_lastClicTimer) <= m_doubleClicDelay)
                m_checkDouble = true;

            m_lastClicTimer = Time.time;
        }
        else if (m_checkDouble)  // si en attente de fin du double clics
        {
            // After the second press, a release within half the delay becomes DOUBLE. With the 0.4
            // s delay that is 0.2 s. A later release drops the check, and the click stays a plain
            // RELEASED.
            if ((Time.time - m_lastClicTimer) <= (m_doubleClicDelay / 2f))     // on cheque tt les 1\2 doubleclicslui
            {
                if (m_curPointerInputs.state == POINTER_STATE_t.RELEASED)
                {
                    m_curPointerInputs.state = POINTER_STATE_t.DOUBLE;
                }
            }
            else // sinon pas trouvé de double clics , on envoie une simple classe entrée
                m_checkDouble = false;

        }

        //! traitement des états : GuiLocked (pour gérer le fait qu'on est au dessus d'un menu avec les boutons)
        Vector2 inputGUIPos = m_curPointerInputs.position;
        // Converts to GUI coordinates with y measured from the top. Only this copy is converted.
        // The menu test below receives the raw position.
        inputGUIPos.y = Screen.height - inputGUIPos.y;

        // Over the GUI, or while locked, the frame ends here. Picking, scrolling and zoom do not
        // run, and the focus is not released until a later frame leaves the GUI.
        if ( m_guiLocked ||  ( (m_curPointerInputs.state != POINTER_STATE_t.EMPTY) && MEMenu.Instance.TestGUIElements(m_curPointerInputs.position) ))
        {
            // Calling delta re-enters Update, but the frame guard makes that a no-op.
            if (IsMouseDown()  && (delta != Vector2.zero))
                m_isDragActive = true;
            else if (!IsMouseDown())
                m_isDragActive = false;

            m_curPointerInputs.state = POINTER_STATE_t.GUILOCKED;
            return;
        }

        //! Si on a pas le type de contrôleur => on quitte
        if (m_view == null)
            return;

        // Picking happens only while the pointer is held. A DOUBLE or RELEASED frame falls through
        // to the else branch and releases the focus.
        if (CurPointerInputs.state == POINTER_STATE_t.DOWN || CurPointerInputs.state == POINTER_STATE_t.PRESSED)
        {
                //! On check si on a touché un objet		
                if (m_view.Camera != null)
                {
                    Ray pickRay = m_view.Camera.ScreenPointToRay(CurPointerInputs.position);

                    RaycastHit boxRaycast;
                    // Raycasts stop at 2000 world units.
                    if (Physics.Raycast(pickRay, out boxRaycast, 2000))
                    {
                        Debug.DrawLine(m_view.Camera.ScreenToWorldPoint(CurPointerInputs.position), boxRaycast.point);
                        MEObject meo = boxRaycast.collider.gameObject.GetComponent<MEObject>();

                        // Falls back to the direct parent, for objects whose collider sits on a
                        // child. Deeper nesting is not searched.
                        if (meo == null && boxRaycast.collider.transform.parent != null)
                        {
                            meo = boxRaycast.collider.transform.parent.GetComponent<MEObject>();
                        }

                        // A new object can take the focus only when none is held. Once an object
                        // is focused, it stays focused until release, even if the pointer moves
                        // over another object.
                        if ((meo != null) && (m_focusLocker == null) ) 
                        {
                            if (m_focusLocker != null && meo != m_focusLocker)
                            {
                                Debug.Log("[" + Time.frameCount + "] Conflict ! " + meo.name + " != " + m_focusLocker.name);
                            }
                            else
                            {
                                // MEMouseDown is sent only on the PRESSED frame. DOWN frames that
                                // hit an object keep the focus silently.
                                m_focusLocker = meo;

                                if(CurPointerInputs.state == POINTER_STATE_t.PRESSED)
                                    m_focusLocker.SendMessage("MEMouseDown", SendMessageOptions.DontRequireReceiver);
                            }
                        }
                    }
                    else
                    {
                        //! Si on avait un focus precedent et que l'on ne drag pas => on l'init
                        if (m_focusLocker != null && m_isDragActive == false)
                        {
                            // Missing every collider releases the focus, unless a drag is in
                            // progress.
                            m_focusLocker.MEMouseUp();
                            m_focusLocker = null;
                        }
                        else
                        {
                            Vector3 clicPos3D = m_view.Camera.ScreenToWorldPoint(CurPointerInputs.position);
                            Debug.DrawLine(clicPos3D, clicPos3D + Vector3.forward * 1000, Color.red);
                        }
                    }
                }
        }
        else if (m_focusLocker != null)  // si on a plus d'input, et que l'on avait un focus précédent , on l'init
        {
            m_focusLocker.MEMouseUp();
            m_focusLocker = null;
        }

        //! Si on a un focus précédent, (autre que le focusLocker), on appelle les callback sur l'objet en focus
        if (m_focusLocker != null && m_lastFocus != null)
        {
            //! si on drag
            if(m_focusLocker == m_lastFocus && m_focusLocker.CanDrag)
            {
                m_focusLocker.MEMouseDrag();
                m_isDragActive = true;
            }
        }
        else
        {
            // With no focused object, holding the pointer scrolls the view by the opposite of the
            // pointer movement. For example, moving from (100,100) to (110,100) scrolls by
            // (-10,0).
            if (m_curPointerInputs.state == POINTER_STATE_t.DOWN)
            {
                m_view.ScrollView(m_oldPointerInputs.position - m_curPointerInputs.position);
            }
            
        }

        //! Manipulation du zoom
        if (m_oldPointerInputs.state == POINTER_STATE_t.DOUBLE)
            {
                m_view.Zoom(m_curPointerInputs.position);
            }


        m_lastFocus = m_focusLocker;

        //! si il y a un dragactive (et que l'objet lui même à fait un releasae, on force l'init
        if (m_isDragActive && m_focusLocker == null)
            m_isDragActive = false;


    }
    //! Methode rajoutant des infos de debug à l'écran pour checker l'état de l'entrée
	public void OnGUI()
	{

        Rect debugRect =m_GUIRect;

        
        GUI.Box(debugRect, string.Empty);

        // The toggle is always drawn. The labels below are only greyed out when debug is off, and
        // GUI.enabled is left at that value afterwards.
        m_displayDebug = GUI.Toggle(new Rect(0, 0, 256, 20), m_displayDebug, "Debug Inputs");
        
        GUI.enabled = m_displayDebug;
        GUILayout.Label("PointerState." + CurPointerInputs.state);
        GUILayout.Label("Touch position : " + CurPointerInputs.position);

        if (CurPointerInputs.state == POINTER_STATE_t.MULTI_DOWN)
        {
            GUILayout.Label("Touch2 position : " + CurPointerInputs.position2);
            GUILayout.Label("Delta =  " + (CurPointerInputs.position2 - CurPointerInputs.position));
        }
	}
    public static bool IsMouseDown()
    {
        switch (m_pointerType)
        {
            case POINTER_TYPE_t.MOUSE:
                return Input.GetMouseButton(0);

            // For touch, any contact at all counts as held, including two or more fingers.
            case POINTER_TYPE_t.TOUCH:
                return Input.touchCount > 0;

            default:
                return false;
                
            
        }
    }
    //! Verouillage des inputs. A mettre en place en debut de OnGUI à chaque frame
    public static void GUILockInputs()
    {
        m_guiLocked = true;
    }
    //! déverouillage des inputs
    public static void GUIUnlockInputs()
    {
        m_guiLocked = false;
    }
    public MEObject GetFocusedElement()
    {
        return m_focusLocker;
    }
}
