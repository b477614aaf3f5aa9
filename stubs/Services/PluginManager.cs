// Stands in for the native side of the device plugins (StoreKit, GameKit): as the plugins' native code does,
// their answers reach the game on a later frame, through the plugin's manager object in the scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PluginManager<T> : MonoBehaviour where T : PluginManager<T>
{
	static readonly Queue<Action> s_pending = new Queue<Action>();
	static T s_instance;

	/// <summary>Runs the answer on the next frame, making the manager object when there is none.</summary>
	protected static void Later(Action answer)
	{
		if (s_instance == null)
		{
			s_pending.Clear(); // answers to a scene that is gone
			s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			DontDestroyOnLoad(s_instance.gameObject);
		}
		s_pending.Enqueue(answer);
	}

	void Update()
	{
		for (int n = s_pending.Count; n > 0; n--)
			s_pending.Dequeue()();
	}
}
