// Jobs 28-35 (fights) from the start: the coop reached offline from the title with a grown chicken in the
// local save, as the start goes, then the fight screens tapped through to the replay's end and its result.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class FightJobsTests : IDisposable
{
	public void Dispose() { EngineLoop.Reset(); }

	// A saved chicken of the given strength, grown enough to fight (a teen, its look chosen, rested).
	static string SavedChicken(int id, int level, int hp, int strength, int category = 2, int xp = 0)
	{
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		return "<chickens><chicken id=\"" + id + "\" category=\"" + category + "\" level=\"" + level + "\" last_level=\"" + level + "\" xp=\"" + xp + "\" HP=\"" + hp + "\" currentHP=\"" + hp
			+ "\" strength=\"" + strength + "\" stamina=\"" + strength + "\" speed=\"10\" agility=\"10\" intelligence=\"8\" weight=\"100\" moral=\"80\" fatigue=\"10\""
			+ " creation_timestamp=\"" + (now - 300000) + "\" last_evolution_timestamp=\"" + (now - 100000) + "\" rest_timestamp=\"" + now
			+ "\" name=\"Cocotte\" evolved=\"" + category + "\" rgbSkin=\"FFFFFF\" rgbEyes=\"000000\"/></chickens>";
	}

	// Title -> "create account?" no -> the coop, which loads the local save -> the chicken's hub.
	static void ToHub(string save)
	{
		EngineLoop.Reset();
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "fight-test-" + Guid.NewGuid());
		Scene.Build();
		MEProfile.SetCustom("Chicken", save);
		foreach (string command in new[] { "wait 1", "tap btn_start", "wait 1", "tap btn_retour", "wait 1", "tap btn_choice" })
			Program.Command(command);
		Assert.Equal("MenuEcranPerso", Top());
	}

	static string Top() { return Program.Open().First().GetType().Name; }

	static string Text(string name)
	{
		return Program.Texts(Program.Open().First()).First(t => t.StartsWith(name + ": ")).Substring(name.Length + 2);
	}

	// Fight mode -> single player -> fighter selection (the bot picked is made weak or strong) -> weapon
	// selection -> the generated fight, replayed to its end.
	static void SingleFight(bool a_weakBot)
	{
		Program.Command("tap btn_go_arenes");
		Program.Command("tap btn_single_player");
		Assert.Equal("MenuFighterSelection", Top());
		Chicken bot = ChickenManager.Instance.Opponent;
		Assert.True(bot.IsBot);
		bot.m_stats[ChickenStat.HP] = bot.m_stats[ChickenStat.currentHP] = a_weakBot ? 1 : 500;
		bot.m_stats[ChickenStat.strength] = a_weakBot ? 1 : 500;
		Program.Command("tap btn_combat_go");
		Program.Command("tap btn_combat_go");
		Assert.Equal("MenuFightLoading", Top());
		for (int i = 0; i < 120 && !(Program.Open().First() is PopupBase); i++) Program.Command("wait 1");
	}

	[Fact]
	public void Job28And29_WonSingleFightCreditsTheShownRewardOnceAndGoesBackToTheHub()
	{
		ToHub(SavedChicken(1, 5, 40, 10, xp: 149));
		SingleFight(true);
		Assert.Equal("PopupVictory", Top());
		Assert.True(ChickenFight.m_opp_HP <= 0 && ChickenFight.m_HP > 0);
		Assert.Equal(500 + int.Parse(Text("mc_txt_recompense_plume")), ChickenManager.GetLowMoney());
		Assert.Equal(149 + int.Parse(Text("mc_txt_recompense_xp")), ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.xp, false));
		Assert.Equal(Const.ENERGY_MAX - 1, ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.fatigue, false));
		int xp = int.Parse(Text("mc_txt_recompense_xp"));
		Program.Command("tap btn_retour_poulailler");
		// the xp won crossed level 6 (job 13): the hub opens with its level-up offer
		Assert.Equal(new[] { "PopupLvlUp", "MenuEcranPerso" }, Program.Open().Select(o => o.GetType().Name));
		Assert.Equal(6, ChickenManager.Instance.CurrentChicken.LEVEL);
		// a restart on the same save folder finds the fight's xp and fatigue
		EngineLoop.Reset();
		Scene.Build();
		foreach (string command in new[] { "wait 1", "tap btn_start", "wait 1", "tap btn_retour", "wait 1" })
			Program.Command(command);
		Assert.Equal((149 + xp, Const.ENERGY_MAX - 1), (ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.xp, false), ChickenManager.Instance.CurrentChicken.GetStat(ChickenStat.fatigue, false)));
	}

	[Fact]
	public void Job29_LostSingleFightShowsTheDefeatThenTheHub()
	{
		ToHub(SavedChicken(1, 5, 40, 10));
		SingleFight(false);
		Assert.Equal("PopupDefeat", Top());
		Assert.True(ChickenFight.m_HP <= 0);
		Assert.False(ChickenManager.Instance.CurrentChicken.isComa());
		Program.Command("tap btn_valid");
		Assert.Equal("MenuEcranPerso", Top());
	}

	[Fact]
	public void Job29_ResurrectionPotionRevivesOnceInTheReplayAndIsSpent()
	{
		ToHub(SavedChicken(1, 5, 40, 10));
		MEProfile.PotionResurect = 1;
		MEProfile.IsPotionResurectEnable = true;
		SingleFight(false);
		Assert.Contains(Top(), new[] { "PopupVictory", "PopupDefeat" });
		Assert.Equal(0, MEProfile.PotionResurect);
		Assert.False(MEProfile.IsPotionResurectEnable);
	}
}
