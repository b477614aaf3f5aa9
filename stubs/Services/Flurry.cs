// Stands in for the Flurry analytics and ads plugin (FlurryAnalytics, FlurryManager): the calls are recorded
// (session, user, events) and the events logged; nothing is shown or sent; no ad ever arrives, so FlurryManager raises nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAnalytics
{
	public static string sessionKey;
	public static string userId;
	public static bool sessionReportsOnClose, sessionReportsOnPause;
	/// <summary>The logged events in order, with their parameters (null when none).</summary>
	public static readonly List<KeyValuePair<string, Dictionary<string, string>>> events = new List<KeyValuePair<string, Dictionary<string, string>>>();
	/// <summary>The timed events that were ended, in order.</summary>
	public static readonly List<string> endedEvents = new List<string>();

	public static void startSession(string key) { sessionKey = key; }
	public static void setSessionReportsOnCloseEnabled(bool b) { sessionReportsOnClose = b; }
	public static void setSessionReportsOnPauseEnabled(bool b) { sessionReportsOnPause = b; }
	public static void setUserId(string id) { userId = id; }
	public static void logEvent(string e, bool timed) { events.Add(new KeyValuePair<string, Dictionary<string, string>>(e, null)); Debug.Log("Flurry: event " + e); }
	public static void logEventWithParameters(string e, Dictionary<string, string> p, bool timed) { events.Add(new KeyValuePair<string, Dictionary<string, string>>(e, new Dictionary<string, string>(p))); Debug.Log("Flurry: event " + e + " " + string.Join(",", p)); }
	public static void endTimedEvent(string e) { endedEvents.Add(e); }
}

public class FlurryManager : MonoBehaviour
{
	public static event Action<string> spaceDidDismissEvent;
	public static event Action<string> spaceWillLeaveApplicationEvent;
	public static event Action<string> spaceDidFailToRenderEvent;
	public static event Action<string> spaceDidFailToReceiveAdEvent;
	public static event Action<string> spaceDidReceiveAdEvent;
}
