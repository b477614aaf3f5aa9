/*
 * Runs a queue of screens. OpenInterface replaces everything with a new screen, AddInterface
 * appends to or prepends to m_waitingInterface, and AddInterfaceLater parks a request with a due
 * time in m_tempoInterface. Each Update promotes the head of the queue when nothing is current,
 * turns due delayed requests into AddInterface calls and runs a pending refresh. Screens close by
 * sending ManageCloseInterface up to this component, which destroys them. A back list of previous
 * IDs is fed through the currentInterface setter.
 */
using UnityEngine;
using System.Collections.Generic;

public class InterfaceManager : MonoBehaviour
{
	public const string CLOSE_INTERFACE = "ManageCloseInterface";

	/// <summary>
	/// Holds a delayed request, where timer is an absolute Time.time deadline.
	/// </summary>
	private struct TempoInterface 
	{
		public int interfaceID;
		public object[] parameters;
		public double timer;
	}

	private Cursor			m_cursor;	
	
	private List<InterfaceBase> m_waitingInterface = null;
	private List<TempoInterface> m_tempoInterface = null;

	/// <summary>
	/// Set when a queued screen is shown, and cleared in Update once nothing is current or waiting.
	/// </summary>
	private bool			m_interfaceShow 		= false;
	private bool 			m_startState 			= false;	
	
	private GameObject		m_parentInterface		= null;

	private bool			m_needRefresh			= false;
	
	private InterfaceBase		m_currentInterface		= null;
	/// <summary>
	/// Changed only in ManageInterfaceIDFlow, so it lags m_currentInterface whenever that field is
	/// assigned directly.
	/// </summary>
	private int					m_currentInterfaceID;


	private bool 				m_isInterfaceInputsLocked	= false;

	private List<int> 			m_backInterfaceList = new List<int>();
	

	private int 				m_previousInterfaceID 		= -1;
	
	
	public InterfaceManager ()
	{	
		m_currentInterface = null;		
		m_waitingInterface = new List<InterfaceBase> ();
		m_tempoInterface = new List<TempoInterface>();
		m_startState = false;
	}

	public InterfaceBase currentInterface
	{
		get{
			return m_currentInterface;
		}
		set{
			m_currentInterface = value;	
			// Passes the new interface's ID; a null interface keeps the current ID.
			ManageInterfaceIDFlow(value != null ? value.interfaceID : currentInterfaceID);
		}
	}
	public int previousInterfaceID
	{
		get
		{
			return m_previousInterfaceID;
		}
	}

	public int currentInterfaceID
	{
		get
		{
			return m_currentInterfaceID;
		}
	}

	public bool isInterfaceInputsLocked
	{
		get
			{				
				return m_isInterfaceInputsLocked;
			}
	}	
	
	private void Awake ()
	{		
		if (m_parentInterface == null) {
			m_parentInterface = this.gameObject;
		}
	}

	protected virtual void Update ()
	{	
		if (m_currentInterface == null) {
			if (m_waitingInterface.Count != 0) {
				ShowNextInterface ();
			} else if (m_interfaceShow) {
				m_interfaceShow = false;		
			}
		}
		// Verify if we can introduce new interface 
		List<TempoInterface> tmpData = new List<TempoInterface> ();

		foreach (TempoInterface tmpInterface in m_tempoInterface) {
			// The comparison is strict, so a request made at time 10 with a 2-second delay fires
			// on the first frame after time 12.
			if (tmpInterface.timer < Time.time) {
				tmpData.Add (tmpInterface);
			}
		}

		while (tmpData.Count > 0) {
			m_tempoInterface.Remove( tmpData[0] );
			AddInterface (tmpData [0].interfaceID , false , tmpData [0].parameters);
			tmpData.RemoveAt (0);
		}
		
		if (m_needRefresh)
		    onRefresh();
	}
	
	public void ClearAll ()
	{
		m_tempoInterface.Clear ();
		CloseAllInterface ();
	}

