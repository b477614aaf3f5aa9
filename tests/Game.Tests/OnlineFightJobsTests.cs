// Jobs 29 (death), 30-35 (fights against other players, tournaments, bluetooth) run the way the start runs them:
// the start's scene and typed commands, the server stand-in in-process with a second player's account, the
// game's own screens and classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The shared "engine" collection, together with the assembly's disabled parallelism, runs these
/// tests one at a time over the global scene.
/// </summary>
[Collection("engine")]
public class OnlineFightJobsTests : OnlineJobsTest
{
	/// <summary>
	/// These are the sessions of the two accounts created by AliceOnHub; the server assertions read
	/// alice's money, chickens and potions through m_alice.
	/// </summary>
	string m_alice, m_bob;
	/// <summary>
	/// Every account here uses the lowercase hex MD5 of "secret", matching the plain "secret"
	/// passed to BulkyLogin.
	/// </summary>
	static readonly string s_pwd = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant();

	// A grown chicken (a rooster by default) of the given level and strength, rested.
	static string Chicken(string name, int level, int strength, int category = 3)
	{
		// Timestamps are relative to now: created 3,000,000 seconds ago, last evolved 1,000,000
		// ago and rested now. The category is written both as category and as evolved.
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return "<chicken id=\"0\" category=\"" + category + "\" level=\"" + level + "\" last_level=\"" + level + "\" HP=\"40\" currentHP=\"40\" strength=\"" + strength
			+ "\" stamina=\"10\" speed=\"10\" agility=\"10\" intelligence=\"8\" weight=\"100\" moral=\"80\" fatigue=\"10\" creation_timestamp=\"" + (now - 3000000)
			+ "\" last_evolution_timestamp=\"" + (now - 1000000) + "\" rest_timestamp=\"" + now + "\" name=\"" + name + "\" evolved=\"" + category + "\"/>";
	}

	string Server(string command, string sessid, params string[] pairs)
	{
		// command and sessid are always sent; calls made before a login pass an empty sessid.
		Dictionary<string, string> f = new Dictionary<string, string> { ["command"] = command, ["sessid"] = sessid };
		for (int i = 0; i + 1 < pairs.Length; i += 2) f[pairs[i]] = pairs[i + 1];
		return m_game.Handle(f);
	}

	// An account with its chicken on the server, linked to a Facebook id; returns the session.
	string Account(string login, string chicken, string fbId)
	{
		Server("add_user", "", "login", login, "email", login + "@mail.test", "pwd", s_pwd);
		// The Facebook id is linked by login and password before any session exists.
		Server("associate_fb", "", "login", login, "pwd", s_pwd, "fb_id", fbId);
		string sessid = Server("login", "", "login", login, "pwd", s_pwd).Split('\u0002')[6];
		// The chicken fragment is wrapped in <chickens> to make the account's whole save.
		Server("save_chickens", sessid, "save_data", "<chickens>" + chicken + "</chickens>");
		return sessid;
	}

	// The start from the title to the coop offline, then logged in as alice (as the login screen's button does),
	// signed in to Facebook with bob as a friend who plays, and on her chicken's hub.
	void AliceOnHub(string aliceChicken, string bobChicken)
	{
		m_bob = Account("bob", bobChicken, "fb-bob");
		m_alice = Account("alice", aliceChicken, "fb-alice");
		// Alice's Facebook id and a friend list of "id=name" pairs, here only bob, are the
		// Facebook identity the game sees.
		Environment.SetEnvironmentVariable("FB_USER_ID", "fb-alice");
		Environment.SetEnvironmentVariable("FB_FRIENDS", "fb-bob=Bob");
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fights-online-" + Guid.NewGuid());
		// A fresh save folder means an empty local save, which brings the first tutorial.
		Scene.Build();
		// The empty local save gets the first tutorial's two slides.
		Do("wait 1", "tap btn_start", "wait 2", "tap btn_retour", "wait 2", "tap btn_valid", "tap btn_valid");
		// The login skips the screens. Until then runs frames until the server's answer marks
		// alice as authenticated.
		CFMain.Instance.BulkyLogin("alice", "secret", false);
		Until(() => CFMain.Instance.isAuthentified());
		Do("wait 1");
		// A popup may or may not follow the login, so it is closed only when present.
		if (Top() == "PopupGeneric") Do("tap btn_valid", "wait 1");
		Until(() => Top() == "MenuPoulailler");
		// The Facebook sign-in fetches the friend list that the friends pages below need.
		BulkyFacebook.Instance.Login(null);
		Do("tap btn_choice");
		// On failure the assertion message shows the top screen's texts.
		Assert.True(Top() == "MenuEcranPerso", Texts());
	}

