using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in's scene is global: these tests reset it and share one collection with other engine tests.
[Collection("engine")]
public class EngineTests
{
	// MEProfile.OnEnable (run by AddComponent) creates a profile, Save writes it to PlayerPrefs; a second run,
	// after the scene is gone (the old instance compares equal to null), reloads it from the save folder.
	[Fact]
	public void ProfileSavedInOneRunIsReloadedInTheNext()
	{
		string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Path.GetRandomFileName());
		try
		{
			PlayerPrefs.SaveFolder = dir;
			EngineLoop.Reset();
			new GameObject("MEngine").AddComponent<MEProfile>();
			Assert.Equal(MEProfile.MEPROFILE_STATUS_t.CREATING, MEProfile.Status);
			MEProfile.pseudo = "Rooster";
			MEProfile.Save();

			EngineLoop.Reset();
			new GameObject("MEngine").AddComponent<MEProfile>();
			Assert.Equal(MEProfile.MEPROFILE_STATUS_t.LOADED, MEProfile.Status);
			Assert.Equal("Rooster", MEProfile.pseudo);
		}
		finally
		{
			EngineLoop.Reset();
			PlayerPrefs.SaveFolder = null;
			if (Directory.Exists(dir)) Directory.Delete(dir, true);
		}
	}

	// TrailArc.DestroyDelayed: a coroutine waits 0.1 s of game time, then destroys the trail's object.
	[Fact]
	public void TrailIsDestroyedAfterItsDelay()
	{
		EngineLoop.Reset();
		TrailArc trail = new GameObject("trail").AddComponent<TrailArc>();
		trail.DestroyDelayed();
		EngineLoop.Run(0.05f);
		Assert.True(trail.gameObject != null);
		EngineLoop.Run(0.1f);
		Assert.True(trail.gameObject == null);
		EngineLoop.Reset();
	}
}
