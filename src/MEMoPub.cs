/*
 * Static entry points that MEAds calls for MoPub banners and interstitials, plus MoPub event
 * handlers.
 */
using UnityEngine;

public class MEMoPub : MonoBehaviour {

	private static string	m_id = string.Empty;
	private static bool		m_init = false;

	public static void	Init( string Id, GameObject a_prefabMoPubManager )
	{
	
	}

	public static void	showInterstitial()
	{
		// Returns at once while m_init is false; DeleteBanner has no such guard.
		if( m_init == false )
			return;
	
	}

	public static void CreateBanner()
	{
		if( m_init == false )
			return;
	
	}

	public static void DeleteBanner()
	{
	
	}


	public static void MOPUBonAdLoadedEvent()
	{
	}

	public static void MOPUBonAdFailedEvent()
	{
	}

	public static void MOPUBonInterstitialLoadedEvent()
	{
	}

	public static void MOPUBonInterstitialFailedEvent()
	{
	}

	public static void MOPUBonInterstitialDidExpireEvent()
	{
		DeleteBanner();
	}

}