	/// <summary>
	/// A zero delay adds the screen at once to the end of the queue, and otherwise a pending
	/// request with the same ID and parameters is not scheduled twice.
	/// </summary>
	public void AddInterfaceLater (int _interfaceID, double _timer, params object[] _parameters)
	{
				if (_timer == 0) {
						AddInterface (_interfaceID, false, _parameters);
				} else if (CheckTempo (_interfaceID, _parameters) == -1) {
						TempoInterface inter;
						inter = new TempoInterface ();
						inter.parameters = _parameters;
						inter.interfaceID = _interfaceID;
						inter.timer = Time.time + _timer;
						m_tempoInterface.Add (inter);
				}
	}

	// index of the matching delayed interface, -1 if there is none
	private int CheckTempo (int _interfaceID, params object[] parameters)
	{
		// A match needs the same ID, the same parameter count and object.Equals on each parameter,
		// and a null array never matches; for example, with entries (5,[a]) and (7,[b]), asking
		// for 7 with [b] gives 1.
		bool match = false;
		int cpt = 0;

		if (parameters != null) {
			foreach( TempoInterface tmpInterface in m_tempoInterface) {				
				match = false;
				if (tmpInterface.interfaceID == _interfaceID && parameters.Length == tmpInterface.parameters.Length) {
					match = true;
					for (int index = 0 ; index < parameters.Length ; index ++)
					{
						if (!object.Equals (parameters [index], tmpInterface.parameters [index])) {
							match = false;
							break;
						}
					}
				}
				if (match) {
					break;
				}
				cpt ++;
			}
		}
		// When the loop ends without a break, the last comparison left match false, so cpt becomes
		// -1, as it does for an empty list.
		if(!match)
		{
			cpt = -1;
		}

		return cpt;
	}

	/// <summary>
	/// Returns a queued or current screen with this ID instead of building a duplicate. Otherwise
	/// the new screen is built first, and only if that succeeds are all others closed and the new
	/// one queued, to be shown on the next Update.
	/// </summary>
	public InterfaceBase OpenInterface (int _interfaceID, params object[] _parameters)
	{
		InterfaceBase interfaceToReturn = null;
		InterfaceBase waitingInterface = m_waitingInterface.Find (inter => inter.interfaceID == _interfaceID);
		if (waitingInterface == null) {
			if (m_currentInterface == null || m_currentInterface.interfaceID != _interfaceID || m_currentInterface.isClosing) {
				if (m_currentInterface){
					m_currentInterface.PrepareCloseInterface();
				}
				interfaceToReturn = CreateInterface (_interfaceID, _parameters); 
				if (interfaceToReturn != null) {
					CloseAllInterface();
					m_waitingInterface.Add (interfaceToReturn);
				}
				return interfaceToReturn;
			}
		}
		if (waitingInterface != null) {
			interfaceToReturn = waitingInterface;
		} else {
			interfaceToReturn = m_currentInterface;
		}

		return interfaceToReturn;
	}
	
	public InterfaceBase AddInterface (int _interfaceID, bool _immediateAfter = true)
	{
		return AddInterface (_interfaceID, _immediateAfter, null);
	}

	public InterfaceBase AddInterface (int _interfaceID, bool _immediateAfter, params object[] _parameters)
	{		
		InterfaceBase interfaceToReturn = null;		
		if (m_parentInterface == null) {
			return null;
		}
		
		// test Tempo anyway
		int imatch = CheckTempo (_interfaceID, _parameters);
		// A delayed request that equals this call is dropped, since it is being added now.
		if (imatch != -1) {		
			m_tempoInterface.RemoveAt( imatch );
		}
		
		if (m_currentInterface == null || m_currentInterface.interfaceID != _interfaceID || m_currentInterface.isClosing) {
			// Every queued screen can veto the new one through CanAddOtherInterface, and an empty
			// queue accepts anything.
			if(m_waitingInterface.TrueForAll(pop => pop.CanAddOtherInterface(_interfaceID, _parameters))){
				interfaceToReturn = CreateInterface(_interfaceID, _parameters);
				if (interfaceToReturn != null && !interfaceToReturn.isClosing) {
						// Inserting at the head makes this screen the next one to be shown.
						if (_immediateAfter){
							m_waitingInterface.Insert(0, interfaceToReturn);
						}
						else {
							m_waitingInterface.Add (interfaceToReturn);
						}              
				} else {
					interfaceToReturn = null;
				}
			}
		}
		
		return interfaceToReturn;
	}

