// The server stand-in's answers on the account path, read by the client's own HttpRequests and CFMain, through
// MEServerDialog and the engine stand-in's WWW (UNITY_HOST_MAP points the game's server host at the stand-in).
using System;
using System.Threading;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class ServerTests : IDisposable
{
	readonly HttpStandIn m_server = HttpStandIn.Start(0, new GameServer());

	public ServerTests()
	{
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:" + m_server.Port);
		EngineLoop.Reset();
		MEServerDialog.m_sessid = "";
		new GameObject("Camera").tag = "BulkyCamera";
		GameObject engine = new GameObject("MEngine");
		engine.AddComponent<MEngine>();
		GameObject scene = new GameObject("BEScene");
		scene.tag = "Scene";
		scene.AddComponent<BulkyFacebook>();
		engine.AddComponent<Client>();
		EngineLoop.Frame();
	}

	public void Dispose()
	{
		m_server.Stop();
		MEServerDialog.m_sessid = "";
		EngineLoop.Reset();
	}

	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 2000 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(2); }
	}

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

	// CFMain's own login, as BulkyLogin runs it once its loading popup is up (the popups need the start's views).
	class Client : CFMain
	{
		public void LogIn(string login, string password) { _loggin(login, password, false, false); }
	}

	static void LogIn(string login)
	{
		((Client)CFMain.Instance).LogIn(login, "secret");
		Until(() => MEServerDialog.m_sessid.Length > 0);
	}

	[Fact]
	public void CreatedAccountIsAcceptedAndItsLoginThenRefused()
	{
		Assert.False(CFMain.checkErrorAndShowPopUpAccordingly(Create("alice"), false));
		string again = Create("alice");
		Assert.Equal("login_already_exists", again);
		Assert.True(CFMain.checkErrorAndShowPopUpAccordingly(again, false));
	}

	[Fact]
	public void LoginRecordAuthenticatesTheClient()
	{
		Create("bob");
		LogIn("bob");
		Assert.True(CFMain.Instance.isAuthentified());
		Assert.Equal("1", MEProfile.id);
		Assert.Equal("bob@mail.test", MEProfile.mail);
		Assert.Equal("-1", MEProfile.FacebookID);
	}

	[Fact]
	public void BadPasswordIsAnAccountError()
	{
		Create("carol");
		string answer = Answer(done => HttpRequests.Login("carol", "wrong", done, done));
		Assert.True(CFMain.checkErrorAndShowPopUpAccordingly(answer, false));
	}

	// HttpRequests shows the session-lost popup before it disconnects; popups need the start's blank views.
	[Fact(Skip = "awaits the start's hook for missing views (branch player)")]
	public void LostSessionDisconnectsTheClient()
	{
		Create("dave");
		LogIn("dave");
		Assert.Equal(2, Answer(done => HttpRequests.getMyMoney(done, done)).Split('\x01').Length);
		MEServerDialog.m_sessid = "lost";
		Assert.Equal("must_reconnect", Answer(done => HttpRequests.getMyMoney(done, done)));
		Assert.False(CFMain.Instance.isAuthentified());
	}
}
