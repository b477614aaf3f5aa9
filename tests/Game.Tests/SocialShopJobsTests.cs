// Jobs 36-44 and 52 (friends, chat, leaderboards, shop, offers, ads, sharing), run the way the start runs them:
// the start's scene and typed commands, the server stand-in in-process, the game's own screens and classes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test here rebuilds the scene through the static engine loop and player prefs, so the class
/// joins the "engine" collection, which keeps xUnit from running it in parallel with other tests
/// that share that state.
/// </summary>
[Collection("engine")]
public class SocialShopJobsTests : OnlineJobsTest
{
	/// <summary>
	/// Builds one chicken element with fixed stats, level 3 and HP 100 of 100. Only the id and name
	/// vary. Tests that need a stronger chicken edit the returned string's strength="10".
	/// </summary>
	static string Chicken(int id, string name) { return "<chicken id=\"" + id + "\" category=\"1\" level=\"3\" HP=\"100\" currentHP=\"100\" strength=\"10\" stamina=\"10\" fatigue=\"5\" name=\"" + name + "\" evolved=\"1\"/>"; }

	// Another player's doings, straight to the server: returns the session.
	string Server(string command, string sessid, params string[] pairs)
	{
		// The command and session go in first; any later pair with the same key overwrites them.
		Dictionary<string, string> f = new Dictionary<string, string> { ["command"] = command, ["sessid"] = sessid };
		// Pairs are read two at a time as key then value, so an odd trailing element is ignored.
		// For example, ("login", "bob", "x") adds only login=bob.
		for (int i = 0; i + 1 < pairs.Length; i += 2) f[pairs[i]] = pairs[i + 1];
		// Calls the in-process server directly, without going through the game's own network code.
		return m_game.Handle(f);
	}

	string Account(string login, string chickens = null)
	{
		// The password is sent as the lowercase hex MD5 of "secret", the same text the game's
		// screens type or pass to BulkyLogin, so both routes log in to the same account.
		string pwd = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant();
		Server("add_user", "", "login", login, "email", login + "@mail.test", "pwd", pwd);
		string sessid = Server("login", "", "login", login, "pwd", pwd).Split('\u0002')[6];
		// The chickens are saved under the new session only when a chickens string is given;
		// otherwise the account has no server-side chickens.
		if (chickens != null) Server("save_chickens", sessid, "save_data", "<chickens>" + chickens + "</chickens>");
		return sessid;
	}

	// The start, offline in the coop (or with an account created from the title); with a chicken in the local save when one is given.
	static void ToCoop(string chicken = null, string newAccount = null)
	{
		// Resets the engine loop and clears the static session, so a login from an earlier test
		// cannot carry over.
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		// A fresh temporary folder per run gives each test an empty save, unless the prefs below
		// fill it.
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jobs12-" + Guid.NewGuid());
		if (chicken != null)
		{
			// These four prefs make the start see a registered profile with 500 feathers and one
			// chicken, which is why the shop tests start from GetLowMoney() == 500.
			PlayerPrefs.SetString("PROFILE_REGISTERED", "OK");
			PlayerPrefs.SetString("PROFILE_MONEY", "500");
			PlayerPrefs.SetString("PROFILE_CUSTOMDATALIST", "Chicken");
			PlayerPrefs.SetString("PROFILE_CUSTOM_Chicken", "<chickens>" + chicken + "</chickens>");
		}
		Scene.Build();
		// Starts from the title screen, with waits that let the scene settle between taps.
		Do("wait 1", "tap btn_start", "wait 2");
		if (newAccount == null) Do("tap btn_retour", "wait 2");
		else Do("tap btn_valid", "tap btn_creation_compte", "type " + newAccount, "tap btn_entrer_email", "type " + newAccount + "@mail.test", "tap btn_mdp", "type secret", "tap btn_confirm_mdp", "type secret", "tap btn_creation_compte", "wait 3");
		// An empty save gets the first tutorial's two slides.
		if (chicken == null) Do("tap btn_valid", "tap btn_valid");
	}

