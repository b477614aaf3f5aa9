/*
 * Shows ads for each menu page and sends analytics events for the chicken-fighting game. Start
 * schedules a return reminder, hooks the menu, fight and tutorial callbacks, and fills a table
 * that maps page names to lists of AdsCall entries. onEnterPage then logs the page visit and runs
 * each entry in list order, while onExitPage deletes the banner once per entry. The static
 * instance getter finds the scene's component on first use. The static track methods turn game
 * events into FlurryAppCircle.logEvent calls with string parameter dictionaries and, for many of
 * them, a pipe-separated string passed to HoneyTracksTracker.
 */
using UnityEngine;
using System.Collections.Generic;
using BulkyPix.Unity;


/// <summary>
/// One ad action for a page: which ad library (m_lib) and what kind of display (m_call). Start
/// shares one instance across several pages, so changing its fields changes it on every page that
/// lists it.
/// </summary>
public class AdsCall
{
	/// <summary>
	/// When left unset, this holds the default value of MEAds.ADS_REGIE_t, as the first
	/// interstitial built in Start does.
	/// </summary>
	public MEAds.ADS_REGIE_t m_lib;
	public TYPE_ADS_ENUM m_call;
}

/// <summary>
/// Expected once in the scene, found by type or on a GameObject named "ads" (see FindInstance).
/// </summary>
public class ChickenAds: MonoBehaviour
{	
	/// <summary>
	/// Kind of tracking call passed to HoneyTracksTracker together with its pipe-separated
	/// parameter string.
	/// </summary>
	public enum HoneyTracksActionType
	{
		TrackClick,
		TrackFeatureUsage,
		TrackLevelUp,
		TrackLogin,
		TrackLogout,
		TrackSignup,
		TrackUserBirthyear,
		TrackUserGender,
		TrackUserCustomStaticClassific,
		TrackViralityInvitation,
		TrackViralityInviteAcceptance,
		TrackVirtualCurrencyPurchase,
		TrackVirtualGoodsFeaturePurchase,
		TrackVirtualCurrencyChargeback,
	}
	
	const bool USE_HONEY_TRACKS = true;
	
	List<string> m_page_totrack = new List<string>();
	/// <summary>
	/// Maps a page name to the ads run, in list order, when that page loads; pages missing from the
	/// table get page tracking only.
	/// </summary>
	Dictionary<string, List<AdsCall> > m_call_on_page = new Dictionary<string, List<AdsCall> >();
	
	#region Static
	static ChickenAds m_instance = null;
	public static ChickenAds instance{
		get{
			// Unity's overloaded ! is true both for null and for a destroyed component, so the
			// lookup runs again after the component is destroyed; the getter can still return null
			// when no instance exists.
			if(!m_instance)
			{	
				m_instance = ChickenAds.FindInstance();
			}
			
			
			return m_instance;
		}
	}
	static bool m_wasWarned = false;
	
	/// <summary>
	/// Looks first for any active ChickenAds in the scene, then falls back to the component on a
	/// GameObject named "ads"; returns null when both fail.
	/// </summary>
	static ChickenAds FindInstance()
	{
		ChickenAds p_s = FindObjectOfType(typeof(ChickenAds)) as ChickenAds;
		
		if (!p_s)
		{
			GameObject p_container  = GameObject.Find("ads");
			if(p_container != (GameObject)null)
			{
				p_s = p_container.GetComponent<ChickenAds>();
			}
		}
	
		if (!p_s && !m_wasWarned)
		{
			m_wasWarned = true;
		}
		return p_s;
	}
	
