// Jobs 17-27 (care, equipment, training, potions, daily reward, capacities) run from the start: a save holding one
// chicken, the title, "no" to the account popup, the coop, then the hub's buttons.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("engine")]
public class CareJobsTests : IDisposable
{
	/// <summary>
	/// Captured when the test class is built, so a test that switches culture (the accessory test
	/// uses fr-FR) gets it put back in Dispose.
	/// </summary>
	readonly CultureInfo m_culture = CultureInfo.CurrentCulture;
	public void Dispose() { EngineLoop.Reset(); CultureInfo.CurrentCulture = m_culture; }

	// A save with one chicken of that growth stage whose look is chosen, then the start up to its hub.
	static Chicken Hub(int category = 2, int feathers = 2000, int eggs = 10, int firePotions = 0)
	{
		EngineLoop.Reset();
		// A new GUID-named folder on each call keeps every test's save apart from the others.
		PlayerPrefs.SaveFolder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "care-test-" + Guid.NewGuid());
		PlayerPrefs.SetString("PROFILE_REGISTERED", "OK");
		PlayerPrefs.SetString("PROFILE_ID", "-1");
		PlayerPrefs.SetString("PROFILE_MONEY", feathers.ToString());
		// Only FIRE gets the given count; HULK and RESURECT start at zero, and every potion starts
		// disarmed.
		foreach (string potion in new[] { "HULK", "FIRE", "RESURECT" })
		{
			PlayerPrefs.SetString("PROFILE_POTION_" + potion, potion == "FIRE" ? firePotions.ToString() : "0");
			PlayerPrefs.SetString("PROFILE_POTION_" + potion + "_ENABLE", "0");
		}
		PlayerPrefs.SetString("PROFILE_DAILY_RANK", "0");
		// The list names the two custom entries written next: the chicken XML and the egg count
		// kept under HighMoney.
		PlayerPrefs.SetString("PROFILE_CUSTOMDATALIST", "Chicken,HighMoney");
		PlayerPrefs.SetString("PROFILE_CUSTOM_HighMoney", eggs.ToString());
		// Category and evolved share the given value, so the look for that growth stage counts as
		// chosen; weight 100, moral 50 and stamina 6 are the starting values the tests compare
		// against.
		PlayerPrefs.SetString("PROFILE_CUSTOM_Chicken", "<root><chicken id=\"0\" category=\"" + category + "\" evolved=\"" + category
			+ "\" level=\"1\" last_level=\"1\" HP=\"25\" currentHP=\"25\" strength=\"6\" stamina=\"6\" weight=\"100\" moral=\"50\""
			+ " intelligence=\"6\" speed=\"6\" agility=\"6\" fatigue=\"5\" name=\"Cocotte\" rgbSkin=\"FFAA00\" rgbEyes=\"0000FF\"/></root>");
		return Start();
	}

	// The start, on the save folder as it is, up to the chicken's hub (run again: a restart).
	static Chicken Start()
	{
		Scene.Build();
		// The waits let frames run between taps. The assert after the loop fails setup at once if
		// any tap missed its screen.
		foreach (string command in new[] { "wait 1", "tap btn_start", "wait 2", "tap btn_retour", "wait 2", "tap btn_choice", "wait 1" })
			Program.Command(command);
		Assert.Equal("MenuEcranPerso", Top());
		return ChickenManager.Instance.CurrentChicken;
	}

	/// <summary>
	/// The type of the first entry from Program.Open, which these tests treat as the top screen.
	/// </summary>
	static string Top() { return Program.Open().First().GetType().Name; }

	static void Do(params string[] commands) { foreach (string command in commands) Program.Command(command); }

	[Fact]
	public void FeedingASeedPaysItsPriceAndRaisesItsStats()
	{
		Chicken chicken = Hub();
		Do("tap btn_nourrir", "tap btn_fleche_blue02", "tap btn_achat");
		Assert.Equal("MenuSeedsPills", Top());
		// Worked result: 2000 feathers minus the seed's 20, moral from 50 to 70 and weight from
		// 100 to 200.
		Assert.Equal(2000 - 20, ChickenManager.GetLowMoney());
		Assert.Equal(70, chicken.GetStat(ChickenStat.moral, false));
		Assert.Equal(200, chicken.GetStat(ChickenStat.weight, false));
	}

	[Fact]
	public void WithoutEnoughMoneyNothingIsBought()
	{
		// Five feathers can't cover the seed, so a generic popup appears and money and weight keep
		// their starting values.
		Chicken chicken = Hub(feathers: 5);
		Do("tap btn_nourrir", "tap btn_achat");
		Assert.Equal("PopupGeneric", Top());
		Assert.Equal(5, ChickenManager.GetLowMoney());
		Assert.Equal(100, chicken.GetStat(ChickenStat.weight, false));
	}

	[Fact]
	public void TheLaboratorySellsPillsForFeathersAndPotionsForEggs()
	{
		Chicken chicken = Hub();
		Do("tap btn_laboratoire", "tap btn_achat");
		// Stamina goes from 6 to 8 for 30 feathers.
		Assert.Equal(8, chicken.GetStat(ChickenStat.stamina, false));
		Assert.Equal(2000 - 30, ChickenManager.GetLowMoney());
		// Four arrow taps move to the fire potion, which is paid with 5 of the 10 eggs.
		Do("tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_fleche_blue02", "tap btn_achat");
		Assert.Equal(1, MEProfile.GetPotionTypeCount(typePotion.FIRE));
		Assert.Equal(10 - 5, ChickenManager.GetHighMoney());
	}

	[Fact]
	public void AnAccessoryIsBoughtWornTakenOffAndWornAgain()
	{
		// Under a language that writes a decimal comma the catalogue (weapons "1.0", then helmets) loads the same.
		CultureInfo.CurrentCulture = new CultureInfo("fr-FR");
		Chicken chicken = Hub();
		Do("tap btn_equipement", "tap btn_achat");
		Assert.Contains(1, chicken.m_weapons);
		Do("tap btn_casque", "tap btn_achat");
		Assert.Equal(5, chicken.GetActualAccessory(typeAccessory.HELMET));
		// The sword's 50 and the cap's 40 both come out of 2000.
		Assert.Equal(2000 - 50 - 40, ChickenManager.GetLowMoney());
		Do("tap btn_desequiper");
		Assert.Equal(-1, chicken.GetActualAccessory(typeAccessory.HELMET));
		Assert.Equal(1, ChickenManager.Instance.MyHelmets[5].m_nbFree);
		Do("tap btn_equiper");
		Assert.Equal(5, chicken.GetActualAccessory(typeAccessory.HELMET));
		Assert.Equal(0, ChickenManager.Instance.MyHelmets[5].m_nbFree);
		// A restart finds the worn cap and its counts (free, total), then the cap taken off.
		EngineLoop.Reset();
		Assert.Equal(5, Start().GetActualAccessory(typeAccessory.HELMET));
		Assert.Equal((0, 1), (ChickenManager.Instance.MyHelmets[5].m_nbFree, ChickenManager.Instance.MyHelmets[5].m_nbTotal));
		Do("tap btn_equipement", "tap btn_casque", "tap btn_desequiper");
		EngineLoop.Reset();
		Assert.Equal(-1, Start().GetActualAccessory(typeAccessory.HELMET));
		Assert.Equal((1, 1), (ChickenManager.Instance.MyHelmets[5].m_nbFree, ChickenManager.Instance.MyHelmets[5].m_nbTotal));
	}

	[Fact]
	public void PhysicalTrainingIsPaidAndOpensRunChickenRun()
	{
		Hub();
		Do("tap btn_entrainement");
		Assert.Equal("MenuTraining", Top());
		Do("tap btn_encart_training_physique");
		Assert.Equal(2000 - 50, ChickenManager.GetLowMoney());
		Assert.Equal("MenuMiniGame", Top());
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<RunChickenRun>());
	}

	[Fact]
	public void TrainingNeedsMoreFeathersThanItsPrice()
	{
		// With 50 feathers the cerebral training is refused with a popup and nothing is taken.
		Hub(feathers: 50);
		Do("tap btn_entrainement", "tap btn_encart_training_cerebral");
		Assert.Equal("PopupGeneric", Top());
		Assert.Equal(50, ChickenManager.GetLowMoney());
	}

	[Fact]
	public void TheHubsDebugKeyAOpensTheTrainingResultPopupOfTheChicken()
	{
		Hub();
		// The wait gives the popup time to open before the check.
		Do("key A", "wait 1");
		Assert.Equal("PopupTrainingResult", Top());
		Assert.Contains("mc_txt_level: Level 1", Program.Texts(Program.Open().First()));
	}

	[Fact]
	public void AnOwnedPotionIsArmedForTheNextFightWhenTheScreenCloses()
	{
		Hub(firePotions: 1);
		// The tap alone doesn't arm the potion. FIRE is enabled only once the hub is left, here
		// for the laboratory, and HULK stays off.
		Do("tap btn_potion01");
		Assert.False(MEProfile.IsPotionTypeEnable(typePotion.FIRE));
		Do("tap btn_laboratoire");
		Assert.True(MEProfile.IsPotionTypeEnable(typePotion.FIRE));
		Assert.False(MEProfile.IsPotionTypeEnable(typePotion.HULK));
	}

	[Fact]
	public void WithoutAPotionItsButtonOffersTheLaboratory()
	{
		Hub();
		// With no FIRE potion the popup's valid button leads to the laboratory screen, still
		// without arming anything.
		Do("tap btn_potion01");
		Assert.Equal("PopupGeneric", Top());
		Do("tap btn_valid");
		Assert.Equal("MenuSeedsPills", Top());
		Assert.False(MEProfile.IsPotionTypeEnable(typePotion.FIRE));
	}

	[Fact]
	public void TheCapacitiesScreenDescribesTheTappedAbility()
	{
		Hub();
		Do("tap btn_capacites", "tap btn_capacites3");
		Assert.Equal("MenuCapacity", Top());
		Assert.Contains("mc_txt_info_capacites: Without a weapon, hits harder.", Program.Texts(Program.Open().First()));
		// The third capacity button shows ability 17; both the info text and ChickenFight's
		// current capacity reflect it.
		Assert.Equal(17, ChickenFight.Instance.m_currentCapacity.m_id);
	}

}
