/*
 * Static Tapjoy facade that keeps a tap-point balance in m_tappoints. Init resets it to zero, and
 * the TJ-prefixed handlers adjust it as results arrive: TJTapPointsReceived replaces the balance,
 * TJtappointsEarnedEvent adds to it, and TJTapPointsSpent subtracts from it and passes the spent
 * amount on to ChickenManager.
 */
using UnityEngine;
using System.Collections;

public class Tapjoy : MonoBehaviour {
		
	public	enum	TAPJOY_TYPES_t
	{
		TAPJOY_BANNER,
		TAPJOY_VIRTUALGOODS,
		TAPJOY_FEATURED_APPS,
		TAPJOY_OFFERS,
		TAPJOY_DAILY_REWARD,
	}
	
	private static TAPJOY_TYPES_t	m_tapjoy_type;
	private static bool initTapJoy = false;
	private static int m_tappoints = 0;
	
	public static void Init(string appId, string secret_key, GameObject a_prefabTapjoyManager ){
		
		m_tappoints = 0;

	}

	public static void CreateBanner(){
	}

	public static void DeleteBanner() {
	}

	public static void ShowOffers() {
	}
	
	//######################################## REWARD CALLBACKS >> [START]
	
	public static void ShowFullScreenAd( string a_currency )
	{
	}
	
	//######################################## REWARD CALLBACKS >> [END]
	
	//######################################## FEATURED APP CALLBACKS >> [START]
	
	public static void showFeaturedApp()
	{
	}
	
	//######################################## FEATURED APP CALLBACKS >> [END]
	
	////######################################## DAILY REWARD CALLBACKS >> [START]
	
	public static void showDailyReward()
	{
	}
	
	public static void showDailyReward(string a_currency)
	{
	}
	
	public static void TJdailyRewardAdLoadedEvent( bool a_ok )
	{
	}
	
	////######################################## DAILY REWARD CALLBACKS >> [END]
	
	
	//######################################## EXTRA FUNCTIONS >> [START]
	public static void spendTapPoints( int a_points ) 
	{
	}
	
	public static void getTapPoints() 
	{
	}
	
	//######################################## EXTRA FUNCTIONS >> [END]
	
	public static bool isFullscreenAdReady()
	{
		// Reports no fullscreen ad as ready in every case.
		return false;
	}

	public static void TJfullscreenAdDidLoadEvent(){
	}
	
	public static void TJVirtualGoodsPurchased(){
	}  
	
	public static void TJTapPointsReceived( int a_points )
	{
		// An absolute value that replaces whatever earn or spend events had accumulated.
		m_tappoints = a_points;
	}
	
	public static void TJReceiveTapPointsFailed( string error = "")
	{
	}
	
	public static void TJFeaturedAppDidLoadEvent( Hashtable a_table ){
	}
	
	public static void TJTapPointsSpent( int a_points )
	{
		m_tappoints -= a_points;
		
		// Clamped at zero: a balance of 3 with 5 spent gives 0 rather than -2.
		if( m_tappoints < 0 ) m_tappoints = 0;
		
		// Credits the full spent amount rather than the clamped difference, so the example above
		// still passes 5.
		ChickenManager.AddLowMoney( a_points, true );
	}
	
	public static void TJspendTapPointsFailed( string error = "" ){}
	public static void TJavailableItemsReceived( int a_items ){}
	public static void TJgetAvailableItemsFailed() {}
	public static void TJvirtualGoodDownloaded(){}
	public static void TJvideoAdBegan() {}
	public static void TJvideoAdClosedEvent(){}
	public static void TJviewClosedEvent() {}
	
	public static void TJtappointsEarnedEvent( int a_points )
	{
		// No upper clamp; adds to the balance however it was last set.
		m_tappoints += a_points;
	}
	
	public static void TJdidReceivedAdEvent() {}
	
	public static void TJdidFailToReceiveAdEvent( string a_error ) {}

}
