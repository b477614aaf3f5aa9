// Jobs 45-51, 53, 54 and 56 run the way the start runs them: the scene, then typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Xunit;

[Collection("engine")]
public class GuidanceJobsTests : IDisposable
{
	/// <summary>
	/// One save folder per test instance: `Start` reuses it, so `PlayerPrefs.Save` followed by
	/// `Start` acts as a restart on the same save.
	/// </summary>
	readonly string m_save = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "guidance-test-" + Guid.NewGuid());

	/// <summary>
	/// xUnit makes a new instance for each test, so every test begins on a freshly built scene.
	/// </summary>
	public GuidanceJobsTests() { Start(); }

	public void Dispose()
	{
		// The volume, system language and text language that the sound and language jobs change
		// are put back to their defaults.
		EngineLoop.Reset();
		AudioListener.volume = 1;
		Application.systemLanguage = SystemLanguage.English;
		BulkyPix.Unity.UTextManager.SetLanguage("en");
	}

	void Start()
	{
		EngineLoop.Reset();
		PlayerPrefs.SaveFolder = m_save;
		Scene.Build();
		// One second of engine time runs before any command is typed.
		EngineLoop.Run(1f);
	}

	// The start's Program (the server stand-in has a Program too).
	static readonly Type s_start = typeof(Scene).Assembly.GetType("Program");
	/// <summary>
	/// These three reach the start's `Program` by reflection and look the method up by name on each
	/// call.
	/// </summary>
	static void Command(string line) { s_start.GetMethod("Command").Invoke(null, new object[] { line }); }
	static InterfaceBase[] Open() { return (InterfaceBase[])s_start.GetMethod("Open").Invoke(null, null); }
	static IEnumerable<string> TextsOf(InterfaceBase screen) { return (IEnumerable<string>)s_start.GetMethod("Texts").Invoke(null, new object[] { screen }); }

	// Title, "create an account?" no, the coop of a new player with its first tutorial slide.
	static void ToCoop()
	{
		// Waits of 1, 2 and 3 seconds between the title, the start button, "no" to the account
		// question and the coop.
		foreach (string c in new[] { "wait 1", "tap btn_start", "wait 2", "tap btn_retour", "wait 3" }) Command(c);
	}

	/// <summary>
	/// Two taps go through the coop's two tutorial slides, as `Job45`'s first test shows, leaving
	/// the coop in front.
	/// </summary>
	static void ToCoopPastTutorial()
	{
		ToCoop();
		Command("tap btn_valid");
		Command("tap btn_valid");
	}

	static InterfaceBase Top() { return Open().First(); }

	/// <summary>
	/// Inactive children are included, so an arrow hidden at the end of the rules is still found
	/// and its `Visible` read. `First` throws if no button has that name.
	/// </summary>
	static GUIButton Arrow(string name) { return Top().guiMovieClip.GetComponentsInChildren<GUIButton>(true).First(b => b.buttonName == name); }

	static string Texts() { return string.Join(" | ", TextsOf(Top())); }

	[Fact]
	public void Job45_TheFirstTutorialRunsSlideBySlideAndStartsAgainAfterARestart()
	{
		ToCoop();
		Assert.Contains("Welcome to the coop", Texts());
		Command("tap btn_valid");
		Assert.Contains("Your first egg", Texts());
		Command("tap btn_valid");
		// CREATE2 has no text: the sequence ends there, on the coop.
		Assert.IsType<MenuPoulailler>(Top());
		// The sequence is recorded as `CREATE` slide 2, the slide without text.
		Assert.Equal((int)TutoType.CREATE, ChickenTutorials.LastSlideType);
		Assert.Equal(2, ChickenTutorials.LastSlideNum);

		// A restart on the same save shows the welcome slide again.
		PlayerPrefs.Save();
		Start();
		ToCoop();
		Assert.Contains("Welcome to the coop", Texts());
	}

	[Fact]
	public void Job45_TheEggsHubSlidesResumeFromTheirCheckpointAfterARestart()
	{
		ToCoopPastTutorial();
		foreach (string c in new[] { "tap btn_choice", "tap btn_valid", "tap btn_encart_name", "type Rocky", "tap btn_valid", "tap btn_valid", "tap btn_valid", "wait 1" }) Command(c);
		// The hub's first slide waits behind the hatching popup; the player quits there.
		Assert.IsType<PopupEclosionEgg>(Top());
		// The hub's first slide is recorded while the hatching popup is still in front.
		Assert.Equal(((int)TutoType.MAIN_PAGE, 0), (ChickenTutorials.LastSlideType, ChickenTutorials.LastSlideNum));

		PlayerPrefs.Save();
		Start();
		// Straight after the restart the record reads `EVOLVE_EGG` 0, the slide before the hub's
		// sequence, not `MAIN_PAGE` 0.
		Assert.Equal(((int)TutoType.EVOLVE_EGG, 0), (ChickenTutorials.LastSlideType, ChickenTutorials.LastSlideNum));
		ToCoop();
		Command("tap btn_choice");
		for (int i = 0; i < 7; i++) Command("tap mc_oeuf_poulet");
		Command("tap btn_valid");
		Assert.Contains("Your chicken's page", Texts());
		Command("tap btn_valid");
		Assert.Contains("Growing up", Texts());

		// Read after the hatch: a restart takes the young chicken's hub back to its first slide.
		PlayerPrefs.Save();
		Start();
		ToCoop();
		foreach (string c in new[] { "tap btn_choice", "tap btn_valid", "tap btn_valid" }) Command(c);
		// `Open()[1]` is the hub, underneath the slide that is in front.
		Assert.IsType<MenuEcranPerso>(Open()[1]);
		Assert.Contains("Your chicken's page", Texts());
	}

	[Fact]
	public void Job45_ASavedMidSequenceSlideIsTakenBackToItsCheckpointAtRestart()
	{
		// Each tuple is the saved type and slide, then the type and slide expected after a
		// restart; for example, `ARENA` 5 comes back as `EQUIP` 3.
		var cases = new[] { (TutoType.ARENA, 5, TutoType.EQUIP, 3), (TutoType.RETURN_FIRST_FIGHT, 3, TutoType.ARENA, 7), (TutoType.MAIN_PAGE, 2, TutoType.EVOLVE_EGG, 0), (TutoType.FRIEND_LIST, 2, TutoType.INVITE, 1) };
		// Each case saves and restarts on the same folder before the next one is set.
		foreach (var (saved, slide, type, num) in cases)
		{
			ChickenTutorials.LastSlideType = (int)saved;
			ChickenTutorials.LastSlideNum = slide;
			PlayerPrefs.Save();
			Start();
			Assert.Equal(((int)type, num), (ChickenTutorials.LastSlideType, ChickenTutorials.LastSlideNum));
		}
	}

	[Fact]
	public void Job46_TheSoundButtonMutesAndUnmutes()
	{
		ToCoopPastTutorial();
		Command("tap btn_son");
		// The first tap sets the listener volume to 0 and mutes the music source; the second
		// restores 1 and unmutes it.
		Assert.Equal(0, AudioListener.volume);
		Assert.True(MESound.MusicSource.mute);
		Command("tap btn_son");
		Assert.Equal(1, AudioListener.volume);
		Assert.False(MESound.MusicSource.mute);
	}

	[Fact]
	public void Job47_TextsComeFromTheTableOfTheSystemLanguageThenOfTheLanguageSet()
	{
		// German has no column: it reads the fr column
		Application.systemLanguage = SystemLanguage.German;
		Start();
		ToCoop();
		Assert.Contains("Bienvenue au poulailler", Texts());
		// The message switches languages mid-tutorial, and the next slide tapped is read in
		// English.
		Command("send BEScene setLanguage en");
		Command("tap btn_valid");
		Assert.Contains("Your first egg", Texts());
	}

	[Fact]
	public void Job48_TheCreditsShowTheVersionAndOpenTheLegalDocumentsInTheLanguage()
	{
		ToCoopPastTutorial();
		Command("tap btn_credit");
		Assert.Contains("Version 1.0.21", Texts());
		Command("tap btn_legals");
		// The language is set to fr between the two legal buttons; `OpenedURLs` lists both opened
		// links in tap order.
		Command("send BEScene setLanguage fr");
		Command("tap btn_user");
		Assert.Equal(new[] { "http://static.game-publisher.example/legal/Privacy_Policy.pdf", "http://static.game-publisher.example/legal/Conditions_d_utilisation.pdf" }, Application.OpenedURLs);
	}

	[Fact]
	public void Job49_TheRulesTurnPageByPageAndTheArrowsStopAtTheEnds()
	{
		ToCoopPastTutorial();
		Command("tap btn_regle");
		Assert.Contains("Raise your chicken", Texts());
		// Three taps to the right go from the first page to the last, where the right arrow is
		// hidden. Three taps back reach the first page and hide the left arrow, so the rules have
		// four pages.
		for (int i = 0; i < 3; i++) Command("tap btn_fleche_regle_droite");
		Assert.Contains("Win fights", Texts());
		Assert.False(Arrow("btn_fleche_regle_droite").Visible);
		Command("tap btn_fleche_regle_gauche");
		Assert.Contains("Equip it", Texts());
		Command("tap btn_fleche_regle_gauche");
		Command("tap btn_fleche_regle_gauche");
		Assert.Contains("Raise your chicken", Texts());
		Assert.False(Arrow("btn_fleche_regle_gauche").Visible);
	}

	[Fact]
	public void Job50_MoreGamesLeadsToTheCredits()
	{
		ToCoopPastTutorial();
		Command("tap btn_more");
		Assert.IsType<MenuMoreApps>(Top());
		Command("tap btn_credits");
		Assert.IsType<MenuCredits>(Top());
	}

	/// <summary>
	/// Counts its `Authenticate` calls and always refuses them. The user it reports is offline, has
	/// no friends and has empty names.
	/// </summary>
	class Platform : ISocialPlatform, ILocalUser
	{
		public int asked;
		public ILocalUser localUser => this;
		public void Authenticate(Action<bool> cb) { asked++; cb(false); }
		public void LoadFriends(Action<bool> cb) { cb(false); }
		public IUserProfile[] friends => new IUserProfile[0];
		public bool authenticated => false;
		public bool underage => false;
		public bool isFriend => false;
		public string userName => "";
		public string id => "";
		public UserState state => UserState.Offline;
		public Texture2D image => null;
	}

	// The game's own record of the sign-in.
	class GameCenterState : Gamecenter { public static bool SignedIn => m_is_auth; }

	[Fact]
	public void Job51_GameCenterSignInIsAskedAtStartAndTheRefusalLeavesTheTitleUpAndANamedPlayerIsSignedIn()
	{
		// The active platform is swapped for the refusing one and restored in the `finally`.
		ISocialPlatform before = Social.Active;
		Platform platform = new Platform();
		Social.Active = platform;
		try
		{
			Start();
			// `Start` asks for a sign-in twice, and after both refusals the title is still in
			// front.
			Assert.Equal(2, platform.asked);
			Assert.IsType<MenuTitle>(Top());
			Assert.False(GameCenterState.SignedIn);
		}
		finally { Social.Active = before; }
		// With this variable set, a new `Start` ends signed in.
		Environment.SetEnvironmentVariable("GAMECENTER_USER", "Alice");
		try { Start(); Assert.True(GameCenterState.SignedIn); }
		finally { Environment.SetEnvironmentVariable("GAMECENTER_USER", null); }
	}

	[Fact]
	public void Job53_MEngineAnswersTheMessagesOfAnOutsideCaller()
	{
		var errors = new List<string>();
		// Only messages logged as `Error` are collected, so `Assert.Empty` and `Assert.Single`
		// count errors alone.
		Action<string, LogType> log = (s, t) => { if (t == LogType.Error) errors.Add(s); };
		Debug.Logged += log;
		try
		{
			Command("send MEngine PlayVideo intro.mp4");
			Command("send MEngine GetCurrentVideoFilename");
			// `GameObject.lastMessageResult` holds the return value of the last message sent.
			Assert.Equal("intro.mp4", GameObject.lastMessageResult);
			Command("send MEngine GetMovieStatus");
			Assert.Equal("EMPTY", GameObject.lastMessageResult);
			Command("send MEngine GetFilesListInDir Resources/xml");
			Assert.Contains("Dopings.xml\n", (string)GameObject.lastMessageResult);
			Command("send MEngine GetStreamingAssetsFiles");
			Assert.Contains("Game.dll\n", (string)GameObject.lastMessageResult);
			Command("send MEngine PlaySound Audio/click");
			Command("send MEngine GetInputFocus");
			Assert.Equal("null", GameObject.lastMessageResult);
			Assert.Empty(errors);
			// LogAction takes two texts: one message cannot carry them.
			Command("send MEngine LogAction start");
			// The badly formed message produces exactly one error log, not an exception that stops
			// the test.
			Assert.Single(errors);
		}
		finally { Debug.Logged -= log; }
	}

	[Fact]
	public void Job54_ALegacyPageIsSwitchedToAndItsButtonRunsItsActionWhosePopupIsAnswered()
	{
		ToCoopPastTutorial();
		// The page is looked up by name; the click at 500,320 then lands on a button of that page.
		Command("send MEMenu GotoPageMorpheeNamed Options");
		Assert.Equal("Options", MEMenu.pageActive.name);
		Command("click 500 320");
		Assert.IsType<PopupGeneric>(Top());
		Assert.Contains("Log in to get your daily gift.", Texts());
		Command("tap btn_valid");
		Assert.IsType<MenuPoulailler>(Top());
	}

	[Fact]
	public void Job54_AClickDuringThePageChangeCooldownRunsNothing()
	{
		ToCoopPastTutorial();
		// Right after the switch `MEMenu.IsReady` is false, and the first click does nothing. The
		// second click, once frames have run, opens the popup.
		MEMenu.GotoMenuMorphee("Options");
		Assert.False(MEMenu.IsReady);
		Command("click 500 320");
		Assert.IsType<MenuPoulailler>(Top());
		Command("click 500 320");
		Assert.IsType<PopupGeneric>(Top());
	}

	[Fact]
	public void Job56_TheCoopHelpButtonErasesTheLocalBackupAndQuits()
	{
		ToCoopPastTutorial();
		// The slide record is in the saved preferences before the help button is used.
		Assert.True(PlayerPrefs.HasKey("PROFILE_CUSTOM_LastSlideType"));
		Command("tap btn_aide");
		Assert.Contains("Erase local backup", Texts());
		Command("tap btn_valid");
		// Confirming the help popup deletes that key and asks the application to quit.
		Assert.False(PlayerPrefs.HasKey("PROFILE_CUSTOM_LastSlideType"));
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void Job56_TheMiniGameLauncherLoadsTheMiniGameLevel()
	{
		// The launcher object is added by hand, and a click at 512,375 loads the mini game level.
		new GameObject("MainMenuGame").AddComponent<MainMenuGame>();
		Command("click 512 375");
		Assert.Equal("MiniGame2", Application.loadedLevelName);
	}
}
