using UnityEngine;
using System.Collections.Generic;

//! On-screen console: keeps the last lines logged and draws them
public class MEConsole : MonoBehaviour
{
	const int MAX_LINES = 30;

	static List<string> m_lines = new List<string>();

	public static void Log(object a_message)
	{
		Log(a_message, false);
	}

	//! a_debugLog: a debug line, kept only in a debug build
	public static void Log(object a_message, bool a_debugLog)
	{
		if(a_debugLog && !Debug.isDebugBuild)
			return;

		m_lines.Add("" + a_message);
		if(m_lines.Count > MAX_LINES)
			m_lines.RemoveAt(0);
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), string.Join("\n", m_lines.ToArray()));
	}
}
