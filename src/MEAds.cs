/*
 * Chooses an ad configuration per platform and routes ad requests to the provider wrappers. Each
 * MEAdsConfig holds the inspector-set switches and keys for one platform, and Profile picks the
 * one matching MEngine.DeviceType. Awake initialises each enabled provider from that profile, and
 * the static Display, Show and Delete methods dispatch on ADS_REGIE_t, with m_lastBannerRegie
 * remembering which provider DeleteBanner must remove.
 */
using UnityEngine;

[System.Serializable]
public class MEAdsConfig
{
	public bool	m_enableAdWhirl;
	
	public bool	m_enableAdWhirlJumpTap;
	public bool	m_enableFlurry;
	public bool	m_enableTapjoy;
	public bool	m_enablePlayHaven;
	public bool	m_enableMoPub;
	
	public string	m_adwhirlPublisherId = string.Empty;
	public string	m_adwhirlJumptapPublisherId = string.Empty;
	public string	m_adwhirlJumptapSiteId = string.Empty;
	public string	m_adwhirlJumptapSpotId = string.Empty;
	
	public string	m_flurryAppId = string.Empty;
	
	public string	m_tapjoyAppId = string.Empty;
	public string	m_tapjoySecretKey = string.Empty;
	
	public string m_moPubAppId = string.Empty;
}
public class MEAds : MonoBehaviour {
	
	public	enum	ADS_REGIE_t
	{
		ADWHIRL	,
		TAPJOY	,
		FLURRY	,
		PLAYHAVEN,
		MOPUB	,
		NONE	,
	}
	
	public MEAdsConfig	m_iOsProfile	= null;
	public MEAdsConfig	m_androidProfile= null;
	public MEAdsConfig	m_pcProfile		= null;
	public GameObject m_prefabFlurryManager = null;
	public GameObject	m_prefabTapjoyManager = null;
	public GameObject	m_prefabAndroidTapjoyManager = null;
	public GameObject	m_prefabMoPubIOSManager = null;
	public GameObject	m_prefabMoPubAndroidManager = null;
	
	/// <summary>
	/// Re-evaluated on every access; WebBrowser and PC share m_pcProfile, and any other device type
	/// yields null.
	/// </summary>
	public MEAdsConfig	Profile
	{
		get {
			
			switch( MEngine.DeviceType )
			{
			case MEDeviceType.Android:
				return m_androidProfile;
			case MEDeviceType.iOs:
				return m_iOsProfile;
			case MEDeviceType.WebBrowser:
			case MEDeviceType.PC:
				return m_pcProfile;
			}
			return null;
		}
	}
	
	protected static MEAds	m_instance = null;
	protected static MEAds.ADS_REGIE_t m_lastBannerRegie = MEAds.ADS_REGIE_t.NONE;
	
	private void	Awake()
	{
		// Set before the profile check, so the instance is recorded even on a platform with no
		// profile.
		m_instance	= this;

		if( Profile == null )
			return;
		
		if( Profile != null && Profile.m_enableFlurry )
		{
			FlurryAppCircle.Init(Profile.m_flurryAppId, m_prefabFlurryManager);
		}
		
		if( Profile.m_enableTapjoy )
		{
			// Android gets the Android prefab and every other device type, PC included, gets the
			// iOS one; MoPub below follows the same rule.
			Tapjoy.Init(Profile.m_tapjoyAppId, Profile.m_tapjoySecretKey, 
				MEngine.DeviceType == MEDeviceType.Android ? m_prefabAndroidTapjoyManager : m_prefabTapjoyManager);
		}
		
		if( Profile.m_enableMoPub )
		{
			MEMoPub.Init( Profile.m_moPubAppId, MEngine.DeviceType == MEDeviceType.Android ? m_prefabMoPubAndroidManager : m_prefabMoPubIOSManager );
		}
	}
	
	
	public static void	DisplayMorApps( ADS_REGIE_t a_regie )
	{

	}
	public static void	DisplayIntersticial( ADS_REGIE_t a_regie )
	{
		// Uses an empty location name; only the Flurry branch passes it on.
		DisplayIntersticial (a_regie, string.Empty);
	}

	public static void	DisplayIntersticial( ADS_REGIE_t a_regie, string a_location_name )
	{
		// Providers other than MoPub and Flurry match no case and nothing happens.
		switch( a_regie )
		{
		case ADS_REGIE_t.MOPUB:
			MEMoPub.showInterstitial();
			break;
		case ADS_REGIE_t.FLURRY:
			FlurryAppCircle.showFullScreenAd( a_location_name );
			break;
		}
	}

	public static void	DisplayBanner( ADS_REGIE_t a_regie )
	{
		switch( a_regie )
		{
			case ADS_REGIE_t.ADWHIRL:
			break;
			case ADS_REGIE_t.FLURRY :
				FlurryAppCircle.showAd( string.Empty );
				break;
			case ADS_REGIE_t.TAPJOY :
				Tapjoy.CreateBanner();
				break;
			case ADS_REGIE_t.MOPUB :
				MEMoPub.CreateBanner();
				break;
		}

		// Recorded even for ADWHIRL, PLAYHAVEN or NONE, where no provider call is made.
		m_lastBannerRegie = a_regie;
	}
	public static void	DeleteBanner()
	{
		switch( m_lastBannerRegie )
		{
			case ADS_REGIE_t.ADWHIRL:
			break;
			case ADS_REGIE_t.FLURRY :
				FlurryAppCircle.removeAd();
				break;
			case ADS_REGIE_t.TAPJOY :
				Tapjoy.DeleteBanner();
				break;
			case ADS_REGIE_t.MOPUB :
				MEMoPub.DeleteBanner();
				break;
		}

		// Reset so a second DeleteBanner call matches no case and does nothing.
		m_lastBannerRegie = ADS_REGIE_t.NONE;
	}
	public static void	ShowForWinMoney( ADS_REGIE_t a_regie )
	{
		switch( a_regie )
		{
			case ADS_REGIE_t.FLURRY :
				FlurryAppCircle.showFullScreenAd( string.Empty );
				break;
			case ADS_REGIE_t.TAPJOY :
				Tapjoy.ShowOffers();
				break;
		}

		// Overwrites the banner record, so after ShowForWinMoney(TAPJOY) a DeleteBanner call goes
		// to Tapjoy.DeleteBanner, whatever banner was shown before.
		m_lastBannerRegie = a_regie;

	}
}