	// From the coop, logs in as the login screen's btn_connexion does, and takes the server's save.
	static void LogIn(string login)
	{
		// The final false is passed through as in the login screen's call. Authentication is then
		// polled with Until rather than assumed.
		CFMain.Instance.BulkyLogin(login, "secret", false);
		Until(() => CFMain.Instance.isAuthentified());
		Do("wait 1");
		// A generic popup that may open after login is answered once so the save can load.
		if (Top() == "PopupGeneric") Do("tap btn_valid", "wait 1");
		// Because && binds tighter than ||, this waits for a screen other than PopupGeneric to be
		// on top, or for any top screen whose texts contain "Message", as when chat messages are
		// waiting.
		Until(() => Program.Open().Length > 0 && Top() != "PopupGeneric" || Texts().Contains("Message"));
	}

	/// <summary>
	/// The first of the open screens is taken as the one in front; its type name identifies it.
	/// </summary>
	static string Top() { return Program.Open().First().GetType().Name; }
	/// <summary>
	/// Joining the texts with " | " lets an assertion match a run of several entries at once, as
	/// Job43 does with its four rewards.
	/// </summary>
	static string Texts() { return string.Join(" | ", Program.Texts(Program.Open().First())); }

	[Fact]
	public void Job41RealMoneyPackFailsUnpaidAndOnlyTheTestsPurchaseGrantsIt()
	{
		// The local save holds 500 feathers, so 500 afterwards means nothing was granted.
		ToCoop(Chicken(1, "Kiki"));
		Do("tap btn_achat_plume", "tap btn_achat_more_oeuf01");
		Assert.Equal("PopupConfirmPrice", Top());
		Do("tap btn_valid", "wait 1");
		Assert.Contains("The payment did not go through.", Texts());
		Assert.Equal(500, ChickenManager.GetLowMoney());

		// Only after the test completes the store purchase does the pending pack pay out: 500 +
		// 2000 = 2500.
		StoreKitManager.CompletePurchaseForTest("com.example.chickenfighters.001");
		Do("tap btn_valid");
		Assert.Equal(2500, ChickenManager.GetLowMoney());
	}

