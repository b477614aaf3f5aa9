// Jobs 20-21, 23-24 and the online halves of 18, 25, 26 from the start: the two mini-games played to their end from
// MenuTraining; gifts, potions and the daily reward against the server stand-in on a free port, logged in with
// Facebook (two accounts, friends on Facebook).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TrainingGiftsJobsTests : OnlineJobsTest
{
	// A save with one young chicken, then the start up to its hub, offline.
	static Chicken Hub()
	{
		EngineLoop.Reset();
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "training-test-" + Guid.NewGuid());
		PlayerPrefs.SetString("PROFILE_REGISTERED", "OK");
		PlayerPrefs.SetString("PROFILE_MONEY", "2000");
		PlayerPrefs.SetString("PROFILE_CUSTOMDATALIST", "Chicken");
		PlayerPrefs.SetString("PROFILE_CUSTOM_Chicken", "<root><chicken id=\"0\" category=\"2\" evolved=\"2\" level=\"1\" last_level=\"1\" moral=\"50\""
			+ " intelligence=\"6\" speed=\"6\" fatigue=\"2\" name=\"Cocotte\" rgbSkin=\"FFAA00\" rgbEyes=\"0000FF\"/></root>");
		return Restart();
	}

	// The start again on the same save folder, up to the hub, offline.
	static Chicken Restart()
	{
		Scene.Build();
		Do("wait 1", "tap btn_start", "wait 2", "tap btn_retour", "wait 2", "tap btn_choice", "wait 1");
		return ChickenManager.Instance.CurrentChicken;
	}

	string Server(string command, params string[] fields)
	{
		Dictionary<string, string> f = new Dictionary<string, string> { { "command", command } };
		for (int i = 0; i + 1 < fields.Length; i += 2) f[fields[i]] = fields[i + 1];
		return m_game.Handle(f);
	}

	// An account linked to a Facebook id, with one chicken, 1000 feathers and 20 eggs; gives its session.
	string Account(string login, string fbId)
	{
		string pwd = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant();
		Server("add_user", "login", login, "email", login + "@mail.test", "pwd", pwd);
		string sessid = Server("login", "login", login, "pwd", pwd).Split('\x02')[6];
		Server("save_chickens", "sessid", sessid, "save_data", "<root><chicken id=\"0\" category=\"2\" evolved=\"2\" level=\"3\" last_level=\"3\" name=\"" + login + "\"/></root>");
		Server("associate_auth_fb", "sessid", sessid, "fb_id", fbId);
		Server("win_money", "sessid", sessid, "plume", "1000", "eggs", "20");
		return sessid;
	}

	// A run of the start whose save remembers a Facebook login of that account: the title logs in by itself.
	static void LogIn(int id, string fbId, string saveFolder = null, DateTime? lastSave = null)
	{
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		FB.Logout();
		Environment.SetEnvironmentVariable("FB_USER_ID", fbId);
		PlayerPrefs.SaveFolder = saveFolder ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gifts-test-" + Guid.NewGuid());
		foreach (var pref in new Dictionary<string, string> { { "PROFILE_REGISTERED", "OK" }, { "PROFILE_ID", id.ToString() }, { "PROFILE_FB_ID", fbId }, { "PROFILE_IS_FB_LAST_CONNECTION", "True" } })
			PlayerPrefs.SetString(pref.Key, pref.Value);
		if (lastSave != null) PlayerPrefs.SetString("PROFILE_DATE_SAVE", lastSave.ToString());
		Scene.Build();
		Do("wait 1", "tap btn_start", "wait 3");
	}

	static string Top() { return Program.Open().First().GetType().Name; }
	static string All() { return string.Join(" || ", Program.Open().Select(s => s.GetType().Name + ": " + string.Join(" | ", Program.Texts(s)))); }
	// The two gains the end popup shows.
	static int[] Gains() { return Program.Texts(Program.Open().First()).Where(t => t.StartsWith("mc_txt_recompense: +")).Select(t => int.Parse(t.Substring(20))).ToArray(); }

	// Runs the race; with jumps, the player taps as each barrier comes within a third of a second.
	static int[] Race(bool jump)
	{
		Do("tap btn_entrainement", "tap btn_encart_training_physique");
		RunChickenRun game = UnityEngine.Object.FindObjectOfType<RunChickenRun>();
		PlayerChicken runner = UnityEngine.Object.FindObjectOfType<PlayerChicken>();
		while (game.CurrentState != MiniGameBase.MiniGameState.END)
			if (jump && UnityEngine.Object.FindObjectsOfType<Barriere>().Select(b => b.transform.position.x - runner.transform.position.x).Any(d => d > 125 && d < 125 + runner.GetSpeed() / 3))
				Do("click 10 10");
			else
				EngineLoop.Frame();
		Do("wait 2");
		return Gains();
	}

	[Fact]
	public void RunChickenRunIsPlayedToItsEndAndItsGainsGoToTheChicken()
	{
		Chicken chicken = Hub();
		int[] gains = Race(jump: true);
		Assert.True(gains[0] > 1);
		Assert.Equal(2 + gains[0], chicken.GetStat(ChickenStat.fatigue, false));
		Assert.Equal(6 + gains[1], chicken.GetStat(ChickenStat.speed, false));
		Do("tap btn_retour");
		Assert.Equal("MenuTraining", Top());
		EngineLoop.Reset();
		chicken = Restart();
		Assert.Equal((2 + gains[0], 6 + gains[1]), (chicken.GetStat(ChickenStat.fatigue, false), chicken.GetStat(ChickenStat.speed, false)));
	}

	// Every barrier the chicken runs into slows it back down: without a jump the race ends at the least gains.
	[Fact]
	public void BarriersNotJumpedLeaveTheLeastGains()
	{
		Hub();
		Assert.Equal(new[] { 1, 1 }, Race(jump: false));
	}

	[Fact]
	public void EatThemAllIsPlayedToItsEndAndItsGainsGoToTheChicken()
	{
		Chicken chicken = Hub();
		// Worms in an order where good and bad ones once lost the score's fraction.
		UnityEngine.Random.seed = 1;
		Do("tap btn_entrainement", "tap btn_encart_training_cerebral");
		EatThemAll game = UnityEngine.Object.FindObjectOfType<EatThemAll>();
		// The worm comes out in the middle of the screen; the player taps there once a second.
		while (game.CurrentState != MiniGameBase.MiniGameState.END) Do("click 512 384");
		string[] texts = Program.Texts(Program.Open().First()).ToArray();
		int win = int.Parse(texts.First(t => t.StartsWith("mc_txt_win")).Substring(12));
		Assert.True(win + int.Parse(texts.First(t => t.StartsWith("mc_txt_wrong")).Substring(14)) > 0);
		int[] gains = Gains();
		// The mood gain is 1 + the score, a whole number of 3.5 steps, rounded.
		Assert.Contains(gains[0] - 1, Enumerable.Range(0, win + 1).Select(k => Mathf.RoundToInt(3.5f * k)));
		Assert.Equal(50 + gains[0], chicken.GetStat(ChickenStat.moral, false));
		Assert.Equal(6 + gains[1], chicken.GetStat(ChickenStat.intelligence, false));
		Do("tap btn_retour");
		Assert.Equal("MenuTraining", Top());
		EngineLoop.Reset();
		chicken = Restart();
		Assert.Equal((50 + gains[0], 6 + gains[1]), (chicken.GetStat(ChickenStat.moral, false), chicken.GetStat(ChickenStat.intelligence, false)));
		// The next tests draw unseeded again.
		UnityEngine.Random.seed = Environment.TickCount;
	}

	[Fact]
	public void AnUnwornHelmetIsGivenToAFacebookFriend()
	{
		Account("ann", "5001");
		string ben = Account("ben", "5002");
		Environment.SetEnvironmentVariable("FB_FRIENDS", "5002=Ben");
		LogIn(1, "5001");
		Do("tap btn_choice", "tap btn_equipement", "tap btn_casque", "tap btn_achat");
		// the cap worn is worn on the server's chicken too (equipItem)
		Until(() => Server("get_chickens", "sessid", MEServerDialog.m_sessid).Contains("<accessory id=\"5\" />"));
		Assert.Contains("<accessory id=\"5\" />", Server("get_chickens", "sessid", MEServerDialog.m_sessid));
		Do("tap btn_desequiper", "tap btn_offrir", "wait 2");
		Assert.Equal("MenuFriendsFacebook", Top());
		Do("tap mc_ligne_facebook_01");
		Assert.StartsWith("PopupGeneric: mc_txt_titre: Cadeau envoye", All());
		Assert.Equal(0, ChickenManager.Instance.MyHelmets[5].m_nbTotal);
		Assert.Equal("<gifts><gift gift_id=\"5\" sender_name=\"ann\" /></gifts>", Server("get_gifts", "sessid", ben));
		// the account no longer holds it, though nothing is left free
		Until(() => Server("getAvailableItems", "sessid", MEServerDialog.m_sessid) == "");
		Assert.Equal("", Server("getAvailableItems", "sessid", MEServerDialog.m_sessid));
	}

	// The gift shows at the next log-in and is added to the inventory; the server hands it over once.
	[Fact]
	public void AGiftArrivesOnceAtLogIn()
	{
		string ann = Account("ann", "5001");
		Account("ben", "5002");
		Server("give_gift", "sessid", ann, "id_friend", "2", "id_gift", "5");
		Server("give_gift", "sessid", ann, "id_friend", "2", "id_gift", "8");
		// a gift with a bad id is skipped
		Server("give_gift", "sessid", ann, "id_friend", "2", "id_gift", "-1");
		string save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "gifts-test-" + Guid.NewGuid());
		LogIn(2, "5002", save);
		Assert.StartsWith("PopupGift: mc_txt_titre: Gift | mc_txt_standard: From ann", All());
		// each gift's popup in turn
		Do("tap btn_valid", "wait 1");
		Assert.StartsWith("PopupGift: ", All());
		Do("tap btn_valid", "wait 1");
		Assert.Equal("MenuPoulailler", Top());
		Assert.Equal((1, 1), (ChickenManager.Instance.MyHelmets[5].m_nbFree, ChickenManager.Instance.MyArmors[8].m_nbFree));
		Assert.Equal("5\u00018", Server("getAvailableItems", "sessid", MEServerDialog.m_sessid));
		LogIn(2, "5002", save);
		Assert.Equal("MenuPoulailler", Top());
	}

	[Fact]
	public void APotionBoughtOnlineIsAddedOnTheServer()
	{
		string ann = Account("ann", "5001");
		LogIn(1, "5001");
		Do("tap btn_choice", "tap btn_laboratoire", "tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_achat");
		Assert.Equal("15\u00011000", Server("get_money", "sessid", ann));
		Assert.Equal("0\u00011\u00010\u00010\u00010\u00010", Server("get_potions", "sessid", ann));
	}

	[Fact]
	public void APotionArmedOnlineIsEnabledOnTheServer()
	{
		string ann = Account("ann", "5001");
		Server("add_potions", "sessid", ann, "fire", "1");
		LogIn(1, "5001");
		Do("tap btn_choice", "tap btn_potion01", "tap btn_laboratoire");
		Assert.Equal("0\u00011\u00010\u00010\u00011\u00010", Server("get_potions", "sessid", ann));
	}

	// Saved yesterday on the server at rank 2: the log-in credits rank 3's reward there and keeps the new rank, once a
	// day (a chicken created next reloads the server's save); offline, the device's save of yesterday is rewarded once.
	[Fact]
	public void TheDailyRewardOnlineIsCreditedAndItsRankKeptOnTheServer()
	{
		m_game.Clock = () => DateTime.UtcNow.AddDays(-1);
		string ann = Account("ann", "5001");
		Server("set_daily_rank", "sessid", ann, "dailyRank", "2");
		m_game.Clock = () => DateTime.UtcNow;
		LogIn(1, "5001", lastSave: DateTime.UtcNow.AddDays(-1));
		Assert.Equal("PopupDailyReward", Top());
		Assert.Equal((20 + Const.DAILY_EGG_GAIN[3]) + "\u0001" + (1000 + Const.DAILY_FEATHER_GAIN[3]), Server("get_money", "sessid", ann));
		Assert.Equal("3", Server("get_daily_rank", "sessid", ann));
		Do("tap btn_valid", "tap btn_fleche_blue02", "tap btn_choice", "wait 3");
		Assert.Equal("MenuEvolution", Top());
		Assert.Equal("3", Server("get_daily_rank", "sessid", ann));
		EngineLoop.Reset();
		FB.Logout();
		ChickenManager.m_currentChickenID = 0;
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "daily-test-" + Guid.NewGuid());
		PlayerPrefs.SetString("PROFILE_REGISTERED", "OK");
		PlayerPrefs.SetString("PROFILE_MONEY", "100");
		PlayerPrefs.SetString("PROFILE_DAILY_RANK", "2");
		PlayerPrefs.SetString("PROFILE_DATE_SAVE", DateTime.UtcNow.AddDays(-1).ToString());
		for (int run = 0; run < 2; run++) { EngineLoop.Reset(); Restart(); }
		Assert.Equal(3, MEProfile.DailyRank);
		Assert.Equal(100 + Const.DAILY_FEATHER_GAIN[3], ChickenManager.GetLowMoney());
	}
}