	static string Top() { return Program.Open().First().GetType().Name; }
	static string Texts() { return string.Join(" | ", Program.Texts(Program.Open().First())); }
	static string Text(string name)
	{
		// Returns the value after "name: " in the top screen's first matching text;
		// "mc_txt_recompense_plume: 40" gives "40". With no match, First throws and the test
		// fails.
		return Program.Texts(Program.Open().First()).First(t => t.StartsWith(name + ": ")).Substring(name.Length + 2);
	}

	// From weapon selection, the fight the server sends is replayed to its end.
	static void FightToItsEnd()
	{
		Do("tap btn_combat_go");
		Until(() => Top() == "MenuFightLoading");
		// At most 120 waits of one second; the loop stops as soon as a popup, the fight's result,
		// is on top.
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
	}

	[Fact]
	public void Job30FriendlyFightAgainstAFriendsChicken()
	{
		// Both chickens are level 15, and Alix's strength of 30 against 5 makes her the expected
		// winner.
		AliceOnHub(Chicken("Alix", 15, 30), Chicken("Bobby", 15, 5));
		// The friendly choice from the arenas stays on the hub with the fight choices shown.
		Do("tap btn_go_arenes", "tap btn_multi_friendly");
		Assert.Equal("MenuEcranPerso", Top());
		Do("tap btn_defi_ami", "wait 1");
		Assert.Equal("MenuFriendsFacebook", Top());
		Do("tap mc_ligne_facebook_defi_01", "tap btn_affronter");
		Assert.Equal("MenuPrepareFight", Top());
		FightToItsEnd();
		Assert.Equal("PopupVictory", Top());
		Assert.Equal(int.Parse(Text("mc_txt_recompense_plume")), ChickenManager.GetLowMoney());
		// The account started with no feathers or eggs, so the server's money equals the shown
		// reward: 0 eggs, then the feathers.
		Assert.Equal("0\u0001" + Text("mc_txt_recompense_plume"), Server("get_money", m_alice));
		Assert.Equal(int.Parse(Text("mc_txt_recompense_xp")), ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.xp, false));
		Assert.Equal(Const.ENERGY_MAX - 1, ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.fatigue, false));
	}

	[Fact]
	public void Job31And29DeathFightLostKillsTheChickenAndShowsTheDeath()
	{
		// With strength 1 against 60, Alix is expected to lose the death fight.
		AliceOnHub(Chicken("Alix", 15, 1), Chicken("Bobby", 15, 60));
		Do("tap btn_go_arenes", "tap btn_multi_death", "tap btn_defi_ami", "wait 1", "tap mc_ligne_facebook_defi_01", "tap btn_affronter");
		Assert.Equal("MenuPrepareFight", Top());
		FightToItsEnd();
		Assert.Equal("PopupDeath", Top());
		Assert.True(ChickenManager.Instance.CurrentChicken.isComa());
		// The server's save marks the dead chicken with rip="1".
		Assert.Contains("rip=\"1\"", Server("get_chickens", m_alice));
	}

	// Armed on the hub, the resurrection brings her back once on the server as in the replay: she outlasts Bobby.
	[Fact]
	public void Job29DeathFightWithTheResurrectionPotionSpendsItAndTheReplayEndsAsTheServerDecided()
	{
		AliceOnHub(Chicken("Alix", 15, 20), Chicken("Bobby", 15, 30));
		// The server gets one resurrection potion. ActualisePotions fetches it, and Until waits
		// until the profile shows it.
		Server("add_potions", m_alice, "resurect", "1");
		ChickenManager.Instance.ActualisePotions();
		Until(() => MEProfile.PotionResurect == 1);
		// btn_potion03 arms the potion on the hub before the death fight is asked for.
		Do("tap btn_potion03", "tap btn_go_arenes", "tap btn_multi_death", "tap btn_defi_ami", "wait 1", "tap mc_ligne_facebook_defi_01", "tap btn_affronter");
		// The server's potion list changes once the potion is armed and the fight asked for, and
		// after the fight it is all zeros, the potion spent.
		Assert.Equal("0\u00010\u00011\u00010\u00010\u00011", Server("get_potions", m_alice));
		FightToItsEnd();
		Assert.Equal("PopupVictory", Top());
		Assert.DoesNotContain("rip=\"1\"", Server("get_chickens", m_alice));
		Assert.Equal("0\u00010\u00010\u00010\u00010\u00010", Server("get_potions", m_alice));
	}

	[Fact]
	public void Job31DeathFightNeedsARoosterAndOffersOnlyFriendsChickensOfLevel15()
	{
		AliceOnHub(Chicken("Alix", 15, 10), Chicken("Bobby", 14, 10));
		// The loaded chicken's category is forced to 2 so that it no longer counts as a rooster.
		ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.category] = 2;
		Do("tap btn_go_arenes", "tap btn_multi_death");
		Assert.Contains("Your chicken must grow up before it can take this fight.", Texts());
		Do("tap btn_valid");
		ChickenManager.Instance.CurrentChicken.m_stats[ChickenStat.category] = 3;
		// Back as a rooster, but Bobby is level 14, so tapping the friend's row and challenging
		// does not leave the friends page.
		Do("tap btn_go_arenes", "tap btn_multi_death", "tap btn_defi_ami", "wait 1", "tap mc_ligne_facebook_defi_01", "tap btn_affronter");
		Assert.Equal("MenuFriendsFacebook", Top());
	}

	[Fact]
	public void Job32MatchmakingFightsARandomPlayersChicken()
	{
		AliceOnHub(Chicken("Alix", 15, 30), Chicken("Bobby", 15, 5));
		// Tapped straight from the hub, the friendly fight matches a random player. Bob's account
		// holds the only other chicken, so the opponent must be Bobby.
		Do("tap btn_multi_friendly", "wait 1");
		Assert.Equal("MenuFighterSelection", Top());
		Assert.Equal("Bobby", ChickenManager.Instance.Opponent.m_name);
		Do("tap btn_combat_go");
		FightToItsEnd();
		Assert.Equal("PopupVictory", Top());
		Assert.True(ChickenFight.m_opp_HP <= 0);
		Assert.Equal(int.Parse(Text("mc_txt_recompense_plume")), ChickenManager.GetLowMoney());
		Assert.Equal("0\u0001" + Text("mc_txt_recompense_plume"), Server("get_money", m_alice));
		// The friendly fight leaderboard from rank 0 now lists Alix.
		Assert.Contains("Alix", Server("top_friendlyfight", m_alice, "start", "0"));
		// With the server unreachable the loading popup closes and the hub comes back.
		Do("tap btn_retour_poulailler", "wait 1");
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:9");
		Do("tap btn_multi_friendly", "wait 1");
		Until(() => Top() != "PopupGeneric");
		Assert.Equal("MenuEcranPerso", Top());
	}

	// Fifteen other players' chickens in the tournament that alice's chicken then joins as its sixteenth.
	void FifteenSubscribed()
	{
		for (int i = 0; i < 15; i++)
		{
			// Fifteen accounts, player0 to player14, each with a weak level 15 chicken and
			// Facebook id "fb-" plus its number.
			string sessid = Account("player" + i, Chicken("Coq" + i, 15, 5), "fb-" + i);
			// The chicken's id is the text between the reply's first id=" and the next quote;
			// `<chickens><chicken id="7" ...` gives "7".
			Server("subscribe_tmt", sessid, "id_chicken", Server("get_chickens", sessid).Split("id=\"")[1].Split('"')[0]);
		}
	}

	[Fact]
	public void Job33JoiningTheTournamentShowsItsBracket()
	{
		AliceOnHub(Chicken("Alix", 15, 60), Chicken("Bobby", 15, 5));
		// With Alix's strength of 60 against fifteen chickens of strength 5, she is the expected
		// winner.
		FifteenSubscribed();
		Do("tap btn_tounois", "wait 1");
		Assert.Contains("Enter your chicken in the next tournament?", Texts());
		Do("tap btn_valid", "wait 1");
		Assert.Equal("MenuTournament", Top());
		Assert.Contains(ChickenManager.Instance.m_tournamentChickens.Values, c => c.m_name == "Alix");
		// Fifteen subscribed chickens plus Alix fill the bracket to 16.
		Assert.Equal(16, ChickenManager.Instance.m_tournamentChickens.Count);
		// Leaving with the server unreachable closes the loading popup on the bracket, still entered.
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:9");
		Do("tap btn_quit", "wait 1");
		Until(() => Top() != "PopupGeneric");
		Assert.Equal("MenuTournament", Top());
		Assert.True(ChickenManager.Instance.IsTournamentAvalaible());
	}

	[Fact]
	public void Job34WatchTheLastMatchThenLeaveWithTheWinnings()
	{
		// A player east of UTC: the rounds' dates are kept in local time.
		Environment.SetEnvironmentVariable("TZ", "Europe/Paris");
		// TZ is read again only after ClearCachedData, so TimeZoneInfo.Local becomes Paris for
		// this test. Dispose puts both back.
		TimeZoneInfo.ClearCachedData();
		AliceOnHub(Chicken("Alix", 15, 60), Chicken("Bobby", 15, 5));
		FifteenSubscribed();
		Do("tap btn_tounois", "wait 1", "tap btn_valid", "wait 1");
		// The last match is watched through to its replay's end, the same bounded wait as
		// FightToItsEnd.
		Do("tap btn_regarder_combat");
		Until(() => Top() == "MenuFightLoading");
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
		Assert.Equal("PopupVictory", Top());
		Assert.Equal("Alix", ChickenManager.Instance.m_ChickenPlayer.m_name);
		Do("tap btn_retour_poulailler", "tap btn_tounois", "wait 1");
		// The tournament button now shows that the tournament is over instead of an entry offer.
		Assert.Contains("The tournament is over. Winner: ", Texts());
		Do("tap btn_valid");
		Assert.Equal("MenuTournament", Top());
		Do("tap btn_quit", "wait 1");
		// Quitting the finished tournament pays the winnings: 400 feathers and 80 xp, on the
		// device and on the server.
		Assert.Equal("PopupVictory", Top());
		Assert.Equal("400", Text("mc_txt_recompense_plume"));
		Assert.Equal(400, ChickenManager.GetLowMoney());
		Assert.Equal("0\u0001400", Server("get_money", m_alice));
		Assert.Equal(80, ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.xp, false));
		// After the winnings the server has no tournament left for this chicken, and the game
		// agrees.
		Assert.Equal("no_tournament_available", Server("get_my_tmt", m_alice, "id_chicken", ChickenManager.Instance.CurrentChicken.ID.ToString()));
		Assert.False(ChickenManager.Instance.IsTournamentAvalaible());
		Do("tap btn_retour_poulailler", "wait 1");
		Assert.Equal("MenuEcranPerso", Top());
	}

	// ChallengeFriends -> the bluetooth page; a test's peer (bob's phone) connects and sends its chicken.
	void BluetoothChallengeWithBob()
	{
		AliceOnHub(Chicken("Alix", 15, 30), Chicken("Bobby", 15, 5));
		// The sent list is cleared so that its first entry is the game's answer to the peer
		// connecting.
		GameKitManager.sent.Clear();
		Do("tap btn_go_arenes", "tap btn_multi_friendly", "tap btn_defi_ami_bluethooh");
		// When the simulated peer connects, the game asks it for its info with exactly one
		// GetYourInfo message.
		GameKitManager.ConnectPeerForTest("bob-phone");
		Assert.Equal(new[] { "GetYourInfo" }, GameKitManager.sent);
		string bob = Server("get_chickens", m_bob);
		GameKitManager.ReceiveForTest("BluetoothFight", "onMessageReceived", "MyInfo\u0001" + bob);
		Do("wait 1");
		Assert.Equal("Bobby", ChickenManager.Instance.Opponent.m_name);
	}

	[Fact]
	public void Job35BluetoothChallengerSendsTheChallengeAndPlaysTheFightItGenerates()
	{
		BluetoothChallengeWithBob();
		Do("tap btn_affronter_ami_bluetooth");
		Assert.Equal("friendFight", GameKitManager.sent.Last());
		GameKitManager.ReceiveForTest("BluetoothFight", "onMessageReceived", "acceptFight");
		Until(() => Top() == "MenuFightLoading");
		Assert.StartsWith("sendFight\u0001", GameKitManager.sent.Last());
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
		Assert.Equal("PopupVictory", Top());
		Assert.Equal(int.Parse(Text("mc_txt_recompense_plume")), ChickenManager.GetLowMoney());
		Assert.Equal(int.Parse(Text("mc_txt_recompense_xp")), ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.xp, false));
	}

	[Fact]
	public void Job35BluetoothChallengedAcceptsAndPlaysThePeersFight()
	{
		BluetoothChallengeWithBob();
		// On the challenged side, the peer's friendFight is answered with acceptFight.
		GameKitManager.ReceiveForTest("BluetoothFight", "onMessageReceived", "friendFight");
		Do("wait 1");
		Assert.Equal("acceptFight", GameKitManager.sent.Last());
		string alix = ChickenManager.Instance.CurrentChicken.ID.ToString();
		// Bob's side is simulated by asking the server, under bob's session, for the fight between
		// Bobby and Alix. It is then delivered to the game as bob's sendFight message.
		string fight = Server("friendlyFight", m_bob, "id_chicken", ChickenManager.Instance.Opponent.ID.ToString(), "id_chicken_oponent", alix);
		GameKitManager.ReceiveForTest("BluetoothFight", "onMessageReceived", "sendFight\u0001" + fight);
		Until(() => Top() == "MenuFightLoading");
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
		Assert.Equal("PopupVictory", Top());
		Assert.Equal(int.Parse(Text("mc_txt_recompense_plume")), ChickenManager.GetLowMoney());
	}
}