	[Fact]
	public void Job41FactorPackIsPaidInEggsUpToTheLimit()
	{
		// The shop of the session that created the account, for a French player: the server's prices are read as sent.
		System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
		// The culture is switched only around the start and the shop opening, and the finally
		// block restores it even if those steps throw. The price is then checked in French format
		// as "0,99 EUR".
		System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
		try { ToCoop(null, "alice"); ChickenManager.SetHighMoney(200); Do("tap btn_achat_oeuf"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
		Assert.Contains("mc_txt_nbre_more_achat_oeuf: 0,99 EUR", Texts());
		// Starting from 200 eggs, each factor purchase costs 50. The first raises MultiplicatorXP
		// to 2 and leaves 150 eggs.
		Do("tap btn_fleche_monnaie02", "tap btn_achat_more_oeuf02", "tap btn_valid", "wait 1");
		Assert.Equal(2, ChickenManager.MultiplicatorXP);
		Assert.Equal(150, ChickenManager.GetHighMoney());
		// A second purchase brings the factor to 3 and the eggs to 100. A further tap then leaves
		// MenuBuyMoney in front and spends nothing, which is the limit.
		Do("tap btn_valid", "tap btn_achat_more_oeuf02", "tap btn_valid", "wait 1", "tap btn_valid", "tap btn_achat_more_oeuf02");
		Assert.Equal(3, ChickenManager.MultiplicatorXP);
		Assert.Equal("MenuBuyMoney", Top());
		Assert.Equal(100, ChickenManager.GetHighMoney());
	}

	[Fact]
	public void Job42FacebookCreditsAnswerGrantsThePack()
	{
		ToCoop(Chicken(1, "Kiki"));
		// The payment answer is delivered as a message to BEScene, the way an outside payment
		// callback arrives. A completed feather product adds 2000 to the save's 500.
		Do("send BEScene GetPaymentAnswer {\"transactionId\":\"t1\",\"status\":\"completed\",\"products\":\"FB_PRODUCT_ID_DEV_FEATHER_2000|100\"}", "wait 1");
		Assert.Equal(2500, ChickenManager.GetLowMoney());
		Assert.Contains("Your purchase is done.", Texts());
	}

	[Fact]
	public void Job38ChatMessagesAreShownOnReachingTheCoop()
	{
		string bob = Account("bob");
		Account("alice", Chicken(0, "Kiki"));
		// Alice's id is field 0 of her login reply, so bob's messages are addressed to that id.
		string alice = Server("login", "", "login", "alice", "pwd", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant()).Split('\u0002')[0];
		// A type_message of "1" is shown as "Good fight!", while free text is shown as sent. Each
		// message gets its own popup, in sending order.
		Server("send_message_text", bob, "id_recever", alice, "type_message", "1");
		Server("send_message_text", bob, "id_recever", alice, "type_message", "See you in the arena");
		ToCoop();
		LogIn("alice");
		Assert.Contains("bob :\nGood fight!", Texts());
		Do("tap btn_valid", "wait 1");
		Assert.Contains("bob :\nSee you in the arena", Texts());
	}

	/// <summary>
	/// Substring(22) drops the prefix "mc_txt_name_poulet04: ", which is 20 characters plus ": ".
	/// </summary>
	static string[] Names() { return Program.Texts(Program.Open().First()).Where(t => t.StartsWith("mc_txt_name_poulet04: ")).Select(t => t.Substring(22)).ToArray(); }

	[Fact]
	public void Job40LeaderboardPagesByThreeFindsMyChickenAndTellsAnUnrankedOne()
	{
		Account("alice", Chicken(0, "Kiki"));
		// Bob's chicken gets strength 500 and so wins all three friendly fights, which puts Rocky
		// on top with 3 victories.
		string bob = Account("bob", Chicken(0, "Rocky").Replace("strength=\"10\"", "strength=\"500\""));
		foreach (string name in new[] { "carol", "dave" }) Account(name, Chicken(0, name));
		// Bob fights with chicken id 2 against ids 1, 3 and 4, the chickens of the other three
		// accounts.
		Server("friendlyFight", bob, "id_chicken", "2", "id_chicken_oponent", "1");
		Server("friendlyFight", bob, "id_chicken", "2", "id_chicken_oponent", "3");
		Server("friendlyFight", bob, "id_chicken", "2", "id_chicken_oponent", "4");
		ToCoop();
		LogIn("alice");
		Do("tap btn_choice", "tap btn_classement", "wait 1");
		// Pages hold three rows, so the fourth player, dave, is alone on page two.
		Assert.Equal(new[] { "Rocky", "Kiki", "carol" }, Names());
		Assert.Contains("mc_txt_nbre_victoire: 3", Texts());
		Do("tap btn_fleche_monnaie02", "wait 1");
		Assert.Equal("dave", Names()[0]);
		// My ranking shows the page that begins at the player's own chicken, Kiki, rather than
		// page one.
		Do("tap btn_mon_classement", "wait 1");
		Assert.Equal(new[] { "Kiki", "carol", "dave" }, Names());
		// The current type's button leaves my ranking for the first page.
		Do("tap btn_single_player", "wait 1");
		Assert.Equal(new[] { "Rocky", "Kiki", "carol" }, Names());
		Do("tap btn_mon_classement", "wait 1");
		// The friendly leaderboard fails to load here, and my ranking then reports no information
		// about the player.
		Do("tap btn_multi_friendly", "wait 1");
		Assert.Contains("The leaderboard could not be loaded.", Texts());
		Do("tap btn_valid", "tap btn_mon_classement", "wait 1");
		Assert.Contains("No information about this player.", Texts());
	}

	[Fact]
	public void Job36FacebookSignInThenFriendsWhoPlayListedAndInvited()
	{
		Account("bob", Chicken(0, "Rocky"));
		Server("associate_fb", "", "login", "bob", "pwd", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant(), "fb_id", "fb-bob");
		Account("alice", Chicken(0, "Kiki"));
		Environment.SetEnvironmentVariable("FB_USER_ID", "fb-alice");
		Environment.SetEnvironmentVariable("FB_FRIENDS", "fb-bob=Bob;fb-zed=Zed");
		// App requests are static and collect across tests, so they are cleared before
		// Assert.Single counts them.
		FB.appRequests.Clear();
		ToCoop();
		LogIn("alice");
		string[] toFriends = { "tap btn_choice", "tap btn_go_arenes", "tap btn_multi_friendly", "wait 1", "tap btn_defi_ami", "wait 1" };
		Do(toFriends);
		Assert.Equal("MenuFriendsFacebook", Top());
		// Not signed in: the invite button offers the sign-in, which links the account and goes back to the coop.
		Do("tap btn_amis_facebook", "tap btn_valid", "wait 2");
		Assert.Equal("MenuPoulailler", Top());
		Do(toFriends);
		Assert.Equal("mc_txt_defi_nom_joueur2: bob", Texts());
		Do("tap btn_amis_facebook");
		Assert.Single(FB.appRequests);
	}

	[Fact]
	public void Job39TypedChatToTheOpponentAfterAFriendFight()
	{
		string bob = Account("bob", Chicken(0, "Rocky"));
		Server("associate_fb", "", "login", "bob", "pwd", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant(), "fb_id", "fb-bob");
		Account("alice", Chicken(0, "Kiki").Replace("strength=\"10\"", "strength=\"500\""));
		Server("associate_fb", "", "login", "alice", "pwd", Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant(), "fb_id", "fb-alice");
		Environment.SetEnvironmentVariable("FB_USER_ID", "fb-alice");
		Environment.SetEnvironmentVariable("FB_FRIENDS", "fb-bob=Bob");
		ToCoop();
		LogIn("alice");
		BulkyFacebook.Instance.Login(null);
		Do("tap btn_choice", "tap btn_go_arenes", "tap btn_multi_friendly", "wait 1", "tap btn_defi_ami", "wait 1", "tap mc_ligne_facebook_defi_01", "tap btn_affronter", "tap btn_combat_go");
		// Waits for the fight to end, for at most 120 one-second waits, until a popup is in front.
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
		Assert.Equal("PopupVictory", Top());
		// The chat popup waits behind the victory popup and shows once the player leaves it.
		Do("tap btn_envoi_message", "wait 1", "tap btn_retour_poulailler", "wait 1");
		Assert.Equal("mc_txt_name_friend: bob", Texts());
		Do("type See you", "tap btn_envoyer", "wait 1");
		// Bob's check_message returns the typed text with type_message "-1", so typed messages are
		// told apart from numbered presets.
		Assert.Equal("<messages><message type_message=\"-1\" message_text=\"See you\" sender_name=\"alice\" /></messages>", Server("check_message", bob));
	}

	[Fact]
	public void Job52ClosingTheVictoryOverAFacebookFriendPostsTheBeat()
	{
		string pwd = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant();
		Account("bob", Chicken(0, "Rocky"));
		Server("associate_fb", "", "login", "bob", "pwd", pwd, "fb_id", "fb-bob");
		Account("alice", Chicken(0, "Kiki").Replace("strength=\"10\"", "strength=\"500\""));
		Server("associate_fb", "", "login", "alice", "pwd", pwd, "fb_id", "fb-alice");
		Environment.SetEnvironmentVariable("FB_USER_ID", "fb-alice");
		Environment.SetEnvironmentVariable("FB_FRIENDS", "fb-bob=Bob");
		// Posts are cleared so that exactly one, the beat post made on leaving the victory popup,
		// is found.
		FB.posts.Clear();
		ToCoop();
		Do("tap btn_connexion", "tap btn_connexion_facebook", "wait 2", "tap btn_valid", "wait 1");
		Do("tap btn_go_arenes", "tap btn_multi_friendly", "wait 1", "tap btn_defi_ami", "wait 1", "tap mc_ligne_facebook_defi_01", "tap btn_affronter", "tap btn_combat_go");
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Do("wait 1");
		Assert.Equal("PopupVictory", Top());
		Do("tap btn_retour_poulailler");
		Assert.Equal("/me/chickenfightersdev:beat?fb:explicitly_shared=false", Assert.Single(FB.posts).Key);
	}

	[Fact]
	public void Job37FriendsInvitedByNameAndByIdAcceptedCancelledAndRemoved()
	{
		string bob = Account("bob", Chicken(0, "Rocky")), carol = Account("carol");
		string alice = Account("alice", Chicken(0, "Kiki"));
		Server("invite_friend", bob, "friend_name", "alice");
		ToCoop();
		LogIn("alice");
		FriendsManager friends = FriendsManager.Instance;
		// The legacy Ask popup (drawn by OnGUI, its window after it) takes the nickname in its field; its OK button answers it without a fault.
		List<string> thrown = new List<string>();
		// Only exceptions are kept. The handler is removed right after the popup steps so later
		// tests do not log into this list.
		Action<string, LogType> log = (s, t) => { if (t == LogType.Exception) thrown.Add(s); };
		Debug.Logged += log;
		Do("send Game inviteFriend", "click 500 110", "type carol", "click 108 125", "wait 1");
		Debug.Logged -= log;
		Assert.Empty(thrown);
		Assert.Contains("alice", Server("get_invitations", carol));
		Do("tap btn_valid");
		// The legacy page draws the two request lists (selecting their first rows), then answers.
		friends.setTypeOfList(STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_REQUEST);
		Do("wait 1");
		friends.OnGUIShowFriendList(new Rect(0, 0, 200, 200));
		friends.OnGUIShowFriendsChicken(new Rect(0, 0, 200, 200));
		friends.acceptInvitation();
		friends.cancelInvitation();
		Do("wait 1");
		Assert.Equal("", Server("get_invitations", carol));
		Assert.Contains("Rocky", Server("get_friend_chicks", alice));
		friends.setTypeOfList(STATE_CURRENT_FRIENDSLIST.FRIENDSLIST_INTERNAL);
		Do("wait 1");
		friends.removeFriend();
		Do("wait 1");
		Assert.Equal("", Server("get_friend_chicks", alice));
		// After a fight (the alerts in front answered first), the opponent's owner is invited by id once the player confirms.
		Chicken opponent = new Chicken(true) { m_user_id = 1, m_name = "Rocky" };
		ChickenManager.Instance.Opponent = opponent;
		ChickenManager.Instance.inviteCurrentOpponent();
		// Alerts in front of the confirmation are answered one by one, up to five times, until bob
		// has the invitation.
		for (int i = 0; i < 5 && !Server("get_invitations", bob).Contains("alice"); i++) Do("tap btn_valid", "wait 1");
		Assert.Contains("alice", Server("get_invitations", bob));
		Assert.Contains("Invitation sent to the owner of Rocky.", Texts());
	}

	[Fact]
	public void Job43FreeMoneyOffersShowTheirRewards()
	{
		ToCoop(Chicken(1, "Kiki"));
		Do("tap btn_achat_plume", "tap btn_gratos");
		Assert.Equal("MenuFreeMoney", Top());
		Assert.Contains("mc_gain_oeuf_offert: X1 | mc_gain_oeuf_offert: X2 | mc_gain_oeuf_offert: X3 | mc_gain_oeuf_offert: X4", Texts());
	}

	[Fact]
	public void Job44AnalyticsRecordTheStartAndEachScreenOpenedAsAPage()
	{
		// Events are static and build up across tests, so they are cleared before this start is
		// recorded.
		FlurryAnalytics.events.Clear();
		ToCoop(Chicken(1, "Kiki"));
		Assert.Contains(FlurryAnalytics.events, e => e.Key == "start");
		Do("tap btn_achat_plume", "tap btn_gratos", "send MEMenu GotoPageMorpheeNamed Options");
		// Each screen reached adds one goto_page event with its page name, in the order opened:
		// the coop, the shop, the free offers, then Options sent directly to MEMenu.
		Assert.Equal(new[] { "Poulailler", "AppStore", "Bonus", "Options" }, FlurryAnalytics.events.Where(e => e.Key == "goto_page").Select(e => e.Value["page_name"]));
	}
}
