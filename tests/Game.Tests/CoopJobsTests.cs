// Jobs 8-16 (the coop and a chicken's life) from the start: the title, "create account?" no, the coop, then the
// game's own screens tapped as the start taps them; results read on the chicken and again after the save is reloaded.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CoopJobsTests : IDisposable
{
	/// <summary>
	/// Each test instance gets its own folder, so its save starts empty. `ToCoop` reuses the
	/// folder, so a second `ToCoop` in the same test reloads what the earlier steps saved.
	/// </summary>
	string m_folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "coop-test-" + Guid.NewGuid());

	// The coop's selected slot is a static of the game's: a new run starts on the first slot.
	public void Dispose() { ChickenManager.m_currentChickenID = 0; EngineLoop.Reset(); }

	/// <summary>
	/// Commands run strictly in order, each one finished before the next is typed.
	/// </summary>
	static void Do(params string[] commands) { foreach (string command in commands) Program.Command(command); }
	/// <summary>
	/// The type name of the first screen that `Program.Open()` returns, which these tests treat as
	/// the one in front.
	/// </summary>
	static string Top() { return Program.Open().First().GetType().Name; }
	/// <summary>
	/// Joins every text of the front screen with " | ", so `Assert.Contains` can match one label
	/// and its value, such as "mc_txt_name_poulet: Rocky".
	/// </summary>
	static string Texts() { return string.Join(" | ", Program.Texts(Program.Open().First())); }
	static Chicken Current { get { return ChickenManager.Instance.CurrentChicken; } }

	// The start on this test's save folder, up to the coop; a chicken XML (attributes) and money go in the save first.
	void ToCoop(string chicken = null, int eggs = 0)
	{
		// The engine and the static slot index are reset first, so nothing from a previous test or
		// an earlier `ToCoop` call carries over.
		EngineLoop.Reset();
		ChickenManager.m_currentChickenID = 0;
		// The save folder is set before `Scene.Build`, so the scene is built with this test's
		// folder in place.
		PlayerPrefs.SaveFolder = m_folder;
		Scene.Build();
		// With no chicken, nothing is written: a first call finds an empty coop, and a later call
		// reloads whatever the earlier steps saved.
		if (chicken != null)
		{
			// The creation and rest timestamps are both set to now.
			long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
			// The caller's attributes go after the fixed ones, inside the same element, so `Teen`
			// or `Growing` add category, evolution and xp to this base chicken.
			MEProfile.SetCustom("Chicken", "<root><chicken id=\"0\" level=\"1\" last_level=\"1\" HP=\"30\" currentHP=\"30\" strength=\"10\" stamina=\"10\" "
				+ "moral=\"50\" fatigue=\"10\" creation_timestamp=\"" + now + "\" rest_timestamp=\"" + now + "\" name=\"Rocky\" " + chicken + "/></root>");
			// Money is set to 500 here; `Job12` reads a relook's price off this number.
			MEProfile.Money = 500;
			// The eggs are stored as text under "HighMoney", which `ChickenManager.GetHighMoney`
			// reads back as a number in `Job14` and `Job16`.
			MEProfile.SetCustom("HighMoney", eggs.ToString());
		}
		// The title, the start button, "no" to the account question, with a one-second wait
		// between the steps.
		Do("wait 1", "tap btn_start", "wait 1", "tap btn_retour", "wait 1");
		// an empty coop shows the creation tutorial's slides first
		for (int i = 0; i < 10 && Top() == "PopupGeneric"; i++) Do("tap btn_valid");
		// The loop above stops after ten taps, so if the tutorial never closes, the failure shows
		// up here and not as an endless loop.
		Assert.Equal("MenuPoulailler", Top());
	}

	// A young chicken ready to grow into a teen (old enough, heavy enough), its young look chosen.
	static string Growing(int xp) { return "category=\"1\" evolved=\"1\" weight=\"1000\" last_evolution_timestamp=\"1000000000\" xp=\"" + xp + "\""; }
	/// <summary>
	/// A teen whose look was already chosen (`evolved` 2), so opening it goes straight to its hub.
	/// </summary>
	const string Teen = "category=\"2\" evolved=\"2\" last_evolution_timestamp=\"1800000000\"";

	[Fact]
	public void Job8BrowsesTheCoopSlotsAndOpensTheChosenChickensHub()
	{
		ToCoop(Teen);
		Assert.Contains("mc_txt_name_poulet: Rocky", Texts());
		// Starting on Rocky in slot 0, one arrow tap reaches an empty slot where a chicken can be
		// created. Two more taps reach a locked slot, and the fourth comes back round to Rocky.
		Do("tap btn_fleche_blue02");
		Assert.True(ChickenManager.Instance.CanCreateChicken());
		Do("tap btn_fleche_blue02", "tap btn_fleche_blue02");
		Assert.True(ChickenManager.Instance.IsSlotLocked());
		Do("tap btn_fleche_blue02");
		Assert.Equal("Rocky", Current.m_name);
		// `btn_choice` opens the chicken selected in the coop.
		Do("tap btn_choice");
		Assert.Equal("MenuEcranPerso", Top());
		Assert.Contains("mc_txt_name_poulet: Rocky", Texts());
	}

	[Fact]
	public void Job9And10CreateNameAndHatchOfflineAndAreSaved()
	{
		ToCoop();
		Do("tap btn_choice", "tap btn_valid");
		Assert.Equal("MenuEvolution", Top());
		Do("tap btn_encart_name", "type Rocky", "tap btn_valid", "tap btn_valid");
		Assert.Equal("PopupCusto", Top());
		Do("tap btn_valid", "wait 1");
		Assert.Equal("PopupEclosionEgg", Top());
		Assert.Equal(Category.EGG, Current.CATEGORY);
		// Seven taps on the egg hatch it; `Job45` in the guidance tests uses the same count.
		for (int i = 0; i < 7; i++) Do("tap mc_oeuf_poulet");
		Do("tap btn_valid", "tap btn_valid", "tap btn_valid", "tap btn_valid", "tap btn_valid");
		Assert.Equal("MenuEcranPerso", Top());
		// A second `ToCoop` with no chicken reloads the same save, so the name and the `YOUNG`
		// category here come from what the hatch saved.
		ToCoop();
		Assert.Equal("Rocky", Current.m_name);
		Assert.Equal(Category.YOUNG, Current.CATEGORY);
	}

	[Fact]
	public void Job11RefusesAForbiddenEggName()
	{
		ToCoop();
		Do("tap btn_choice", "tap btn_valid", "tap btn_encart_name", "type Putain", "tap btn_valid");
		Assert.Equal("PopupGeneric", Top());
		Assert.Contains("Invalid name", Texts());
		// Confirming twice still leaves a `PopupGeneric` in front, so the refused name never moves
		// the creation on.
		Do("tap btn_valid", "tap btn_valid");
		Assert.Equal("PopupGeneric", Top());
		// An index of -1 means the refused name was never written into the saved chicken XML.
		Assert.Equal(-1, MEProfile.GetCustom("Chicken").IndexOf("Putain"));
	}

	[Fact]
	public void Job11GrowsIntoATeenWhoseBeakIsChosenAndSaved()
	{
		ToCoop(Growing(0) + " comb=\"2\"");
		Do("tap btn_choice");
		// Opening the hub with `Growing(0)` (weight 1000, last evolution long past) makes the
		// chicken a teen straight away.
		Assert.Equal(Category.TEEN, Current.CATEGORY);
		// Leaving and opening the hub again brings up `PopupEvolve`, where the teen's look is
		// chosen.
		Do("tap btn_retour", "tap btn_choice");
		Assert.Equal("PopupEvolve", Top());
		// the beak's colour: the hue bar dragged from its start to a fifth of the way in (yellow)
		Do("tap btn_valid", "tap btn_bec", "tap btn_fleches_barbes02", "drag 312 600 400 600", "tap btn_valid", "tap btn_valid");
		Assert.Equal("MenuEcranPerso", Top());
		ToCoop();
		Assert.True(Current.HasAlreadyEvolved(Category.TEEN));
		// One arrow tap on the beak takes it from 0 to 1. The comb stays at the 2 set in the save,
		// so choosing a beak leaves the other parts alone.
		Assert.Equal(1, Current.m_typeBeak);
		Assert.Equal(2, Current.m_typeComb);
		// The colour is checked in the saved XML text, since that is what a reload reads.
		Assert.Contains("rgbBeak=\"E6FF00\"", MEProfile.GetCustom("Chicken"));
	}

	[Fact]
	public void Job11AYoungChickensBeakIsLocked()
	{
		ToCoop("category=\"1\" evolved=\"1\" last_evolution_timestamp=\"1800000000\"");
		Do("tap btn_choice", "tap btn_custo", "tap btn_bec");
		Assert.Equal("PopupGeneric", Top());
		Assert.Contains("Locked", Texts());
	}

	[Fact]
	public void Job12RelookCostsFeathersAndIsRefusedWithoutThem()
	{
		ToCoop(Teen);
		Do("tap btn_choice", "tap btn_custo", "tap btn_bec", "tap btn_fleches_barbes02", "tap btn_valid", "tap btn_valid");
		Assert.Equal("MenuEcranPerso", Top());
		// Money was 500 and 100 is left, so a relook costs 400 feathers here. The second relook
		// below is refused because 100 is less than that.
		Assert.Equal(100, ChickenManager.GetLowMoney());
		Assert.Equal(1, Current.m_typeBeak);
		Do("tap btn_custo", "tap btn_bec", "tap btn_fleches_barbes02", "tap btn_valid");
		Assert.Contains("Not enough money", Texts());
		ToCoop();
		// After the reload both the money and the beak are still as they were after the first
		// relook: the refused one saved nothing.
		Assert.Equal(100, ChickenManager.GetLowMoney());
		Assert.Equal(1, Current.m_typeBeak);
	}

	[Fact]
	public void Job13LevelUpGivesTheChosenBonus()
	{
		ToCoop(Growing(10));
		// Going back and opening the hub again brings up `PopupLvlUp`, since `Growing(10)` gives
		// enough xp to pass level 1.
		Do("tap btn_choice", "tap btn_retour", "tap btn_choice");
		Assert.Equal("PopupLvlUp", Top());
		int bonus = Current.m_FirstBonus;
		// `m_FirstBonus` runs from 1 to 5 and picks HP, strength, stamina, speed or agility, in
		// that order; for example 3 means stamina.
		ChickenStat stat = new[] { ChickenStat.HP, ChickenStat.strength, ChickenStat.stamina, ChickenStat.speed, ChickenStat.agility }[bonus - 1];
		int before = Current.m_stats[stat];
		Do("tap btn_comp_gain01", "wait 2");
		// The chosen bonus adds 10 when it is HP (bonus 1) and 3 for any other stat.
		Assert.Equal(before + (bonus == 1 ? 10 : 3), Current.m_stats[stat]);
		ToCoop();
		// `last_level` was 1 in the save, so 2 shows the level-up was both taken and saved.
		Assert.Equal(2, Current.m_stats[ChickenStat.last_level]);
		Assert.Equal(before + (bonus == 1 ? 10 : 3), Current.m_stats[stat]);
	}

	[Fact]
	public void Job14ResurrectionCosts200EggsAndNeedsThem()
	{
		// With 100 eggs, resurrection is refused and the death popup stays.
		ToCoop(Teen + " rip=\"1\"", 100);
		Do("tap btn_choice");
		Assert.Equal("PopupDeath", Top());
		Do("tap btn_ressucite");
		Assert.Equal("PopupDeath", Top());
		// With 201 eggs it goes through and 1 egg is left, so resurrection costs 200.
		ToCoop(Teen + " rip=\"1\"", 201);
		Do("tap btn_choice", "tap btn_ressucite", "tap btn_valid");
		ToCoop();
		// The reload shows the chicken out of its coma.
		Assert.False(Current.isComa());
		Assert.Equal(1, ChickenManager.GetHighMoney());
	}

	[Fact]
	public void Job15AbandonedChickenLeavesTheCoop()
	{
		ToCoop(Teen + " rip=\"1\"");
		Do("tap btn_choice", "tap btn_adieu", "tap btn_valid");
		Assert.Equal("MenuPoulailler", Top());
		ToCoop();
		Assert.True(ChickenManager.Instance.CanCreateChicken());
		Assert.DoesNotContain(ChickenManager.Instance.m_chickenList, c => c.m_name == "Rocky");
	}

	[Fact]
	public void Job16ReproductionLeavesAnEggForOneEgg()
	{
		// Five eggs, and four are left after the reload, so laying costs one egg.
		ToCoop(Teen + " rip=\"1\"", 5);
		Do("tap btn_choice", "tap btn_pondre", "tap btn_valid");
		// The confirmation shown after laying is the abandon one, and after it Rocky is gone from
		// the coop while the new egg takes its place.
		Assert.Contains("Abandon Rocky? It will leave your coop for good.", Texts());
		Do("tap btn_valid");
		ToCoop();
		Assert.Equal(4, ChickenManager.GetHighMoney());
		Assert.Equal(Category.EGG, Current.CATEGORY);
		// `IsACreationEgg` is false, which sets the laid egg apart from one made with the creation
		// button.
		Assert.False(Current.IsACreationEgg());
		Assert.DoesNotContain(ChickenManager.Instance.m_chickenList, c => c.m_name == "Rocky");
	}
}