	public void Start(){
		// Cancelling before scheduling keeps reminders from earlier launches from piling up:
		// launched, then relaunched three days later, the reminder fires eight days after the
		// relaunch.
		MENotifications.CancelAllLocalNotification();
		MENotifications.RecordLocaleNotification("Please Come Back To ChickenFight", System.DateTime.Now.AddDays(8));
		
		// Handlers are added with += each time Start runs, so another enabled ChickenAds would
		// subscribe a second time and repeat every ad.
		MEMenu.Instance.OnPageLoad += onEnterPage;
		MEMenu.Instance.OnPageUnload += onExitPage;
		ChickenFight.m_callBackEndFight += onEndFight;
		ChickenTutorials.callBackTutoStep += onTutorialStep;
		
		m_page_totrack = new List<string>();
		m_call_on_page = new Dictionary<string, List<AdsCall> >();
		
		// m_lib is not set, so this interstitial goes through MEAds.DisplayIntersticial with the
		// enum's default library.
		AdsCall admarvel01Intersticial = new AdsCall();
		admarvel01Intersticial.m_call = TYPE_ADS_ENUM.ADS_INTERSTICIAL_T;
		
		
		// Dictionary.Add throws on a duplicate key, so each page name may be added only once;
		// later lines use the indexer on names added here, which throws KeyNotFoundException if
		// those lines are moved before the Add.
		m_call_on_page.Add("Poulailler", new List<AdsCall>());
		m_call_on_page["Poulailler"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("Equipements", new List<AdsCall>());
		m_call_on_page["Equipements"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("PillsWindow", new List<AdsCall>());
		m_call_on_page["PillsWindow"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("SeedsWindow", new List<AdsCall>());
		m_call_on_page["SeedsWindow"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("CapacitÃ©s", new List<AdsCall>());
		m_call_on_page["CapacitÃ©s"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("Training", new List<AdsCall>());
		m_call_on_page["Training"].Add(admarvel01Intersticial);
		
		m_call_on_page.Add("Evolution", new List<AdsCall>());
		m_call_on_page["Evolution"].Add(admarvel01Intersticial);
		
		
		// onEnterPage routes PLAYHAVEN interstitials to onPlayHavenIntersticial with the page name
		// as placement instead of to MEAds.
		AdsCall playHavenIntersticial = new AdsCall();
		playHavenIntersticial.m_lib = MEAds.ADS_REGIE_t.PLAYHAVEN;
		playHavenIntersticial.m_call = TYPE_ADS_ENUM.ADS_INTERSTICIAL_T;
		
		// FightingPage gets an empty list: entering it logs the visit but shows nothing, and
		// onEndFight uses its name as a placement.
		m_call_on_page.Add("FightingPage", new List<AdsCall>());
		// After the banner below, Poulailler has three entries, and entering it calls
		// DisplayIntersticial(default library, "Poulailler"), then
		// onPlayHavenIntersticial("Poulailler"), then DisplayBanner(MOPUB).
		m_call_on_page["Poulailler"].Add(playHavenIntersticial);
		
		m_call_on_page["Evolution"].Add(playHavenIntersticial);
		
		m_call_on_page.Add("DeathWarning", new List<AdsCall>());
		m_call_on_page["DeathWarning"].Add(playHavenIntersticial);
		
		// One MoPub banner object shared by every page below; pages already in the table get it
		// appended after their interstitials.
		AdsCall moppubBanner = new AdsCall();
		moppubBanner.m_lib = MEAds.ADS_REGIE_t.MOPUB;
		moppubBanner.m_call = TYPE_ADS_ENUM.ADS_BANNER_T;
		
		m_call_on_page["Training"].Add(moppubBanner);
		m_call_on_page["CapacitÃ©s"].Add(moppubBanner);
		m_call_on_page["Equipements"].Add(moppubBanner);
		m_call_on_page["PillsWindow"].Add(moppubBanner);
		m_call_on_page["SeedsWindow"].Add(moppubBanner);
		m_call_on_page["Poulailler"].Add(moppubBanner);
		
		m_call_on_page.Add("MoreApps", new List<AdsCall>());
		m_call_on_page["MoreApps"].Add(moppubBanner);
		
		m_call_on_page.Add("ConnectionPage", new List<AdsCall>());
		m_call_on_page["ConnectionPage"].Add(moppubBanner);
		
		m_call_on_page.Add("DailyReward", new List<AdsCall>());
		m_call_on_page["DailyReward"].Add(moppubBanner);
		
		m_call_on_page.Add("Shop", new List<AdsCall>());
		m_call_on_page["Shop"].Add(moppubBanner);
		
		m_call_on_page.Add("ChallengeFriends", new List<AdsCall>());
		m_call_on_page["ChallengeFriends"].Add(moppubBanner);
		
		m_call_on_page.Add("Arenes", new List<AdsCall>());
		m_call_on_page["Arenes"].Add(moppubBanner);
		
		m_call_on_page.Add("Credits", new List<AdsCall>());
		m_call_on_page["Credits"].Add(moppubBanner);
		
		Gamecenter.init();
	}
	
	/// <summary>
	/// Called by MEMenu.OnPageLoad. It returns early while playing inside the editor; otherwise
	/// every page visit is logged, and only pages in m_call_on_page trigger ads, each entry
	/// dispatched on m_call and, for interstitials, on whether m_lib is PLAYHAVEN.
	/// </summary>
	public void onEnterPage(string a_name){		
		if(Application.isEditor && Application.isPlaying)
			return;

		trackOpenPageEventWithFlurry(a_name);

		if(m_call_on_page.ContainsKey(a_name))
		{
			List<AdsCall> ads = m_call_on_page[a_name];
			
			foreach(AdsCall a in ads)
			{	
				if(a.m_call == TYPE_ADS_ENUM.ADS_BANNER_T)
				{
					MEAds.DisplayBanner(a.m_lib);
				}
				else if(a.m_call == TYPE_ADS_ENUM.ADS_MORE_APPS_T)
				{
					MEAds.DisplayMorApps(a.m_lib);
				}
				else if(a.m_call == TYPE_ADS_ENUM.ADS_INTERSTICIAL_T)
				{
					if(a.m_lib == MEAds.ADS_REGIE_t.PLAYHAVEN)
						onPlayHavenIntersticial(a_name);
					else
						MEAds.DisplayIntersticial(a.m_lib, a_name);
				}
			}
		}
	}
	
	/// <summary>
	/// Called by MEMenu.OnPageUnload. Whatever the entry kind, it calls MEAds.DeleteBanner once per
	/// entry, so Poulailler with three entries calls it three times; pages not in the table do
	/// nothing.
	/// </summary>
	public void onExitPage(string a_name){
		if(Application.isEditor && Application.isPlaying)
			return;
		
		if(m_call_on_page.ContainsKey(a_name))
		{
			List<AdsCall> ads = m_call_on_page[a_name];
			
			foreach(AdsCall a in ads)
			{	
				if(a.m_call == TYPE_ADS_ENUM.ADS_BANNER_T)
				{
					MEAds.DeleteBanner();
				}
				else if(a.m_call == TYPE_ADS_ENUM.ADS_MORE_APPS_T)
				{
					MEAds.DeleteBanner();
				}
				else if(a.m_call == TYPE_ADS_ENUM.ADS_INTERSTICIAL_T)
				{
					MEAds.DeleteBanner();
				}
			}
		}
	}
	
	/// <summary>
	/// Subscribed to ChickenFight.m_callBackEndFight in Start; uses "FightingPage" as the placement
	/// name.
	/// </summary>
	public void onEndFight()
	{
		onPlayHavenIntersticial("FightingPage");
	}
	
	/// <summary>
	/// Only steps 2, 4 and 6 map to placements; every other step is ignored.
	/// </summary>
	public void onTutorialStep(int step)
	{
		if(step == 2)
			onPlayHavenIntersticial("tuto");
		else if(step == 4)
			onPlayHavenIntersticial("tuto_2");
		else if(step == 6)
			onPlayHavenIntersticial("tuto_3");
	}
	
	
	
	
	
	public void onPlayHavenIntersticial(string a_placement){
	}
	
	
	/// <summary>
	/// PLAYHAVEN goes through onPlayHavenIntersticial with the "more_apps" placement; every other
	/// library uses MEAds.DisplayMorApps.
	/// </summary>
	public void showMoreApps(MEAds.ADS_REGIE_t a_regie)
	{
		if(a_regie == MEAds.ADS_REGIE_t.PLAYHAVEN)
			onPlayHavenIntersticial("more_apps");
		else
			MEAds.DisplayMorApps(a_regie);
	}

	/// <summary>
	/// Tapjoy.showDailyReward is reached only when CFMain reports the user as authenticated.
	/// </summary>
	public void showDailyOfferwalls()
	{
		// display connection warning if the user is not connected
		if (!CFMain.Instance.isAuthentified())
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__DailyGiftError"), UTextManager.GetText("txt__DailyGiftErrorMustConnect"), MEPopupType.Alert);
			return;
		}
		Tapjoy.showDailyReward();
	}
	
	/// <summary>
	/// Uses the same authentication gate as showDailyOfferwalls with its own texts; the profile id
	/// is handed to FlurryAppCircle before the full-screen ad is requested under a fixed placement
	/// name.
	/// </summary>
	public void showFreeGiftOfferwalls()
	{
		// display connection warning if the user is not connected
		if (!CFMain.Instance.isAuthentified())
		{
			MEMenu.AddPopup(UTextManager.GetText("txt__FreeGiftError"), UTextManager.GetText("txt__FreeGiftErrorMustConnect"), MEPopupType.Alert);
			return;
		}
		FlurryAppCircle.setUserId(MEProfile.id);
		FlurryAppCircle.showFullScreenAd("Chicken_Fighters_ios");
		
	}
	
	#endregion	
	#region HoneyTracks Track for Honey Pot
	#region Flurry Track
	private static void HoneyTracksTracker(HoneyTracksActionType actionType, string parameters)
	{
		return;
	}
	
	/// <summary>
	/// Logs the "start" event; the login tracking call carries a null parameter string.
	/// </summary>
	public static void trackStartEventWithFlurry()
	{
		HoneyTracksTracker(HoneyTracksActionType.TrackLogin, null);
		
		FlurryAppCircle.logEvent("start");
	}
	
	/// <summary>
	/// The try/catch swallows any exception from building or logging the event, so tracking a pack
	/// purchase never throws back to its caller. At level 12 the tracking string is
	/// "IAP_PURCHASE|&lt;type&gt;|12|N/A|1".
	/// </summary>
	public static void trackBuyPackEventWithFlurry(CHICKEN_PRODUCT_ID a_type, int level)
	{
		try
		{
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters.Add("type", a_type.ToString());
			FlurryAppCircle.logEvent("buy_pack", parameters);
			
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "IAP_PURCHASE|" + a_type.ToString() + "|" + level.ToString() + "|N/A|1");
		}
		catch (System.Exception)
		{
		}
	}
	
	/// <summary>
	/// The member name from ToString is sent as the "type" parameter of buy_item.
	/// </summary>
	public enum TYPE_BUY_TRACKING {
		
		
		WEAPON = 0,
		CUSTOMIZATION,
		CASQUE,
		ARMOR,
		ABILITIES,
		PILLS,
		PACK
		
	}
	
	/// <summary>
	/// Logs buy_item with all four values as strings, then derives a tracking item name from the
	/// type and, for CUSTOMIZATION, from a_id. There is no try/catch here, and the second tracking
	/// call reads the current chicken's level through ChickenManager.Instance.
	/// </summary>
	public static void trackBuyEventWithFlurry(TYPE_BUY_TRACKING a_type, int a_id, int a_eggs_value, int a_plume_value)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("type", a_type.ToString());
		parameters.Add("id", a_id.ToString());
		parameters.Add("eggs", a_eggs_value.ToString());
		parameters.Add("plume", a_plume_value.ToString());
		
		FlurryAppCircle.logEvent("buy_item", parameters);

		
		string itemName = "ITEM_UNKNOWN";
		switch(a_type)
		{
		case TYPE_BUY_TRACKING.ABILITIES:
			itemName = "ITEM_ABILITIES";
			break;
		case TYPE_BUY_TRACKING.ARMOR:
			itemName = "ITEM_ARMOR";
			break;
		case TYPE_BUY_TRACKING.CASQUE:
			itemName = "ITEM_HELMET";
			break;
		case TYPE_BUY_TRACKING.CUSTOMIZATION:
			// a_id picks the customised part: 0 beak, 1 comb, 2 paws, 3 skin, 4 eyes, and any
			// other id ITEM_RECUSTO_NONE.
			switch(a_id)
			{
			case 0:
				itemName = "ITEM_RECUSTO_BEAK";
				break;
			case 1:
				itemName = "ITEM_RECUSTO_COMB";
				break;
			case 4:
				itemName = "ITEM_RECUSTO_EYES";
				break;
			case 2:
				itemName = "ITEM_RECUSTO_PAWS";
				break;
			case 3:
				itemName = "ITEM_RECUSTO_SKIN";
				break;
			default:
				itemName = "ITEM_RECUSTO_NONE";
				break;
			}
			break;
		case TYPE_BUY_TRACKING.PACK:
			itemName = "ITEM_PACK";
			break;
		case TYPE_BUY_TRACKING.PILLS:
			itemName = "ITEM_PILL";
			break;
		case TYPE_BUY_TRACKING.WEAPON:
			itemName = "ITEM_WEAPON";
			break;
		default:
			break;
		}

		// Eggs win whenever they are positive; otherwise feathers are reported even at 0. Eggs 10
		// with plume 50 gives "EGGS|10", and eggs 0 with plume 50 gives "FEATHERS|50".
		string currencyType = "FEATHERS|" + a_plume_value.ToString();
		if (a_eggs_value > 0)
			currencyType = "EGGS|" + a_eggs_value.ToString();

		// For WEAPON id 7 bought with 10 eggs, the string is "ITEM_WEAPON|7|EGGS|10|1".
		HoneyTracksTracker(HoneyTracksActionType.TrackVirtualGoodsFeaturePurchase, itemName + "|" + a_id + "|" + currencyType + "|1");
		HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, itemName + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|N/A|1");
	}

	public static void trackResetEventWithFlurry()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// Logs reset_player_list with an empty parameter dictionary.
		FlurryAppCircle.logEvent("reset_player_list", parameters);
	}
	
	public static void trackGetLevelEventWithFlurry(int a_level)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("level", a_level.ToString());
		
		FlurryAppCircle.logEvent("win_level", parameters);
		
		// Sends two tracking calls: the bare level for the level-up, then a GAME_LEVEL_REACHED
		// feature string.
		HoneyTracksTracker(HoneyTracksActionType.TrackLevelUp, a_level.ToString());
		HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_LEVEL_REACHED|" + a_level.ToString() + "|N/A|N/A|1");
	}
	