	public void CloseAllInterface ()
	{
		if (m_currentInterface != null && !m_currentInterface.isClosing) {
			m_currentInterface.CloseInterface ();
			m_currentInterface = null;
		}
		// Iterates over a copy because each CloseInterface can reach ManageCloseInterface, which
		// removes entries from m_waitingInterface.
		foreach (InterfaceBase inter in m_waitingInterface.ToArray ()) {
			if (!inter.isClosing){
				inter.CloseInterface ();
			}
		}
		m_waitingInterface.Clear ();
	}

	/// <summary>
	/// The method name must stay equal to CLOSE_INTERFACE and to the message that
	/// InterfaceBase.CloseInterface sends, otherwise screens never close.
	/// </summary>
	public void ManageCloseInterface (InterfaceBase _interfaceToClose)
	{
		if (_interfaceToClose != null) {
			_interfaceToClose.Hide ();
			if (m_currentInterface == _interfaceToClose) {
				// The current interface is destroyed; any other is taken out of the queue and
				// destroyed directly.
				CloseCurrentInterface (m_currentInterface.isNextOnClose);
			} else {
				m_waitingInterface.Remove (_interfaceToClose);
				Destroy (_interfaceToClose.gameObject);
			}
		}
	}

	/// <summary>
	/// With a valid ID, the current screen is closed only if its ID matches, while the default -1
	/// closes whatever is current. The field is cleared directly, so the back list is not touched.
	/// </summary>
	public void CloseCurrentInterface (bool _next = false, int _interfaceID = -1 )
	{
	    if (m_currentInterface != null)
	    {
	        if (IsValidInterfaceID(_interfaceID) && m_currentInterface.interfaceID != _interfaceID)
	            return;
	        m_currentInterface.Hide();
	        Object.Destroy(m_currentInterface.gameObject);
			
			m_currentInterface = null;
	    }
	}
	
	/// <summary>
	/// Removes the given ID from all three places: the delayed requests, the queue and the current
	/// slot.
	/// </summary>
	public void CloseInterface (int _interfaceID = -1)
	{
		List<TempoInterface> data = m_tempoInterface.FindAll (tmpInterface => tmpInterface.interfaceID == _interfaceID);
		if(data != null)
		{
			foreach( TempoInterface tempInterface in data) {
				m_tempoInterface.Remove(tempInterface);
			}
		}
		List<InterfaceBase> data2 = m_waitingInterface.FindAll (tmpInterface => tmpInterface.interfaceID == _interfaceID);
		if(data2 != null)
		{
			foreach(InterfaceBase inter in data2) {
				if(inter != null)
				{
				m_waitingInterface.Remove(inter);
					if(inter.gameObject != null)
					{
						Object.Destroy(inter.gameObject);
					}
				}
			}
		}

		if (m_currentInterface != null && m_currentInterface.interfaceID == _interfaceID) {
			CloseCurrentInterface ();
		}
	}

	/// <summary>
	/// Called only from Update while nothing is current; it assigns the field directly, so showing
	/// queued screens does not feed the back list.
	/// </summary>
	private void ShowNextInterface ()
	{	
		CloseCurrentInterface ();

		m_interfaceShow = true;
		m_currentInterface = m_waitingInterface [0];
		m_waitingInterface.RemoveAt (0);
		m_currentInterface.Show ();

	}
	
	public bool IsInterfaceShown
	{
		get
		{
			return m_interfaceShow;
		}
	}

	public bool IsInterfaceWaiting
	{
		get{
			return (m_waitingInterface.Count != 0);
		}
	}

	public bool IsAnotherInterWaiting (int idToTest)
	{
		// True only when the queue is non-empty and holds no screen with idToTest; for example, a
		// queue of [3,4] gives true for 5 and false for 4.
		bool result = (m_waitingInterface.Count != 0 && m_waitingInterface.TrueForAll(inter => idToTest != inter.interfaceID));
		return result;
	}
	
