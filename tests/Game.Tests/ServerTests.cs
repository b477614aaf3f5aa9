// The server stand-in's answers on the account path, read by the client's own HttpRequests and CFMain, through
// MEServerDialog and the engine stand-in's WWW in the start's scene (UNITY_HOST_MAP points the server host at the stand-in).
using System;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ServerTests : IDisposable
{
	/// <summary>
	/// Port 0 starts the server on any free port, one server per test instance.
	/// </summary>
	readonly HttpStandIn m_server = HttpStandIn.Start(0, new GameServer());

	public ServerTests()
	{
		// The host map is set before the scene is built, so the scene's requests go to this
		// server. A fresh save folder and an empty session start each test.
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:" + m_server.Port);
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "server-test-" + Guid.NewGuid());
		Scene.Build();
		EngineLoop.Run(1f);
	}

	public void Dispose()
	{
		m_server.Stop();
		MEServerDialog.m_sessid = "";
		EngineLoop.Reset();
	}

	static void Until(Func<bool> done)
	{
		// Runs at most 2000 frames with a 2 ms sleep between them, stopping as soon as the
		// condition holds.
		for (int i = 0; i < 2000 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(2); }
	}

	/// <summary>
	/// The same callback serves for success and failure; the result is null if no answer comes
	/// within the frame limit.
	/// </summary>
	static string Answer(Action<Action<string>> send)
	{
		string answer = null;
		send(a => answer = a);
		Until(() => answer != null);
		return answer;
	}

	static string Create(string login)
	{
		return Answer(done => HttpRequests.Suscribe("Unknown", "Unknown", login, login + "@mail.test", "secret", done, done));
	}

	static void LogIn(string login)
	{
		CFMain.Instance.BulkyLogin(login, "secret", false);
		Until(() => MEServerDialog.m_sessid.Length > 0);
	}

	[Fact]
	public void CreatedAccountIsAcceptedAndItsLoginThenRefused()
	{
		// `checkErrorAndShowPopUpAccordingly` returns false for the first creation and true for
		// the duplicate login's error.
		Assert.False(CFMain.checkErrorAndShowPopUpAccordingly(Create("alice"), false));
		string again = Create("alice");
		Assert.Equal("login_already_exists", again);
		Assert.True(CFMain.checkErrorAndShowPopUpAccordingly(again, false));
	}

	[Fact]
	public void LostSessionDisconnectsTheClient()
	{
		Create("dave");
		LogIn("dave");
		// The money answer has two fields separated by '\x01'.
		Assert.Equal(2, Answer(done => HttpRequests.getMyMoney(done, done)).Split('\x01').Length);
		// An unknown session id makes the server answer `must_reconnect`, and the client ends up
		// no longer authenticated.
		MEServerDialog.m_sessid = "lost";
		Assert.Equal("must_reconnect", Answer(done => HttpRequests.getMyMoney(done, done)));
		Assert.False(CFMain.Instance.isAuthentified());
	}
}
