/*
 * Builds Chicken objects without any scene and checks a save round trip through XML, an XP
 * level-up followed by growth over time, equipping and unequipping a weapon, and an ability firing
 * in the first fight action. The constructor puts one sword and one helmet into the static
 * accessory catalogue, and Dispose clears both dictionaries, so each test starts from the same two
 * items.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using BulkyPix.CoreLib;
using UnityEngine;
using Xunit;

// The catalogue of ChickenAccessoryManager is static: these tests fill it and empty it again.
[Collection("ChickenCatalogue")]
public class ChickenTests : IDisposable
{
	const int SWORD = 101, HELMET = 201;

	public ChickenTests()
	{
		ChickenWeapon sword = new ChickenWeapon();
		// No stat bonuses; its hit of 7 is what the equip test reads back through actualWeapon.
		sword.Set(SWORD, "sword", (int)typeAccessory.WEAPON, 3, new Dictionary<ChickenStat, int>());
		sword.SetWeaponAttributes(7f, 1f, 1f, typeWeapon.SHARP);
		ChickenAccessoryManager.m_allWeapons[SWORD] = sword;
		ChickenAccessory helmet = new ChickenAccessory();
		// The helmet's only bonus is +4 stamina, so the round trip's stamina of 9 with bonuses
		// counted is the base value plus these 4.
		helmet.Set(HELMET, "helmet", (int)typeAccessory.HELMET, 1, new Dictionary<ChickenStat, int> { { ChickenStat.stamina, 4 } });
		ChickenAccessoryManager.m_allHelmets[HELMET] = helmet;
	}

	public void Dispose()
	{
		ChickenAccessoryManager.m_allWeapons.Clear();
		ChickenAccessoryManager.m_allHelmets.Clear();
	}

	static Chicken NewChicken(string a_name)
	{
		Chicken chicken = new Chicken(false);
		chicken.Default(a_name);
		return chicken;
	}

	[Fact]
	public void RosterSaveLoadsBackStatsWeaponsAndColours()
	{
		Chicken chicken = NewChicken("Rocky");
		chicken.m_stats[ChickenStat.id] = 42;
		chicken.AffectStat(ChickenStat.strength, 6);
		chicken.AddAccessoryToList(SWORD, false);
		chicken.AddAccessoryToList(HELMET, false);
		chicken.SkinColor = new Color(1f, 0.2f, 0.4f);
		chicken.m_typeComb = (int)typeComb.AFRO;
		chicken.m_Abilities.Add((int)Ability.REMPART, ChickenAbilityManager.LoadAbility((int)Ability.REMPART));

		ChickenManager manager = new ChickenManager();
		manager.m_chickenList.Add(chicken);
		// Chicken.EGG is added as a second entry, yet the save holds exactly one chicken node, so
		// that entry is not written.
		manager.m_chickenList.Add(Chicken.EGG);
		// getAllChickenXmlDatas is non-public, so reflection calls it to get the save string.
		string save = (string)typeof(ChickenManager).GetMethod("getAllChickenXmlDatas", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, null);

		// read back as ChickenManager.LoadLocalOrDistantSave does
		XmlNodeList nodes = MEData.LoadXML(save, false).GetElementsByTagName("chicken");
		Assert.Equal(1, nodes.Count);
		Chicken loaded = new Chicken(false);
		loaded.SetFromXmlNode(nodes[0]);

		Assert.Equal(42, loaded.ID);
		Assert.Equal("Rocky", loaded.m_name);
		// Strength 11 after adding 6 means Default gave 5.
		Assert.Equal(11, loaded.GetStat(ChickenStat.strength, false));
		Assert.Equal(9, loaded.GetStat(ChickenStat.stamina, true));
		Assert.Equal(new List<int> { SWORD }, loaded.m_weapons);
		Assert.Equal(HELMET, loaded.GetActualAccessory(typeAccessory.HELMET));
		Assert.Equal(chicken.SkinHex, loaded.SkinHex);
		// The SkinColor channels (1, 0.2, 0.4) times 255 give 255, 51 and 102, which are FF, 33
		// and 66 in hex.
		Assert.Equal("FF3366", loaded.SkinHex);
		Assert.Equal((int)typeComb.AFRO, loaded.m_typeComb);
		Assert.True(loaded.HasAbility((int)Ability.REMPART));
		Assert.Equal(chicken.m_dates[ChickenDates.creation_timestamp], loaded.m_dates[ChickenDates.creation_timestamp]);
	}

	[Fact]
	public void XpRaisesTheLevelAndTimeGrowsTheCategory()
	{
		Chicken chicken = NewChicken("Piou");
		// Twelve xp reaches level 2. CheckLvlUp(false) raises LEVEL and leaves the level-up
		// pending until ValidLvlUp.
		chicken.AffectStat(ChickenStat.xp, 12);
		chicken.CheckLvlUp(false);
		Assert.Equal(2, chicken.LEVEL);
		Assert.True(chicken.m_pendingLvlUp);
		chicken.ValidLvlUp();
		Assert.False(chicken.m_pendingLvlUp);

		// the egg hatches (PopupEclosionEgg), the young one's look is chosen, then it grows with time
		chicken.EvolveCategory(Category.EGG, true);
		chicken.EvolveCategory(Category.YOUNG);
		chicken.EvolveCategory(Category.YOUNG, true);
		chicken.AffectStat(ChickenStat.weight, Const.WEIGHT_CATEGORY_STEP);
		int hp = chicken.m_stats[ChickenStat.HP];
		// Backdating the last evolution by 2*24*3600 seconds, with one added weight step, lets
		// CheckLvlUp(true) grow the young chicken into TEEN and add boostEvolutionHP[TEEN] to HP.
		// The teen look isn't chosen yet, so HasAlreadyEvolved stays false.
		chicken.m_dates[ChickenDates.last_evolution_timestamp] = DateTime.UtcNow.ConvertToUnixTimestamp() - 2 * 24 * 3600;
		chicken.CheckLvlUp(true);
		Assert.Equal(Category.TEEN, chicken.CATEGORY);
		Assert.True(chicken.m_pendingEvolution);
		Assert.False(chicken.HasAlreadyEvolved(Category.TEEN));
		Assert.Equal(hp + Const.boostEvolutionHP[(int)Category.TEEN], chicken.m_stats[ChickenStat.HP]);
	}

	[Fact]
	public void WeaponIsEquippedDrawnInFightAndUnequipped()
	{
		Chicken chicken = NewChicken("Crow");
		chicken.AddAccessoryToList(SWORD, false);
		Assert.True(chicken.HasAccessory(SWORD));

		chicken.AddFightWeapon(SWORD);
		// AddFightWeapon followed by initFightWeaponUse makes the sword the drawn weapon.
		// DesequipWeapon(true) then returns true, and CheckWeaponEquipment gives -1.
		chicken.initFightWeaponUse();
		Assert.Equal(SWORD, ChickenAccessoryManager.CheckWeaponEquipment(chicken));
		Assert.True(chicken.HasEquippedWeapon());
		Assert.Equal(7f, chicken.actualWeapon.GetStat(AccessoryStat.hit));
		Assert.True(chicken.DesequipWeapon(true));
		Assert.Equal(-1, ChickenAccessoryManager.CheckWeaponEquipment(chicken));

		chicken.RemoveAccesoryFromList(SWORD, false);
		Assert.False(chicken.HasAccessory(SWORD));
	}

	[Fact]
	public void AbilityTriggersAtTheStartOfAFight()
	{
		Chicken chicken = NewChicken("Gallus");
		chicken.m_Abilities.Add((int)Ability.REMPART, ChickenAbilityManager.LoadAbility((int)Ability.REMPART));
		Chicken opponent = NewChicken("Billy");
		// Only the ability holder is prepared; the opponent's own first action, with no ability,
		// lists none.
		chicken.PrepareForBattle();

		ChickenAction action = new ChickenFight().FirstAction(chicken, opponent, 0);

		Assert.Contains(((int)Ability.REMPART).ToString(), action.m_abilities);
		// REMPART's effect: block with bonuses counted is 10 above the stored base stat.
		Assert.Equal(chicken.m_stats[ChickenStat.block] + 10, chicken.GetStat(ChickenStat.block, true));
		Assert.Empty(new ChickenFight().FirstAction(opponent, chicken, 1).m_abilities);
	}
}
