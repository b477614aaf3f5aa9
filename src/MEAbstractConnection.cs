/*
 * Routes login and logout requests through static methods to whichever subclass instance was last
 * enabled, recording each phase in MEProfile.GlobalState. A request sets CONNECT or DISCONNECT and
 * calls the subclass's abstract hook. The subclass reports completion through LoggedIn, LoggedInFB
 * or LoggedOut, which set LOGGEDIN or DISCONNECTED, run the matching hook, then fire
 * m_onConnection or m_onDiconnection.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;

public abstract class MEAbstractConnection : MonoBehaviour {

	/// <summary>
	/// Set in OnEnable, so the most recently enabled subclass receives every static call.
	/// </summary>
	protected static MEAbstractConnection m_instance = null;
	protected abstract bool _Login();
	protected abstract bool _LoginFB();
	protected abstract void _LoggedIn();
	protected abstract void _LoggedInFB();
	protected abstract bool _Logout (bool a_must_erase_data = true);
	protected abstract void _LoggedOut();
	protected abstract bool _reLogin();
	public static System.Action m_onConnection = null;
	public static System.Action m_onDiconnection = null;

	protected MEAbstractConnection(){
	}
	void OnEnable()
	{
		m_instance = this;
	}

	public static bool reLogin(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.CONNECT;
		// With no enabled instance, the request methods still set the state and report true.
		return m_instance != null ? m_instance._reLogin() : true;
	}

	public static bool Login(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.CONNECT;
		return m_instance != null ? m_instance._Login() : true;
	}
	protected static bool Login_fb(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.CONNECT;
		return m_instance != null ? m_instance._LoginFB() : true;
	}

	protected static void LoggedInFB(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.LOGGEDIN;
		if (m_instance != null) //C'est la classe qui a demankder le Loging
			m_instance._LoggedInFB();
		// Subscribers run after the subclass hook, so they see its finished login work.
		if (m_onConnection != null){
			m_onConnection();
		}
	}

	protected static void LoggedIn(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.LOGGEDIN;
		if (m_instance != null) //C'est la classe qui a demankder le Loging
			m_instance._LoggedIn();
		if (m_onConnection != null){
			m_onConnection();
		}
	}

	public static bool Logout (bool a_must_erase_data = true) {
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.DISCONNECT;
		return m_instance != null ? m_instance._Logout(a_must_erase_data) : true;
	}

	protected static void LoggedOut(){
		MEProfile.GlobalState = MEProfile.MEPROFILE_GLOBAL_STATUS_t.DISCONNECTED;
		if (m_instance != null) //C'est la classe qui a demankder le Loging
			m_instance._LoggedOut();
		if (m_onDiconnection != null){
			m_onDiconnection();
		}
	}
}
