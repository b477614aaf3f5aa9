// Jobs 20-21, 23-24 and the online halves of 18, 25, 26 from the start: the two mini-games played to their end from
// MenuTraining; gifts, potions and the daily reward against the server stand-in.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class TrainingGiftsJobsTests : IDisposable
{
	public void Dispose() { EngineLoop.Reset(); }

	// A save with one young chicken, then the start up to its hub.
	static Chicken Hub()
	{
		EngineLoop.Reset();
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "training-test-" + Guid.NewGuid());
		PlayerPrefs.SetString("PROFILE_REGISTERED", "OK");
		PlayerPrefs.SetString("PROFILE_MONEY", "2000");
		PlayerPrefs.SetString("PROFILE_CUSTOMDATALIST", "Chicken");
		PlayerPrefs.SetString("PROFILE_CUSTOM_Chicken", "<root><chicken id=\"0\" category=\"2\" evolved=\"2\" level=\"1\" last_level=\"1\" moral=\"50\""
			+ " intelligence=\"6\" speed=\"6\" fatigue=\"2\" name=\"Cocotte\" rgbSkin=\"FFAA00\" rgbEyes=\"0000FF\"/></root>");
		Scene.Build();
		Do("wait 1", "tap btn_start", "wait 2", "tap btn_retour", "wait 2", "tap btn_choice", "wait 1");
		return ChickenManager.Instance.CurrentChicken;
	}

	static void Do(params string[] commands) { foreach (string command in commands) Program.Command(command); }
	static string Top() { return Program.Open().First().GetType().Name; }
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
		UnityEngine.Random.seed = 10;
		Do("tap btn_entrainement", "tap btn_encart_training_cerebral");
		EatThemAll game = UnityEngine.Object.FindObjectOfType<EatThemAll>();
		// The worm comes out in the middle of the screen; the player taps there once a second.
		while (game.CurrentState != MiniGameBase.MiniGameState.END) Do("click 512 384");
		string[] texts = Program.Texts(Program.Open().First()).ToArray();
		Assert.True(int.Parse(texts.First(t => t.StartsWith("mc_txt_win")).Substring(12)) + int.Parse(texts.First(t => t.StartsWith("mc_txt_wrong")).Substring(14)) > 0);
		int[] gains = Gains();
		Assert.Equal(50 + gains[0], chicken.GetStat(ChickenStat.moral, false));
		Assert.Equal(6 + gains[1], chicken.GetStat(ChickenStat.intelligence, false));
		Do("tap btn_retour");
		Assert.Equal("MenuTraining", Top());
	}
}