	/// <summary>
	/// Parents the screen under m_parentInterface, which is null until Awake runs.
	/// </summary>
	public InterfaceBase CreateInterface (int _interfaceID, params object[] _parameters)
	{
		return CreateInterface (m_parentInterface.transform, _interfaceID, _parameters);
	}
	
	/// <summary>
	/// Before Init builds the view, the screen gets its manager link, its ID and its parameters.
	/// </summary>
	public InterfaceBase CreateInterface (Transform _parentTransform, int _interfaceID, params object[] _parameters)
	{
		if (!IsValidInterfaceID (_interfaceID)) {
			return null;
		}

		InterfaceBase currentInterface = null;
		
		GameObject obj = new GameObject ();
		obj.transform.parent = _parentTransform;
		obj.transform.localPosition = Vector3.zero;
		
		currentInterface = InterfaceFactory (_interfaceID, obj);

		if (currentInterface != null) {
			currentInterface.interfaceManager = this;
			currentInterface.SetInterfaceID (_interfaceID);
			currentInterface.SetParams (_parameters);
			currentInterface.Init ();
			if (currentInterface.isClosing) {
				currentInterface = null;
			}
		}
		
		return currentInterface;
	}
	
	
	/// <summary>
	/// Subclasses override this to choose the concrete screen component for an ID.
	/// </summary>
	public virtual InterfaceBase InterfaceFactory (int _interfaceID, GameObject _interfaceObj)
	{
		if (_interfaceObj == null)
			return null;
		if (!IsValidInterfaceID (_interfaceID))
			return null;
		
		return (_interfaceObj.AddComponent<InterfaceBase> ());
	}
	
	
	/// <summary>
	/// Only strictly positive IDs are valid, so 0 and -1 mean no screen.
	/// </summary>
	public bool IsValidInterfaceID (int _interfaceID)
	{
		if (_interfaceID > 0)
			return true;
		return false;
	}
	
	/// <summary>
	/// A revisited ID trims everything after it, so with the list [2,5,7], passing 5 leaves [2,5],
	/// and a new 9 is appended. The list is capped at 20, keeping the oldest entries.
	/// </summary>
	public void SetPreviousInterfaceID (int _interfaceID)
	{
		m_previousInterfaceID = _interfaceID;
		if (IsValidInterfaceID (_interfaceID)) {
			int index = m_backInterfaceList.IndexOf (_interfaceID);
			if (index >= 0) {
				index ++;
				int count = m_backInterfaceList.Count - index;
				if (count > 0) {
					m_backInterfaceList.RemoveRange (index, count);
				}
			} else {
				m_backInterfaceList.Add (_interfaceID);
			}

			int maxCount = 20;
			if (m_backInterfaceList.Count > maxCount) {
				m_backInterfaceList.RemoveRange (maxCount, m_backInterfaceList.Count - maxCount);
			}
		}
	}

	public bool IsBackInterface ()
	{
		return (m_backInterfaceList.Count > 0);
	}

	public int GetBackInterfaceID ()
	{
		if (IsBackInterface ()) {
			return m_backInterfaceList [m_backInterfaceList.Count - 1];
		}
		return -1;
	}

	/// <summary>
	/// The old current ID goes to SetPreviousInterfaceID, and then the new ID, if found above index
	/// 0, is cut off with everything after it. For example, [2,5,7] with current 7 and new 5 leaves
	/// [2].
	/// </summary>
	public virtual void ManageInterfaceIDFlow (int _newInterfaceID)
	{                                        
            SetPreviousInterfaceID (m_currentInterfaceID);
            m_currentInterfaceID = _newInterfaceID;
            int index = m_backInterfaceList.IndexOf (_newInterfaceID);
            if (index > 0) {
                m_backInterfaceList.RemoveRange (index, m_backInterfaceList.Count - index);
            }
	}
	
	/// <summary>
	/// Defers the refresh to the next Update, so several calls within one frame cause a single
	/// refresh.
	/// </summary>
	public void Refresh ()
	{
		m_needRefresh = true;
	}
	
	private void onRefresh ()
	{
		m_needRefresh = false;
		
		if (currentInterface != null && currentInterface.CanBeRefresh)
			currentInterface.Refresh ();
	}
	
}
