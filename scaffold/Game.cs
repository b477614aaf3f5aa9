using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
public class Chicken {
    public enum NewMenu { WEAPONS, ARMORS, HELMETS, SEEDS, PILLS }
    public Chicken(bool b) {}
    public static Chicken EGG { get; }
    public static string GetLevelTxt(Chicken c) { return null; }
    public int ID { get; }
    public int LEVEL { get; }
    public Category CATEGORY { get; set; }
    public int UserId { get; }
    public string UserName { get; }
    public bool IsBot { get; }
    public int m_user_id;
    public string m_name;
    public Utils.StringHolder m_nameHolder;
    public Color SkinColor { get; set; }
    public Color CombColor { get; set; }
    public Color BeakColor { get; set; }
    public Color EyesColor { get; set; }
    public Color PawsColor { get; set; }
    public string SkinHex { get; }
    public string EyesHex { get; }
    public Dictionary<ChickenStat, int> m_stats;
    public Dictionary<ChickenStat, int> m_buffs;
    public Dictionary<ChickenStat, int> m_previewBuffs;
    public Dictionary<ChickenStat, int> m_oldValueStats;
    public Dictionary<ChickenDates, double> m_dates;
    public DateTime startTime;
    public Dictionary<int, ChickenAbility> m_Abilities;
    public List<int> m_fightTriggeredAbilities;
    public List<int> m_fightingAbilities;
    public List<SpecialAttack> m_specialAttacks;
    public List<SpecialDefense> m_specialDefenses;
    public List<int> m_accessories;
    public List<int> m_weapons;
    public List<ChickenWeapon> m_unusedWeapons;
    public List<int> m_fightWeapons;
    public ChickenWeapon actualWeapon;
    public int m_previousWeapon;
    public int m_nbTurnEquipped;
    public int m_abilityUnlock;
    public int m_FirstBonus;
    public int m_SecondBonus;
    public bool m_LevelUpReady;
    public bool m_pendingEvolution;
    public bool m_pendingLvlUp;
    public int m_priceTrainIntelligence;
    public int m_priceTrainPhysics;
    public int m_typeBeak, m_typeComb, m_typePaws;
    public void SetFromXmlNode(XmlNode n) {}
    public void generateXML(XmlWriter w, int i) {}
    public void Default(string name) {}
    public int GetStat(ChickenStat s, bool withBuffs) { return 0; }
    public string GetStatValue(ChickenStat s, bool withBuffs) { return null; }
    public string GetStats(StatCategory c) { return null; }
    public void AffectStat(ChickenStat s, int v) {}
    public void AffectStat(ChickenStat s, int v, bool b) {}
    public void CheckLvlUp(bool b) {}
    public void ValidLvlUp() {}
    public void SetNotes() {}
    public float GetPercentToNextLevel() { return 0; }
    public float GetPercentToNextLevel(int lvl) { return 0; }
    public float EvolutionTime(bool b) { return 0; }
    public void EvolveCategory(Category c) {}
    public void EvolveCategory(Category c, bool b) {}
    public bool HasAlreadyEvolved(Category c) { return false; }
    public void ReinitXPFromCategory(Category c) {}
    public bool IsACreationEgg() { return false; }
    public bool isComa() { return false; }
    public void Kill() {}
    public void Resurrect() {}
    public Chicken Reproduce() { return null; }
    public void RestFromTime() {}
    public void CheckLastMatch(double ts) {}
    public void UpdateStatsOnServer(Chicken c) {}
    public void GenerateBot(Chicken c, string s) {}
    public void PrepareForBattle() {}
    public void EndBattle(Chicken opponent) {}
    public void initFightWeaponUse() {}
    public void ClearFightWeapons() {}
    public void AddFightWeapon(int id) {}
    public bool HasEquippedWeapon() { return false; }
    public void EquipCurrentWeapon() {}
    public bool DesequipWeapon() { return false; }
    public bool DesequipWeapon(bool b) { return false; }
    public int NextWeapon() { return 0; }
    public void ChoseWeapon(int id, bool b) {}
    public string GetWeaponName() { return null; }
    public void RemoveFromUnusedList(int id) {}
    public void EquipAccessories() {}
    public void DesequipAccessories(bool a, bool b) {}
    public void SetAccessories() {}
    public void SetAccessories(bool b) {}
    public int GetActualAccessory(typeAccessory t) { return 0; }
    public int GetActualAccessoryBoost(typeAccessory t, ChickenStat s) { return 0; }
    public string GetActualBonuses() { return null; }
    public bool HasAccessory(int id) { return false; }
    public int AddAccessoryToList(int id, bool b) { return 0; }
    public void RemoveAccesoryFromList(int id, bool b) {}
    public void processEquipmentFeedback() {}
    public void SetPreviewBuffs(int id, bool b) {}
    public bool HasAbility(int id) { return false; }
    public int ApplySpecialAttacks(int hit, Chicken opp, Defense d) { return 0; }
    public int ApplySpecialDefenses(int hit, Chicken opp, Defense d) { return 0; }
    public Rect OnGuiShowAvailableWeapons(Rect r) { return r; }
    public bool IsNewMenu(NewMenu m) { return false; }
    public bool SetNewMenu(NewMenu m, bool b) { return false; }
}
public class ChickenAbility {
    public int m_id;
    public string m_name;
}
public static class ChickenAbilityManager {
    public static Texture2D m_lock;
    public static void Start() {}
    public static ChickenAbility LoadAbility(int id) { return null; }
    public static string GetAbilityName(int id) { return null; }
    public static string GetAbilityDescription(int id) { return null; }
    public static Texture2D getImageById(int id) { return null; }
    public static int GetBonusAbilityToUnlock(Chicken c) { return 0; }
    public static List<string> CheckTriggerAbility(Chicken a, Chicken b, bool x = false, bool y = false, bool z = false) { return null; }
}
public static class Config {
    public static class InterfaceType { public const int CapacityPanel = 0, SocialPanel = 1, ChickenPopup = 2; }
}
