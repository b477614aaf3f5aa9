// The online jobs' tests: the server stand-in in-process on a free port, the start's WWW pointed at it, and after
// each test no sign-in, session or scene left behind.
using System;
using System.Threading;
using UnityEngine;

public abstract class OnlineJobsTest : IDisposable
{
	protected readonly GameServer m_game = new GameServer();
	protected readonly HttpStandIn m_server;

	protected OnlineJobsTest()
	{
		m_server = HttpStandIn.Start(0, m_game);
		Environment.SetEnvironmentVariable("UNITY_HOST_MAP", "dev.game-server.example=127.0.0.1:" + m_server.Port);
	}

	public void Dispose()
	{
		m_server.Stop();
		FB.Logout();
		Environment.SetEnvironmentVariable("FB_USER_ID", null);
		Environment.SetEnvironmentVariable("FB_FRIENDS", null);
		Environment.SetEnvironmentVariable("TZ", null);
		TimeZoneInfo.ClearCachedData();
		BulkyFacebook.status = BulkyFacebook.FacebookStatus_t.WAITING;
		MEServerDialog.m_sessid = "";
		ChickenManager.m_currentChickenID = 0;
		EngineLoop.Reset();
	}

	// The start's typed commands, one after another.
	protected static void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
	}

	// Frames until the server's answers have come and done what they do.
	protected static void Until(Func<bool> done)
	{
		for (int i = 0; i < 1000 && !done(); i++) { EngineLoop.Frame(); Thread.Sleep(2); }
	}
}