	public static void trackGeStatEventWithFlurry(ChickenStat stat, int a_level)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("stat",stat.ToString());
		// The level goes under the key "a_level" here, while the other level events use "level".
		parameters.Add("a_level", a_level.ToString());
		
		FlurryAppCircle.logEvent("get_stat", parameters);
		
		HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GET_STAT|" + stat.ToString() + "|" + a_level + "|N/A|1");
	}
	
	public static void trackGetAbilityEventWithFlurry(int capacityId, int a_level)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("level", a_level.ToString());
		parameters.Add("capacity", capacityId.ToString());
		
		FlurryAppCircle.logEvent("get_ability", parameters);
		
		HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GET_ABILITY|" + capacityId.ToString() + "|" + a_level + "|N/A|1");
	}
	
	public static void trackSetStatEventWithFlurry(ChickenStat a_stat, int a_value)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("stat", a_stat.ToString());
		parameters.Add("value", a_value.ToString());
		
		FlurryAppCircle.logEvent("choose_stat", parameters);
	}
	
	public static void trackInviteFriendEventWithFlurry()
	{
		HoneyTracksTracker(HoneyTracksActionType.TrackViralityInvitation, "friendRequest|Facebook|1");
	}
	
	public static void trackAcceptInviteEventWithFlurry()
	{
		HoneyTracksTracker(HoneyTracksActionType.TrackViralityInviteAcceptance, "friendRequest|Facebook|1");
	}
	

	/// <summary>
	/// The button name goes to Flurry as button_name and to the click tracker followed by "|N/A".
	/// </summary>
	public static void trackButtonEventWithFlurry(string buttonname)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("button_name", buttonname);
		
		FlurryAppCircle.logEvent("button", parameters);

		HoneyTracksTracker(HoneyTracksActionType.TrackClick, buttonname + "|N/A");
	}

	public enum TYPE_TRAIN_TRACKING
	{
		PHYSICAL,
		CEREBRAL,
	}
	
	public static void trackTrainingEventWithFlurry(TYPE_TRAIN_TRACKING a_type)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("type_train",a_type.ToString());
		
		FlurryAppCircle.logEvent("train_player", parameters);
	}

	public enum TYPE_MATCH_TRACKING
	{
		SINGLEFIGHT,
		FRIENDFIGHT,
		DEATHFIGHT,
		TOURNAMENTFIGHT,
		BLUETOOTHFIGHT,
	}

	/// <summary>
	/// bool.ToString sends is_winner as "True" or "False", and the same flag picks the
	/// DIFFICULTY_WIN or DIFFICULTY_LOOSE string.
	/// </summary>
	protected static void trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING a_type, bool a_win)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("type_match",a_type.ToString());
		parameters.Add("is_winner",a_win.ToString());
		
		FlurryAppCircle.logEvent("play_match", parameters);

		if(a_win == true){
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "DIFFICULTY_WIN|N/A|N/A|N/A|1");
		}else{
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "DIFFICULTY_LOOSE|N/A|N/A|N/A|1");
		}

	}

	/// <summary>
	/// Maps FightType onto TYPE_MATCH_TRACKING: DEATH and DEATH_FRIENDS both become DEATHFIGHT, and
	/// MULTI and MULTI_FRIENDLY both become FRIENDFIGHT. Each case produces the play_match event,
	/// the difficulty string from the overload and a mode string with the current chicken level; a
	/// SINGLE win at level 5 adds "GAME_VS_IA|win|5|N/A|1". A value named in no case logs nothing.
	/// </summary>
	public static void trackPlayMatchEventWithFlurry(FightType a_type, bool a_win)
	{
		switch(a_type)
		{
		case FightType.DEATH:
		case FightType.DEATH_FRIENDS:
			trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING.DEATHFIGHT, a_win);
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_DEATHMATCH|" + (a_win ? "win" : "lose") + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|1");
			break;
		case FightType.MULTI:
		case FightType.MULTI_FRIENDLY:
			trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING.FRIENDFIGHT, a_win);
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_VS_PLAYERS|" + (a_win ? "win" : "lose") + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|1");
			break;
		case FightType.SINGLE:
			trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING.SINGLEFIGHT, a_win);
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_VS_IA|" + (a_win ? "win" : "lose") + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|1");
			break;
		case FightType.TOURNAMENT:
			trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING.TOURNAMENTFIGHT, a_win);
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_TOURNAMENT|" + (a_win ? "win" : "lose") + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|1");
			break;
		case FightType.BLUETOOTH:
			trackPlayMatchEventWithFlurry(TYPE_MATCH_TRACKING.BLUETOOTHFIGHT, a_win);
			HoneyTracksTracker(HoneyTracksActionType.TrackFeatureUsage, "GAME_BLUETOOTH|" + (a_win ? "win" : "lose") + "|" + ChickenManager.Instance.CurrentChicken.LEVEL + "|N/A|1");
			break;
		}
	}
	
	/// <summary>
	/// Called by onEnterPage for every loaded page, whether or not it has ads.
	/// </summary>
	public static void trackOpenPageEventWithFlurry(string a_page_name)
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		
		parameters.Add("page_name", a_page_name);
		
		FlurryAppCircle.logEvent("goto_page", parameters);
	}
	
	/// <summary>
	/// Logs a bare event name, with no parameters and no tracking string.
	/// </summary>
	public static void trackEventWithFlurry(string a_event)
	{
		FlurryAppCircle.logEvent(a_event);
	}
	#endregion
	#endregion
}
