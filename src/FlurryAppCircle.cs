/*
 * Wraps the FlurryAnalytics plugin behind static calls so MEAds and other callers never touch it
 * directly. Init starts a session when a key is given, enables session reports on close and pause,
 * and subscribes the static space handlers at the bottom to FlurryManager's events. The logEvent
 * overloads and setUserId forward straight to FlurryAnalytics, filling in false for the timed flag
 * where the caller omits it.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlurryAppCircle : MonoBehaviour {
	
	//####################################################" >> START " >> FLURRY " >> CONTROLLER ############################
	
	public static void Init(string key, GameObject a_prefabFlurryManager) {
		// your API key is located on Flurry Dashboard
		if (key != null) {
			FlurryAnalytics.startSession(key);
		}

		FlurryAnalytics.setSessionReportsOnCloseEnabled(true);
		FlurryAnalytics.setSessionReportsOnPauseEnabled(true);

		// Subscribing with += adds one more handler on each call, so calling Init twice makes each
		// of these events invoke its handler twice.
		FlurryManager.spaceDidDismissEvent += spaceDidDismissEvent;
		FlurryManager.spaceWillLeaveApplicationEvent += spaceWillLeaveApplicationEvent;
		FlurryManager.spaceDidFailToRenderEvent += spaceDidFailToRenderEvent;
		FlurryManager.spaceDidFailToReceiveAdEvent += spaceDidFailToReceiveAdEvent;
		FlurryManager.spaceDidReceiveAdEvent += spaceDidReceiveAdEvent;
	}

	public static void showAd(string a_adspace) {
	}

	public static void setUserId(string a_uid) {
		FlurryAnalytics.setUserId(a_uid);
	}

	public static void showFullScreenAd(string a_adspace) {
	}
	public static void removeAd(string a_adspace = null) {
	}


	public static void logEvent(string a_event) {
		FlurryAnalytics.logEvent(a_event, false);
	}

	public static void logEvent(string a_event, bool a_isTimed) {

		FlurryAnalytics.logEvent(a_event, a_isTimed);
	}

	public static void logEvent(string a_event, Dictionary<string,string> a_parameters) {
		FlurryAnalytics.logEventWithParameters(a_event, a_parameters, false);
	}

	public static void logEvent(string a_event, Dictionary<string,string> a_parameters, bool a_isTimed) {
		FlurryAnalytics.logEventWithParameters(a_event, a_parameters, a_isTimed);
	}

	public static void endTimedEvent(string a_event, bool a_isTimed) {
		FlurryAnalytics.endTimedEvent(a_event);
	}

	//####################################################" >> END " >> FLURRY " >> CONTROLLER ############################

	// app circle error handling
	public static void spaceDidDismissEvent( string a_event )
	{
	}

	public static void spaceWillLeaveApplicationEvent( string a_event )
	{
	}

	public static void spaceDidFailToRenderEvent( string a_event )
	{
	}

	public static void spaceDidFailToReceiveAdEvent( string a_event ) {
	}
	
	public static void spaceDidReceiveAdEvent( string a_event ) {
	}
}
