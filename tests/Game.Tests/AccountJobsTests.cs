// Jobs 1-7 and 55 (title, accounts, save restore, log out) from the start, through the game's screens, against the
// server stand-in on a free port.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class AccountJobsTests : OnlineJobsTest
{
	/// <summary>
	/// xUnit builds a new instance of the class for each test, so each test gets its own save
	/// folder. Every Start within one test reuses that folder, so PlayerPrefs written by one run
	/// are there for the next.
	/// </summary>
	readonly string m_save = Path.Combine(Path.GetTempPath(), "account-jobs-" + Guid.NewGuid());

	// A run of the start on the save folder; PlayerPrefs given beforehand are input, as a file left by an earlier run.
	void Start(params string[] prefs)
	{
		// Start resets the engine and clears the session id, so nothing from an earlier run in
		// this process carries over into the new scene.
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		// The save folder has to be set before SetString so that the given prefs land in this
		// run's folder. They are written before Scene.Build, so the start reads them the way it
		// would read a file left by an earlier run.
		PlayerPrefs.SaveFolder = m_save;
		// Arguments are read as key and value pairs, and a trailing unpaired key is ignored.
		// Local("Rita") gives eight strings, which become four prefs.
		for (int i = 0; i + 1 < prefs.Length; i += 2) PlayerPrefs.SetString(prefs[i], prefs[i + 1]);
		Scene.Build();
		Do("wait 1");
	}

	// A local save holding one chicken.
	static string[] Local(string name, double hoursAhead = 0)
	{
		// The local chicken has id -1, and its save date is UtcNow moved by hoursAhead. A positive
		// value makes the device save newer than the server's, as Job7 uses with 1 and then 2
		// hours.
		return new[] { "PROFILE_REGISTERED", "OK", "PROFILE_CUSTOMDATALIST", "Chicken", "PROFILE_CUSTOM_Chicken", "<root><chicken id=\"-1\" category=\"1\" level=\"3\" last_level=\"3\" evolved=\"1\" name=\"" + name + "\"/></root>",
			"PROFILE_DATE_SAVE", DateTime.UtcNow.AddHours(hoursAhead).ToString() };
	}

	/// <summary>
	/// Open gives the open screens' type names, topmost first; Top reads index 0 and the tests
	/// compare whole stacks such as PopupGeneric over MenuPoulailler.
	/// </summary>
	static string[] Open() { return Program.Open().Select(s => s.GetType().Name).ToArray(); }
	static string Top() { return string.Join(" | ", Program.Texts(Program.Open()[0])); }
	/// <summary>
	/// Screens are joined with " || " and their "name: value" texts with " | ". The coop therefore
	/// reads like "MenuPoulailler: ... | mc_txt_name_poulet: Rita".
	/// </summary>
	static string All() { return string.Join(" || ", Program.Open().Select(o => o.GetType().Name + ": " + string.Join(" | ", Program.Texts(o)))); }

	static void LogIn(string login, string password = "secret")
	{
		// The password is typed in plain text, unlike Account, which sends a hash straight to the
		// server. The final wait 3 lets the server's answer arrive and its screens open.
		Do("tap btn_start", "wait 2", "tap btn_valid", "type " + login, "tap btn_mdp", "type " + password, "tap btn_connexion_compte", "wait 3");
	}

	string Server(string command, params string[] fields)
	{
		// Each command goes straight to GameServer.Handle, in-process, with no HTTP. Later pairs
		// overwrite earlier ones with the same key, including "command".
		Dictionary<string, string> f = new Dictionary<string, string> { { "command", command } };
		for (int i = 0; i + 1 < fields.Length; i += 2) f[fields[i]] = fields[i + 1];
		return m_game.Handle(f);
	}

	// An account on the server whose save holds one chicken; gives its session.
	string Account(string login, string chicken = null, string fbId = null)
	{
		// Accounts are created and logged into with the lowercase hex MD5 of "secret", the same
		// digest for add_user and login.
		string pwd = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("secret"))).ToLowerInvariant();
		Server("add_user", "login", login, "email", login + "@mail.test", "pwd", pwd);
		// The session id is the seventh field of the login reply split on '\x02'. A reply with
		// fewer fields throws IndexOutOfRangeException and fails the test.
		string sessid = Server("login", "login", login, "pwd", pwd).Split('\x02')[6];
		// The server save's chicken has id 0 and the local one -1, so the tests can tell which
		// save ended up shown.
		if (chicken != null) Server("save_chickens", "sessid", sessid, "save_data", "<root><chicken id=\"0\" category=\"1\" level=\"3\" last_level=\"3\" evolved=\"1\" name=\"" + chicken + "\"/></root>");
		if (fbId != null) Server("associate_auth_fb", "sessid", sessid, "fb_id", fbId);
		return sessid;
	}

	[Fact]
	public void Job1_TitleWithoutSavedLoginOffersAnAccountAndNoPlaysOffline()
	{
		// The local save has a chicken but no remembered login.
		Start(Local("Rita"));
		Do("tap btn_start", "wait 2");
		Assert.Contains("Create an account", All());
		// Declining the account on the title screen goes offline to the coop, which loads the
		// local save.
		Do("tap btn_retour", "wait 2");
		Assert.StartsWith("MenuPoulailler", All());
		Assert.Contains("mc_txt_name_poulet: Rita", All());
		Assert.False(CFMain.Instance.isAuthentified());
	}

	[Fact]
	public void Job1_SavedLoginOrFacebookLogsInByItself()
	{
		Account("fanny", "Plume", "1001");
		// The first run logs in through the screens so the save folder keeps the login. The second
		// run on the same folder is given no prefs and must log in by itself.
		Start();
		LogIn("fanny");
		Start();
		Do("tap btn_start", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.Contains("mc_txt_name_poulet: Plume", All());
		Environment.SetEnvironmentVariable("FB_USER_ID", "1001");
		// These prefs overwrite the same keys in the folder the earlier runs left, switching the
		// remembered login to Facebook id 1001.
		Start("PROFILE_REGISTERED", "OK", "PROFILE_ID", "1", "PROFILE_FB_ID", "1001", "PROFILE_IS_FB_LAST_CONNECTION", "True");
		Do("tap btn_start", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.StartsWith("MenuPoulailler", All());
		Assert.Contains("mc_txt_name_poulet: Plume", All());
	}

	// Logging in stores the password encrypted and, on yes, restores the server's save over the local one.
	[Fact]
	public void Job2_LogInStoresTheEncryptedPasswordAndRestoresTheServerSave()
	{
		Account("bob", "Rita");
		// The server's save names its chicken Rita and the local one Local, so the chicken shown
		// after the yes shows which save won.
		Start(Local("Local"));
		LogIn("bob");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.Equal("bob@mail.test", MEProfile.mail);
		Assert.NotEqual("", MEProfile.password);
		// The stored password is neither empty nor the typed text.
		Assert.NotEqual("secret", MEProfile.password);
		// Yes to the restore question replaces the local save with the server's.
		Do("tap btn_valid", "wait 3");
		Assert.Contains("mc_txt_name_poulet: Rita", All());
	}

	[Fact]
	public void Job2_WrongPasswordAlertsAnUnreachableServerOffersToRelogAndAnAccountWithoutChickensOpensTheCoop()
	{
		Account("carol");
		Start();
		LogIn("carol", "wrong");
		Assert.Contains("Wrong login or password", All());
		Assert.False(CFMain.Instance.isAuthentified());
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:1");
		// btn_valid closes the wrong-password alert before the login button is tapped again.
		Do("tap btn_valid", "tap btn_connexion_compte", "wait 3");
		Assert.StartsWith("PopupGeneric: mc_txt_titre: Create an account", All());
		// on a fresh device, yes to the account's save: it holds no chicken, so the coop opens for the first egg
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:" + m_server.Port);
		Start();
		LogIn("carol");
		Do("tap btn_valid", "wait 3");
		Assert.Equal(new[] { "PopupGeneric", "MenuPoulailler" }, Open());
		Assert.Contains("Welcome to the coop", All());
	}

	[Fact]
	public void Job3_FacebookNotYetLinkedOpensTheCoopWithoutAccount()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", "2002");
		Start(Local("Rita"));
		Do("tap btn_start", "wait 2", "tap btn_valid", "tap btn_connexion_facebook", "wait 3");
		Assert.StartsWith("MenuPoulailler", All());
		Assert.Contains("mc_txt_name_poulet: Rita", All());
		Assert.False(CFMain.Instance.isAuthentified());
		Assert.False(CFMain.Instance.isAssociated());
	}

	[Fact]
	public void Job4_CreatedAccountUploadsTheLocalSave()
	{
		// The local save carries 500 feathers on top of the chicken.
		Start(Local("Rita").Concat(new[] { "PROFILE_MONEY", "500" }).ToArray());
		Do("tap btn_start", "wait 2", "tap btn_valid", "tap btn_creation_compte", "type dave", "tap btn_entrer_email", "type dave@mail.test",
			"tap btn_mdp", "type secret", "tap btn_confirm_mdp", "type secret", "tap btn_creation_compte", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.StartsWith("MenuPoulailler", All());
		// The new account's session is read from the game itself, and the server's save must now
		// hold the uploaded local chicken.
		Assert.Contains("name=\"Rita\"", Server("get_chickens", "sessid", MEServerDialog.m_sessid));
		// The local id -1 has been replaced by an id above zero after the upload.
		Assert.True(ChickenManager.Instance.CurrentChicken.ID > 0);
		// the offline feathers, with no accessory free, reach the account and stay shown
		Assert.Equal("0\u0001500", Server("get_money", "sessid", MEServerDialog.m_sessid));
		Assert.Equal(500, ChickenManager.GetLowMoney());
	}

	// Job 9 online: the egg the server creates is named in the creation screen and reaches the hub, without a level-up.
	[Fact]
	public void Job9_ChickenCreatedOnlineIsNamedOnTheServer()
	{
		Start();
		Do("tap btn_start", "wait 2", "tap btn_valid", "tap btn_creation_compte", "type eve", "tap btn_entrer_email", "type eve@mail.test",
			"tap btn_mdp", "type secret", "tap btn_confirm_mdp", "type secret", "tap btn_creation_compte", "wait 3");
		// Popups are dismissed while a PopupGeneric is on top, at most ten taps, so an endless
		// popup cannot hang the test.
		for (int i = 0; i < 10 && Open()[0] == "PopupGeneric"; i++) Do("tap btn_valid");
		Do("tap btn_choice", "wait 1", "tap btn_valid");
		Assert.Equal(new[] { "MenuEvolution" }, Open());
		Do("tap btn_encart_name", "type Rocky", "tap btn_valid", "tap btn_valid", "tap btn_valid", "wait 2");
		Assert.Equal(new[] { "PopupEclosionEgg", "MenuEcranPerso" }, Open());
		Assert.Contains("name=\"Rocky\"", Server("get_chickens", "sessid", MEServerDialog.m_sessid, "id_chickens", ChickenManager.Instance.CurrentChicken.ID.ToString()));
		Assert.Contains("evolved=\"0\"", Server("get_chickens", "sessid", MEServerDialog.m_sessid, "id_chickens", ChickenManager.Instance.CurrentChicken.ID.ToString()));
		// a second egg with the server unreachable: the loading popup closes on the coop
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:9");
		// Up to ten popups are closed so that the hub's buttons are reachable.
		for (int i = 0; i < 10 && Open()[0].StartsWith("Popup"); i++) Do("tap btn_valid");
		Do("tap btn_retour", "wait 1", "tap btn_fleche_blue02", "tap btn_choice", "wait 1");
		// Until runs at most 1000 frames, so a loading popup that never closes leaves the wrong
		// screen to fail the assertion.
		Until(() => Open()[0] != "PopupGeneric");
		Assert.Equal(new[] { "MenuPoulailler" }, Open());
	}

	[Fact]
	public void Job4_EmptyOrForbiddenNameAndMismatchedPasswordsAreRefused()
	{
		Start();
		// The form is submitted with every field empty.
		Do("tap btn_start", "wait 2", "tap btn_valid", "tap btn_creation_compte", "tap btn_creation_compte");
		Assert.Contains("Invalid name", All());
		Do("tap btn_valid", "type xmerde", "tap btn_creation_compte");
		Assert.Contains("This name is not allowed.", All());
		// The backspaces edit the refused name, and the confirmation differs from the password
		// only by the case of its last letter.
		Do("tap btn_valid", "type \b\b\b\b\b", "tap btn_mdp", "type secret", "tap btn_confirm_mdp", "type secreT", "tap btn_creation_compte", "wait 2");
		Assert.Contains("The passwords do not match.", All());
		Do("tap btn_valid", "tap btn_retour");
		Assert.StartsWith("MenuLogIn", All());
	}

	// The account form for a Facebook identity opens only on a Facebook web page (a web player build).
	[Fact]
	public void Job5_FacebookIdentityOnTheWebPageCreatesAnAccount()
	{
		Environment.SetEnvironmentVariable("FB_USER_ID", "3003");
		Start();
		// The status is set after Scene.Build and before the title is tapped, so the start sees
		// the web page status when choosing its screen.
		BulkyFacebook.status = BulkyFacebook.FacebookStatus_t.FACEBOOK_WEBPAGE;
		Do("tap btn_start", "wait 3");
		Assert.StartsWith("MenuFacebookLink", All());
		Do("type erin", "tap btn_creation_compte", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.Equal("3003", MEProfile.FacebookID);
	}

	[Fact]
	public void Job6_FriendsPageLinksTheCurrentAccountToFacebook()
	{
		Account("gus", "Rita");
		Environment.SetEnvironmentVariable("FB_USER_ID", "4004");
		Start();
		LogIn("gus");
		// Yes to the server save, then into the hub and the friends page, where the Facebook
		// button links the logged-in account.
		Do("tap btn_valid", "wait 3", "tap btn_choice", "wait 2", "tap btn_defi_ami", "wait 2", "tap btn_amis_facebook", "tap btn_valid", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.True(CFMain.Instance.isAssociated());
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.True(CFMain.Instance.isAssociated());
		Assert.Equal("4004", MEProfile.FacebookID);
	}

	[Fact]
	public void Job7_NewerLocalSaveIsKeptAndUploadedOnYes()
	{
		string hal = Account("hal", "Rita");
		// The server account gets 10 eggs and 1000 feathers, which the kept local save must
		// overwrite.
		Server("win_money", "sessid", hal, "eggs", "10", "plume", "1000");
		Start(Local("Local"));
		LogIn("hal");
		// The device save is one hour newer than the login's, with 500 feathers and a HighMoney
		// custom entry of 0.
		Start(Local("Local", 1).Concat(new[] { "PROFILE_CUSTOMDATALIST", "Chicken,HighMoney", "PROFILE_CUSTOM_HighMoney", "0", "PROFILE_MONEY", "500" }).ToArray());
		Do("tap btn_start", "wait 3");
		// The newer local save brings a Warning, and yes keeps it.
		Assert.Contains("Warning", All());
		Do("tap btn_valid", "wait 3");
		Assert.Contains("mc_txt_name_poulet: Local", All());
		Assert.Contains("name=\"Local\"", Server("get_chickens", "sessid", MEServerDialog.m_sessid));
		// the kept save's money goes to the server: fewer eggs and feathers, then more feathers and fewer eggs
		Assert.Equal("0\u0001500", Server("get_money", "sessid", MEServerDialog.m_sessid));
		// 10 eggs and 500 feathers are added, bringing the server to 10 and 1000. A save two hours
		// ahead with 1500 feathers then sets it to 0 and 1500, in the other direction.
		Server("win_money", "sessid", MEServerDialog.m_sessid, "eggs", "10", "plume", "500");
		Start(Local("Local", 2).Concat(new[] { "PROFILE_CUSTOMDATALIST", "Chicken,HighMoney", "PROFILE_CUSTOM_HighMoney", "0", "PROFILE_MONEY", "1500" }).ToArray());
		Do("tap btn_start", "wait 3", "tap btn_valid", "wait 3");
		Assert.Equal("0\u00011500", Server("get_money", "sessid", MEServerDialog.m_sessid));
		Assert.Equal(1500, ChickenManager.GetLowMoney());
	}

	[Fact]
	public void Job7_AnotherAccountDeclinedGivesBackTheFormerLogin()
	{
		Account("ida", "Rita");
		Account("jo");
		Start();
		LogIn("ida");
		Start();
		// On a later run the remembered login is ida's, and the test logs in as jo instead.
		Do("tap btn_start", "wait 3", "tap btn_connexion", "type jo", "tap btn_mdp", "type secret", "tap btn_connexion_compte", "wait 3");
		// Declining jo's account brings back the login screen, not signed in, with ida's address
		// still remembered.
		Do("tap btn_retour", "wait 2");
		Assert.StartsWith("MenuLogIn", All());
		Assert.False(CFMain.Instance.isAuthentified());
		Assert.Equal("ida@mail.test", MEProfile.mail);
	}

	[Fact]
	public void Job55_LogOutFromOutsideWipesTheSavedLogin()
	{
		// kim has no chicken, only a link to Facebook id 6006.
		Account("kim", null, "6006");
		Environment.SetEnvironmentVariable("FB_USER_ID", "6006");
		Start();
		Do("tap btn_start", "wait 2", "tap btn_valid", "tap btn_connexion_facebook", "wait 3");
		Assert.True(CFMain.Instance.isAuthentified());
		// The Loggout message is sent to the ChickenFight object as a call from outside the game
		// would be. It must clear the sign-in, the saved mail and the session.
		Do("send ChickenFight Loggout");
		Assert.False(CFMain.Instance.isAuthentified());
		Assert.Equal("", MEProfile.mail);
		Assert.Equal("", MEServerDialog.m_sessid);
		// A restart on the same folder must not log in by itself, since the saved login was wiped.
		Start();
		Do("tap btn_start", "wait 3");
		Assert.False(CFMain.Instance.isAuthentified());
	}
}
