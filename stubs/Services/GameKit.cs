// Stands in for the GameKit Bluetooth peer-to-peer plugin (GameKitBinding, GameKitManager): a device with no
// peers. Only a test connects one (GameKitManager.ConnectPeerForTest) and plays the peer's device: what this
// device sends goes to GameKitManager.sent, and the peer's messages (ReceiveForTest) are delivered on the next
// frame to the named object and method (GameObject.Find + SendMessage), as the plugin delivers them.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GameKitBinding
{
	internal static readonly List<string> s_peers = new List<string>();

	/// <summary>No picker is shown: the peer list stays as it is.</summary>
	public static void showPeerPicker(bool b) {}
	public static void setAutoConnectPeers(bool b) {}
	public static void invalidateSession() { s_peers.Clear(); }
	public static string[] getConnectedPeers() { return s_peers.ToArray(); }

	/// <summary>Returns null once the message is sent, the reason when it is not.</summary>
	public static string sendData(string gameObjectName, string methodName, string data, bool reliable)
	{
		if (s_peers.Count == 0)
			return "no peer connected";
		GameKitManager.sent.Add(data);
		return null;
	}
}

public class GameKitManager : PluginManager<GameKitManager>
{
	public static event Action<string> peerConnectedEvent;
	public static event Action<string> peerDisconnectedEvent;
	public static event Action peerPickerCancelledEvent;

	/// <summary>The messages this device sent to its peer, in order.</summary>
	public static readonly List<string> sent = new List<string>();

	/// <summary>For tests only: a message from the peer's device.</summary>
	public static void ReceiveForTest(string gameObjectName, string methodName, string data)
	{
		Later(() =>
		{
			GameObject target = GameObject.Find(gameObjectName);
			if (target != null)
				target.SendMessage(methodName, data, SendMessageOptions.DontRequireReceiver);
		});
	}

	/// <summary>For tests only: a peer connects, at once.</summary>
	public static void ConnectPeerForTest(string peerId)
	{
		GameKitBinding.s_peers.Add(peerId);
		// Only the scene's live objects hear it (a test rebuilds the scene, a device never does).
		foreach (Action<string> handler in peerConnectedEvent?.GetInvocationList() ?? new Delegate[0])
			if (!(handler.Target is UnityEngine.Object target) || target != null)
				handler(peerId);
	}
}
