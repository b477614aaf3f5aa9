/*
 * Init looks up the scene object named PlayHavenManager; the flag is set only when it is found, so
 * later calls retry the lookup.
 */
using UnityEngine;

public class MEPlayHaven : MonoBehaviour {
	
	private static bool init = false;
	private static GameObject m_inst = null;
	
	
	public static void Init()
	{
		if (init) {
			return;
		}

		m_inst = GameObject.Find("PlayHavenManager");
		if (m_inst != null) {
			init = true;
		}
	}
	
	public void showMoreApps(){

	}
}
