using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using BulkyPix.Unity;
using BulkyPix.CoreLib;

/// <summary>
/// A chicken: its stats by ChickenStat (m_stats) and the same stats with its helmet, armor and
/// abilities (m_buffs, lowered by the hits it takes in a fight), its dates as Unix time, its body
/// parts and colours, its equipment and abilities. It is saved, sent and received as one
/// &lt;chicken&gt; element (generateXML / SetFromXmlNode).
/// </summary>
public class Chicken
{
	public enum NewMenu { WEAPONS, ARMORS, HELMETS, SEEDS, PILLS }

	// Hours a category lasts before the chicken grows into the next one, and the weight it needs.
	static readonly int[] EVOLUTION_HOURS = new int[] { 0, 24, 48, 0 };

	// The placeholder of an empty slot of the coop, never saved.
	static readonly Chicken m_egg = new Chicken(false);
	public static Chicken EGG { get { return m_egg; } }

	// An empty preview (no chicken, e.g. a bracket slot not yet reached) shows no level.
	public static string GetLevelTxt(Chicken a_chicken)
	{
		return a_chicken == null ? string.Empty : UTextManager.GetText("txt__Stats_Level") + " " + a_chicken.LEVEL;
	}

	public Utils.StringHolder m_nameHolder = new Utils.StringHolder(string.Empty);
	public string m_name { get { return m_nameHolder.str; } set { m_nameHolder.str = value; } }
	public int m_user_id = -1;
	string m_userName = string.Empty;

	public Dictionary<ChickenStat, int> m_stats = new Dictionary<ChickenStat, int>();
	public Dictionary<ChickenStat, int> m_buffs = new Dictionary<ChickenStat, int>();
	public Dictionary<ChickenStat, int> m_previewBuffs = new Dictionary<ChickenStat, int>();
	public Dictionary<ChickenStat, int> m_oldValueStats = new Dictionary<ChickenStat, int>();
	public Dictionary<ChickenDates, double> m_dates = new Dictionary<ChickenDates, double>();
	public DateTime startTime = DateTime.UtcNow;	// last time the chicken got its energy back

	public Dictionary<int, ChickenAbility> m_Abilities = new Dictionary<int, ChickenAbility>();
	public List<int> m_fightTriggeredAbilities = new List<int>();
	public List<int> m_fightingAbilities = new List<int>();
	public List<SpecialAttack> m_specialAttacks = new List<SpecialAttack>();
	public List<SpecialDefense> m_specialDefenses = new List<SpecialDefense>();
	List<int> m_onceAbilities = new List<int>();

	public List<int> m_accessories = new List<int>();		// helmet and armor worn
	public List<int> m_weapons = new List<int>();			// weapons carried
	public List<ChickenWeapon> m_unusedWeapons = new List<ChickenWeapon>();	// fight weapons not drawn yet
	public List<int> m_fightWeapons = new List<int>();		// weapons chosen for the fight
	public ChickenWeapon actualWeapon = ChickenWeapon.NoWeapon();	// weapon in hand
	ChickenWeapon m_nextWeapon = null;
	public int m_previousWeapon = -1;
	public int m_nbTurnEquipped;

	public int m_abilityUnlock = -1;
	public int m_FirstBonus = -1;
	public int m_SecondBonus = -1;
	public bool m_LevelUpReady;
	public bool m_pendingEvolution;
	public bool m_pendingLvlUp;
	public int m_priceTrainIntelligence;
	public int m_priceTrainPhysics;

	public int m_typeBeak, m_typeComb, m_typePaws;
	string m_skin = "-1", m_eyes = "-1", m_beak = "-1", m_comb = "-1", m_paws = "-1";
	int m_evolved = -1;	// last category whose evolution (parts and colours) was validated
	int m_maxHP;		// HP with buffs, kept while the hits lower m_buffs[HP]

	// a_preview (leaderboards) changes nothing: every chicken starts empty until Default or SetFromXmlNode
	public Chicken(bool a_preview)
	{
		foreach(ChickenStat stat in Enum.GetValues(typeof(ChickenStat)))
			m_stats[stat] = 0;
		foreach(ChickenDates date in Enum.GetValues(typeof(ChickenDates)))
			m_dates[date] = 0;
		SetAccessories();
	}

	//********************[ IDENTITY ]******************
	public int ID { get { return m_stats[ChickenStat.id]; } }
	public int LEVEL { get { return m_stats[ChickenStat.level]; } }
	public Category CATEGORY { get { return (Category)m_stats[ChickenStat.category]; } set { m_stats[ChickenStat.category] = (int)value; } }
	public int UserId { get { return m_user_id; } }
	public string UserName { get { return m_userName; } }
	public bool IsBot { get { return m_user_id < 0; } }

	public bool IsACreationEgg() { return this == m_egg; }
	public bool isComa() { return m_stats[ChickenStat.rip] == 1; }
	// an abandoned chicken; it leaves the roster, so the server is told here
	public void Kill()
	{
		m_stats[ChickenStat.rip] = 2;
		Dictionary<ChickenStat, int> rip = new Dictionary<ChickenStat, int>();
		rip.Add(ChickenStat.rip, 2);
		HttpRequests.setCaracteristics(ID, rip, Ignore, Ignore);
	}
	public void Resurrect() { m_stats[ChickenStat.rip] = 0; }

	//********************[ COLOURS ]******************
	public Color SkinColor { get { return ToColor(m_skin); } set { m_skin = ToHex(value); } }
	public Color CombColor { get { return ToColor(m_comb); } set { m_comb = ToHex(value); } }
	public Color BeakColor { get { return ToColor(m_beak); } set { m_beak = ToHex(value); } }
	public Color EyesColor { get { return ToColor(m_eyes); } set { m_eyes = ToHex(value); } }
	public Color PawsColor { get { return ToColor(m_paws); } set { m_paws = ToHex(value); } }
	// "-1" until the colour is chosen
	public string SkinHex { get { return m_skin; } }
	public string EyesHex { get { return m_eyes; } }

	static string ToHex(Color c)
	{
		return ((int)Mathf.Round(c.r * 255)).ToString("X2") + ((int)Mathf.Round(c.g * 255)).ToString("X2") + ((int)Mathf.Round(c.b * 255)).ToString("X2");
	}

	static Color ToColor(string a_hex)
	{
		if(a_hex.Length != 6)
			return Color.white;
		int rgb = int.Parse(a_hex, NumberStyles.HexNumber);
		return new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
	}

	//********************[ CREATION ]******************
	// a new egg of the player
	public void Default(string a_name)
	{
		m_name = a_name;
		m_stats[ChickenStat.level] = m_stats[ChickenStat.last_level] = 1;
		m_stats[ChickenStat.category] = (int)Category.EGG;
		m_stats[ChickenStat.HP] = 20;
		m_stats[ChickenStat.strength] = m_stats[ChickenStat.stamina] = m_stats[ChickenStat.speed] = m_stats[ChickenStat.agility] = m_stats[ChickenStat.intelligence] = 5;
		m_stats[ChickenStat.weight] = 100;
		m_stats[ChickenStat.moral] = Const.FOOD_MAX / 2;
		m_stats[ChickenStat.fatigue] = Const.ENERGY_MAX;
		m_stats[ChickenStat.currentHP] = m_stats[ChickenStat.HP];
		m_dates[ChickenDates.creation_timestamp] = m_dates[ChickenDates.last_evolution_timestamp] = DateTime.UtcNow.ConvertToUnixTimestamp();
		startTime = DateTime.UtcNow;
		m_evolved = -1;
		// a new egg still has its look to choose: the next CheckLvlUp runs its evolution
		m_pendingEvolution = true;
		SetAccessories();
	}

	// a computer opponent close to a_chicken
	public void GenerateBot(Chicken a_chicken, string a_name)
	{
		Default(a_name);
		m_stats[ChickenStat.id] = -1;
		m_user_id = -1;
		m_stats[ChickenStat.level] = m_stats[ChickenStat.last_level] = Mathf.Max(1, a_chicken.LEVEL + UnityEngine.Random.Range(-1, 2));
		float reduction = LEVEL <= Const.BOT_SKILL_REDUCTION_LEVEL_MAX ? Const.BOT_SKILL_REDUCTION_PERCENT : 1f;
		foreach(ChickenStat stat in new ChickenStat[] { ChickenStat.HP, ChickenStat.strength, ChickenStat.stamina, ChickenStat.speed, ChickenStat.agility })
			m_stats[stat] = Mathf.Max(1, (int)(a_chicken.m_stats[stat] * reduction) + UnityEngine.Random.Range(-1, 2));
		m_stats[ChickenStat.category] = Mathf.Max(1, a_chicken.m_stats[ChickenStat.category]);
		m_evolved = m_stats[ChickenStat.category];
		if(ColorCodes.m_colors.Count > 0)
		{
			SkinColor = ColorCodes.m_colors[UnityEngine.Random.Range(0, ColorCodes.m_colors.Count)];
			EyesColor = ColorCodes.m_colors[UnityEngine.Random.Range(0, ColorCodes.m_colors.Count)];
		}
		SetAccessories();
	}

	// the egg a dead chicken leaves
	public Chicken Reproduce()
	{
		Chicken egg = new Chicken(false);
		egg.Default(string.Empty);
		egg.m_user_id = m_user_id;
		egg.m_skin = m_skin;
		return egg;
	}

	//********************[ STATS ]******************
	public int GetStat(ChickenStat a_stat, bool a_withBuffs)
	{
		if(!a_withBuffs)
			return m_stats[a_stat];
		if(a_stat == ChickenStat.HP)
			return m_maxHP;
		if(a_stat == ChickenStat.currentHP)
			return m_buffs[ChickenStat.HP] + m_buffs[ChickenStat.currentHP];
		return m_buffs[a_stat];
	}

	public string GetStatValue(ChickenStat a_stat, bool a_withBuffs)
	{
		return GetStat(a_stat, a_withBuffs).ToString();
	}

	public string GetStats(StatCategory a_category)
	{
		ChickenStat[] stats;
		switch(a_category)
		{
		case StatCategory.MORPHOLOGY:
			stats = new ChickenStat[] { ChickenStat.weight, ChickenStat.plumage };
			break;
		case StatCategory.TRAINING:
			stats = new ChickenStat[] { ChickenStat.intelligence, ChickenStat.moral, ChickenStat.fatigue };
			break;
		default:
			stats = new ChickenStat[] { ChickenStat.HP, ChickenStat.strength, ChickenStat.stamina, ChickenStat.speed, ChickenStat.agility };
			break;
		}
		string ret = string.Empty;
		foreach(ChickenStat stat in stats)
			ret += UTextManager.GetText("txt__" + stat) + ": " + GetStat(stat, true) + "\n";
		return ret;
	}

	public void AffectStat(ChickenStat a_stat, int a_value)
	{
		AffectStat(a_stat, a_value, false);
	}

	// adds a_value within the stat's bounds; a_feedback flashes the stat's bar
	public void AffectStat(ChickenStat a_stat, int a_value, bool a_feedback)
	{
		int value = m_stats[a_stat] + a_value;
		switch(a_stat)
		{
		case ChickenStat.fatigue: value = Mathf.Clamp(value, 0, Const.ENERGY_MAX); break;
		case ChickenStat.moral: value = Mathf.Clamp(value, 0, Const.FOOD_MAX); break;
		case ChickenStat.weight: value = Mathf.Clamp(value, Const.WEIGHT_MIN, Const.WEIGHT_MAX); break;
		case ChickenStat.plumage: value = Mathf.Clamp(value, Const.PLUMAGE_MIN, Const.PLUMAGE_MAX); break;
		case ChickenStat.HP: value = Mathf.Max(value, Const.HP_MIN); break;
		case ChickenStat.xp: value = Mathf.Max(value, 0); break;
		case ChickenStat.strength: case ChickenStat.stamina: case ChickenStat.speed: case ChickenStat.agility: case ChickenStat.intelligence:
			value = Mathf.Clamp(value, 0, Const.STAT_MAX); break;
		}
		m_stats[a_stat] = value;
		if(a_stat == ChickenStat.xp)
			CheckLvlUp(false);	// the xp won turns into levels, whose bonus is then pending
		SetAccessories(a_feedback);
	}

	// training prices grow with the level
	public void SetNotes()
	{
		m_priceTrainPhysics = Const.PRICE_TRAIN_PHYSICS * LEVEL;
		m_priceTrainIntelligence = Const.PRICE_TRAIN_INTELLIGENCE * LEVEL;
	}

	// one energy point back per hour since the last rest
	public void RestFromTime()
	{
		int hours = (int)(DateTime.UtcNow - startTime).TotalHours;
		if(hours > 0)
		{
			AffectStat(ChickenStat.fatigue, hours);
			startTime = startTime.AddHours(hours);
		}
	}

	public bool IsNewMenu(NewMenu a_menu)
	{
		return (m_stats[ChickenStat.new_menu] & (1 << (int)a_menu)) != 0;
	}

	// returns whether the flag changed
	public bool SetNewMenu(NewMenu a_menu, bool a_new)
	{
		bool changed = IsNewMenu(a_menu) != a_new;
		m_stats[ChickenStat.new_menu] = a_new ? m_stats[ChickenStat.new_menu] | (1 << (int)a_menu) : m_stats[ChickenStat.new_menu] & ~(1 << (int)a_menu);
		return changed;
	}

	//********************[ LEVEL ]******************
	// total xp needed to reach a_level: 10 for level 2, 30 for 3, 60 for 4...
	static int XpForLevel(int a_level)
	{
		return 5 * a_level * (a_level - 1);
	}

	public float GetPercentToNextLevel()
	{
		return GetPercentToNextLevel(m_stats[ChickenStat.xp]);
	}

	public float GetPercentToNextLevel(int a_xp)
	{
		return Mathf.Clamp01((float)(a_xp - XpForLevel(LEVEL)) / (XpForLevel(LEVEL + 1) - XpForLevel(LEVEL)));
	}

	// raises the level from the xp; a level not yet rewarded (above last_level) is pending.
	// a_evolution also checks the growth.
	public void CheckLvlUp(bool a_evolution)
	{
		while(m_stats[ChickenStat.xp] >= XpForLevel(LEVEL + 1))
			m_stats[ChickenStat.level]++;
		m_pendingLvlUp = LEVEL > m_stats[ChickenStat.last_level];
		if(a_evolution)
			EvolutionTime(true);
	}

	// the bonus of one level was taken
	public void ValidLvlUp()
	{
		m_stats[ChickenStat.last_level] = Mathf.Min(m_stats[ChickenStat.last_level] + 1, LEVEL);
		m_pendingLvlUp = LEVEL > m_stats[ChickenStat.last_level];
		m_LevelUpReady = false;
	}

	public void ReinitXPFromCategory(Category a_category)
	{
		m_stats[ChickenStat.xp] = XpForLevel(LEVEL);
	}

	//********************[ GROWTH ]******************
	/// <summary>
	/// Share of the time the current category lasts that has passed since the last evolution, sped
	/// up by plumage, food and weight. A young or teen chicken that is heavy enough
	/// (WEIGHT_CATEGORY_STEP per category) grows once it reaches 1; a_evolve then makes it grow and
	/// leaves the evolution pending.
	/// </summary>
	public float EvolutionTime(bool a_evolve)
	{
		int category = m_stats[ChickenStat.category];
		if(EVOLUTION_HOURS[category] == 0)
			return 1f;
		double hours = (DateTime.UtcNow.ConvertToUnixTimestamp() - m_dates[ChickenDates.last_evolution_timestamp]) / 3600.0;
		float speed = 1 + Const.PLUMAGE_INFLUENCE * m_stats[ChickenStat.plumage] / Const.PLUMAGE_MAX
			+ Const.FOOD_INFLUANCE * m_stats[ChickenStat.moral] / Const.FOOD_MAX + Const.WEIGHT_INFLUANCE * m_stats[ChickenStat.weight] / Const.WEIGHT_MAX;
		float time = Mathf.Clamp01((float)(hours * speed / EVOLUTION_HOURS[category]));
		if(a_evolve && time >= 1f && m_stats[ChickenStat.weight] >= Const.WEIGHT_CATEGORY_STEP * category && HasAlreadyEvolved(CATEGORY))
		{
			EvolveCategory(CATEGORY + 1);
			m_pendingEvolution = true;
		}
		return time;
	}

	public void EvolveCategory(Category a_category)
	{
		EvolveCategory(a_category, false);
	}

	// grows into a_category (with its stat boosts); a_validated: its parts and colours are chosen
	public void EvolveCategory(Category a_category, bool a_validated)
	{
		if((int)a_category > m_stats[ChickenStat.category])
		{
			int c = (int)a_category;
			m_stats[ChickenStat.category] = c;
			m_stats[ChickenStat.HP] += Const.boostEvolutionHP[c];
			m_stats[ChickenStat.strength] += Const.boostEvolutionStrength[c];
			m_stats[ChickenStat.speed] += Const.boostEvolutionSpeed[c];
			m_stats[ChickenStat.stamina] += Const.boostEvolutionStamina[c];
			m_stats[ChickenStat.intelligence] += Const.boostEvolutionIntelligence[c];
			m_stats[ChickenStat.agility] += Const.boostEvolutionAgility[c];
			m_dates[ChickenDates.last_evolution_timestamp] = DateTime.UtcNow.ConvertToUnixTimestamp();
			// the new category brings new accessories and doping
			m_stats[ChickenStat.new_menu] = (1 << 5) - 1;
			SetAccessories();
		}
		if(a_validated)
			m_evolved = Mathf.Max(m_evolved, (int)a_category);
	}

	public bool HasAlreadyEvolved(Category a_category)
	{
		return m_evolved >= (int)a_category;
	}

	// a tournament round begun at a_timeStamp counts as the last match
	public void CheckLastMatch(double a_timeStamp)
	{
		if(m_dates[ChickenDates.last_match] < a_timeStamp)
			m_dates[ChickenDates.last_match] = a_timeStamp;
	}

	//********************[ ABILITIES ]******************
	public bool HasAbility(int a_id)
	{
		return m_Abilities.ContainsKey(a_id);
	}

	// a fight ability that fires once per fight: false when it already has
	public bool TriggerOnce(int a_id)
	{
		if(m_onceAbilities.Contains(a_id))
			return false;
		m_onceAbilities.Add(a_id);
		return true;
	}

	public void AddFightBuff(ChickenStat a_stat, int a_value)
	{
		m_buffs[a_stat] += a_value;
		if(a_stat == ChickenStat.HP)
			m_maxHP += a_value;
	}

	// a blade rain strikes with every weapon not drawn yet, the soap makes the opponent drop his
	public int ApplySpecialAttacks(int a_hit, Chicken a_opponent, Defense a_defense)
	{
		if(m_specialAttacks.Contains(SpecialAttack.PluieDeLames))
			a_hit *= Mathf.Max(1, m_unusedWeapons.Count);
		if(m_specialAttacks.Contains(SpecialAttack.Savonette) && a_defense != Defense.Dodge)
			a_opponent.DesequipWeapon();
		return a_hit;
	}

	// a stone skin takes a third of the hit off, a steel skin half of it and disarms the attacker
	public int ApplySpecialDefenses(int a_hit, Chicken a_opponent, Defense a_defense)
	{
		if(m_specialDefenses.Contains(SpecialDefense.PeauDePierre))
			a_hit -= a_hit / 3;
		if(m_specialDefenses.Contains(SpecialDefense.PeauDAcier))
		{
			a_hit /= 2;
			a_opponent.DesequipWeapon();
		}
		return a_hit;
	}

	//********************[ ACCESSORIES ]******************
	public bool HasAccessory(int a_id)
	{
		return m_accessories.Contains(a_id) || m_weapons.Contains(a_id);
	}

	// the worn helmet or armor, or the first weapon; -1 for none
	public int GetActualAccessory(typeAccessory a_type)
	{
		if(a_type == typeAccessory.WEAPON)
			return m_weapons.Count > 0 ? m_weapons[0] : -1;
		foreach(int id in m_accessories)
			if(ChickenAccessoryManager.FindBackTypeAccessory(id) == a_type)
				return id;
		return -1;
	}

	public int GetActualAccessoryBoost(typeAccessory a_type, ChickenStat a_stat)
	{
		ChickenAccessory accessory = ChickenAccessoryManager.GetAccessory(GetActualAccessory(a_type), false);
		if(accessory == null)
			return 0;
		Dictionary<ChickenStat, int> boosts = a_type == typeAccessory.WEAPON ? ((ChickenWeapon)accessory).GetTranslatedBoosts() : accessory.m_boosts;
		return boosts.ContainsKey(a_stat) ? boosts[a_stat] : 0;
	}

	public string GetActualBonuses()
	{
		string ret = string.Empty;
		foreach(int id in m_accessories)
			if(ChickenAccessoryManager.GetAccessory(id, false) != null)
				ret += ChickenAccessoryManager.GetAccessory(id, false).getBonusesString() + "\n";
		return ret + (HasEquippedWeapon() ? actualWeapon.getBonusesString() : string.Empty);
	}

	// wears a_id; a helmet or armor takes the place of the one of its type, whose id is returned (-1 for none)
	public int AddAccessoryToList(int a_id, bool a_save)
	{
		int replaced = -1;
		typeAccessory type = ChickenAccessoryManager.FindBackTypeAccessory(a_id);
		if(type == typeAccessory.WEAPON)
			m_weapons.Add(a_id);
		else
		{
			replaced = GetActualAccessory(type);
			m_accessories.Remove(replaced);
			m_accessories.Add(a_id);
		}
		SetAccessories(true);
		if(a_save)
			ChickenManager.Instance.UpdateChickenProfile(false, false);
		return replaced;
	}

	public void RemoveAccesoryFromList(int a_id, bool a_save)
	{
		if(!m_weapons.Remove(a_id))
			m_accessories.Remove(a_id);
		SetAccessories(true);
		if(a_save)
			ChickenManager.Instance.UpdateChickenProfile(false, false);
	}

	// flashes the bars of the stats the previewed accessory changes
	public void processEquipmentFeedback()
	{
		Flash(m_buffs, m_previewBuffs);
	}

	static void Flash(Dictionary<ChickenStat, int> a_from, Dictionary<ChickenStat, int> a_to)
	{
		foreach(KeyValuePair<ChickenStat, int> pair in a_to)
			if(a_from.ContainsKey(pair.Key) && a_from[pair.Key] != pair.Value && ChickenManager.Instance != null)
				ChickenManager.Instance.m_lightingBars[pair.Key] = new LightningBar(pair.Value > a_from[pair.Key] ? Color.green : Color.red, 1f);
	}

	public void SetAccessories()
	{
		SetAccessories(false);
	}

	// m_buffs: the stats with the helmet, armor and permanent abilities; a_feedback flashes what changed
	public void SetAccessories(bool a_feedback)
	{
		Dictionary<ChickenStat, int> buffs = ComputeBuffs(-1);
		if(a_feedback)
			Flash(m_buffs, buffs);
		m_buffs = buffs;
		m_previewBuffs = new Dictionary<ChickenStat, int>(buffs);
		m_maxHP = m_buffs[ChickenStat.HP];
	}

	// m_previewBuffs: the stats if a_id were worn (a_worn: it is already)
	public void SetPreviewBuffs(int a_id, bool a_worn)
	{
		m_previewBuffs = ComputeBuffs(a_worn ? -1 : a_id);
	}

	Dictionary<ChickenStat, int> ComputeBuffs(int a_tryId)
	{
		Dictionary<ChickenStat, int> buffs = new Dictionary<ChickenStat, int>(m_stats);
		buffs[ChickenStat.currentHP] = 0;
		List<int> worn = new List<int>(m_accessories);
		typeAccessory tryType = ChickenAccessoryManager.FindBackTypeAccessory(a_tryId);
		if(tryType == typeAccessory.HELMET || tryType == typeAccessory.ARMOR)
		{
			worn.Remove(GetActualAccessory(tryType));
			worn.Add(a_tryId);
		}
		foreach(int id in worn)
		{
			ChickenAccessory accessory = ChickenAccessoryManager.GetAccessory(id, false);
			if(accessory != null)
				foreach(KeyValuePair<ChickenStat, int> boost in accessory.m_boosts)
					buffs[boost.Key] += boost.Value;
		}
		foreach(ChickenAbility ability in m_Abilities.Values)
			if(ability != null && ability.m_type == AbilityType.STATS && ability.m_life == AbilityLife.PERMANENT)
				buffs[ability.m_stat] += ability.m_value;
		return buffs;
	}

	public void EquipAccessories()
	{
		SetAccessories();
		if(!HasEquippedWeapon() && m_weapons.Count > 0)
			ChoseWeapon(m_weapons[0], false);
	}

	// a_weapon: the weapon leaves the hand; a_buffs: the buffs of the fight are lost
	public void DesequipAccessories(bool a_weapon, bool a_buffs)
	{
		if(a_weapon)
			actualWeapon = ChickenWeapon.NoWeapon();
		if(a_buffs)
			SetAccessories();
	}

	// takes the weapon a_id in hand (-1 for bare hands); a_save saves the chicken
	public void ChoseWeapon(int a_id, bool a_save)
	{
		actualWeapon = ChickenAccessoryManager.m_allWeapons.ContainsKey(a_id) ? ChickenAccessoryManager.m_allWeapons[a_id].Copy() : ChickenWeapon.NoWeapon();
		if(a_save)
			ChickenManager.Instance.UpdateChickenProfile(true, false);
	}

	public string GetWeaponName()
	{
		return actualWeapon.m_name;
	}

	public Rect OnGuiShowAvailableWeapons(Rect a_rect)
	{
		return a_rect;
	}

	//********************[ FIGHT WEAPONS ]******************
	public void ClearFightWeapons()
	{
		m_fightWeapons.Clear();
	}

	public void AddFightWeapon(int a_id)
	{
		m_fightWeapons.Add(a_id);
	}

	// the fight starts bare-handed, every fight weapon still to draw
	public void initFightWeaponUse()
	{
		actualWeapon = ChickenWeapon.NoWeapon();
		m_nextWeapon = null;
		m_previousWeapon = -1;
		m_nbTurnEquipped = 0;
		m_unusedWeapons.Clear();
		foreach(int id in m_fightWeapons)
			if(ChickenAccessoryManager.m_allWeapons.ContainsKey(id))
				m_unusedWeapons.Add(ChickenAccessoryManager.m_allWeapons[id].Copy());
	}

	public bool HasEquippedWeapon()
	{
		return actualWeapon != null && actualWeapon.m_id != -1;
	}

	// draws the next unused weapon (taken in hand by EquipCurrentWeapon); -1 when none is left
	public int NextWeapon()
	{
		m_nextWeapon = m_unusedWeapons.Count > 0 ? m_unusedWeapons[0] : null;
		if(m_nextWeapon == null)
			return -1;
		m_unusedWeapons.RemoveAt(0);
		return m_nextWeapon.m_id;
	}

	public void EquipCurrentWeapon()
	{
		if(m_nextWeapon != null)
			actualWeapon = m_nextWeapon;
		m_nextWeapon = null;
	}

	public bool DesequipWeapon()
	{
		return DesequipWeapon(false);
	}

	// the weapon in hand is dropped for the rest of the fight; a_resetTurns restarts the turn count
	public bool DesequipWeapon(bool a_resetTurns)
	{
		if(a_resetTurns)
			m_nbTurnEquipped = 0;
		if(!HasEquippedWeapon())
			return false;
		actualWeapon = ChickenWeapon.NoWeapon();
		return true;
	}

	// a weapon thrown by the blade rain
	public void RemoveFromUnusedList(int a_id)
	{
		m_unusedWeapons.RemoveAll(w => w.m_id == a_id);
	}

	//********************[ FIGHT ]******************
	// full HP, no fight buff, abilities ready
	public void PrepareForBattle()
	{
		SetAccessories();
		m_specialAttacks.Clear();
		m_specialDefenses.Clear();
		m_fightTriggeredAbilities.Clear();
		m_fightingAbilities.Clear();
		m_onceAbilities.Clear();
	}

	public void EndBattle(Chicken a_opponent)
	{
		PrepareForBattle();
		actualWeapon = ChickenWeapon.NoWeapon();
		m_unusedWeapons.Clear();
	}

	//********************[ SERVER ]******************
	static void Ignore(string a_result) {}

	/// <summary>
	/// Sends the server what differs between this chicken and a_server, the server's copy: name,
	/// parts, colours and validated category, stats, abilities, last evolution date and worn equipment.
	/// </summary>
	public void UpdateStatsOnServer(Chicken a_server)
	{
		if(a_server.m_name != m_name)
			HttpRequests.setChickenName(ID, m_name, Ignore, Ignore);
		if(a_server.m_skin != m_skin || a_server.m_eyes != m_eyes || a_server.m_beak != m_beak || a_server.m_comb != m_comb || a_server.m_paws != m_paws
		   || a_server.m_typeBeak != m_typeBeak || a_server.m_typePaws != m_typePaws || a_server.m_typeComb != m_typeComb || a_server.m_evolved != m_evolved)
			HttpRequests.setGraphicsCaract(ID, Set(m_skin), Set(m_eyes), Set(m_beak), Set(m_comb), Set(m_paws), m_typeBeak, m_typePaws, m_typeComb, m_evolved, Ignore, Ignore);

		Dictionary<ChickenStat, int> changed = new Dictionary<ChickenStat, int>();
		foreach(KeyValuePair<ChickenStat, int> pair in m_stats)
			if(pair.Key != ChickenStat.id && pair.Key != ChickenStat.user_id && a_server.m_stats[pair.Key] != pair.Value)
				changed.Add(pair.Key, pair.Value);
		if(changed.Count > 0)
			HttpRequests.setCaracteristics(ID, changed, Ignore, Ignore);

		foreach(int ability in m_Abilities.Keys)
			if(!a_server.HasAbility(ability))
				HttpRequests.unlockAbility(ID, ability, Ignore, Ignore);
		if(m_dates[ChickenDates.last_evolution_timestamp] > a_server.m_dates[ChickenDates.last_evolution_timestamp])
			HttpRequests.UpdateLastEvolutionTimeStamp(ID, Ignore, Ignore);

		List<int> worn = new List<int>(m_accessories);
		worn.AddRange(m_weapons);
		foreach(int id in worn)
			if(!a_server.HasAccessory(id))
				HttpRequests.equipItem(ID, id, Ignore, Ignore);
		worn = new List<int>(a_server.m_accessories);
		worn.AddRange(a_server.m_weapons);
		foreach(int id in worn)
			if(!HasAccessory(id))
				HttpRequests.unEquipItem(ID, id, Ignore, Ignore);
	}

	static string Set(string a_hex)
	{
		return a_hex == "-1" ? string.Empty : a_hex;
	}

	//********************[ XML ]******************
	/// <summary>
	/// Writes the &lt;chicken&gt; element: one attribute per stat and per date, fight_id when a_fightId
	/// is not -1 (a save), the owner, name, validated category, parts and colours, then the weapons,
	/// worn accessories, abilities and, in a fight, the fight weapons. An empty slot writes nothing.
	/// </summary>
	public void generateXML(XmlWriter a_writer, int a_fightId)
	{
		if(IsACreationEgg())
			return;
		a_writer.WriteStartElement("chicken");
		foreach(KeyValuePair<ChickenStat, int> pair in m_stats)
			a_writer.WriteAttributeString(pair.Key.ToString(), pair.Key == ChickenStat.user_id ? m_user_id.ToString() : pair.Value.ToString());
		if(a_fightId != -1)
			a_writer.WriteAttributeString("fight_id", a_fightId.ToString());
		foreach(KeyValuePair<ChickenDates, double> pair in m_dates)
			a_writer.WriteAttributeString(pair.Key.ToString(), pair.Value.ToString("R", CultureInfo.InvariantCulture));
		a_writer.WriteAttributeString("rest_timestamp", startTime.ConvertToUnixTimestamp().ToString("R", CultureInfo.InvariantCulture));
		a_writer.WriteAttributeString("user_name", m_userName);
		a_writer.WriteAttributeString("name", m_name);
		a_writer.WriteAttributeString("evolved", m_evolved.ToString());
		a_writer.WriteAttributeString("beak", m_typeBeak.ToString());
		a_writer.WriteAttributeString("comb", m_typeComb.ToString());
		a_writer.WriteAttributeString("paws", m_typePaws.ToString());
		a_writer.WriteAttributeString("rgbSkin", m_skin);
		a_writer.WriteAttributeString("rgbEyes", m_eyes);
		a_writer.WriteAttributeString("rgbBeak", m_beak);
		a_writer.WriteAttributeString("rgbComb", m_comb);
		a_writer.WriteAttributeString("rgbPaws", m_paws);
		WriteIds(a_writer, "weapon", m_weapons);
		WriteIds(a_writer, "accessory", m_accessories);
		WriteIds(a_writer, "ability", new List<int>(m_Abilities.Keys));
		if(a_fightId != -1)
			WriteIds(a_writer, "fight_weapon", m_fightWeapons);
		a_writer.WriteEndElement();
	}

	static void WriteIds(XmlWriter a_writer, string a_name, List<int> a_ids)
	{
		foreach(int id in a_ids)
		{
			a_writer.WriteStartElement(a_name);
			a_writer.WriteAttributeString("id", id.ToString());
			a_writer.WriteEndElement();
		}
	}

	// reads what generateXML writes; a missing attribute keeps its value
	public void SetFromXmlNode(XmlNode a_node)
	{
		foreach(ChickenStat stat in Enum.GetValues(typeof(ChickenStat)))
			if(a_node.Attributes[stat.ToString()] != null)
				m_stats[stat] = int.Parse(a_node.Attributes[stat.ToString()].Value);
		m_user_id = m_stats[ChickenStat.user_id];
		foreach(ChickenDates date in Enum.GetValues(typeof(ChickenDates)))
			if(a_node.Attributes[date.ToString()] != null)
				m_dates[date] = double.Parse(a_node.Attributes[date.ToString()].Value, CultureInfo.InvariantCulture);
		if(a_node.Attributes["rest_timestamp"] != null)
			startTime = double.Parse(a_node.Attributes["rest_timestamp"].Value, CultureInfo.InvariantCulture).ConvertFromUnixTimestamp();
		m_userName = Read(a_node, "user_name", m_userName);
		m_name = Read(a_node, "name", m_name);
		m_evolved = int.Parse(Read(a_node, "evolved", m_evolved.ToString()));
		m_typeBeak = int.Parse(Read(a_node, "beak", m_typeBeak.ToString()));
		m_typeComb = int.Parse(Read(a_node, "comb", m_typeComb.ToString()));
		m_typePaws = int.Parse(Read(a_node, "paws", m_typePaws.ToString()));
		m_skin = Read(a_node, "rgbSkin", m_skin);
		m_eyes = Read(a_node, "rgbEyes", m_eyes);
		m_beak = Read(a_node, "rgbBeak", m_beak);
		m_comb = Read(a_node, "rgbComb", m_comb);
		m_paws = Read(a_node, "rgbPaws", m_paws);

		m_weapons.Clear();
		m_accessories.Clear();
		m_Abilities.Clear();
		m_fightWeapons.Clear();
		foreach(XmlNode child in a_node.ChildNodes)
		{
			if(child.Attributes == null || child.Attributes["id"] == null)
				continue;
			int id = int.Parse(child.Attributes["id"].Value);
			switch(child.Name)
			{
			case "weapon": m_weapons.Add(id); break;
			case "accessory": m_accessories.Add(id); break;
			case "ability": m_Abilities[id] = ChickenAbilityManager.LoadAbility(id); break;
			case "fight_weapon": m_fightWeapons.Add(id); break;
			}
		}
		m_pendingLvlUp = LEVEL > m_stats[ChickenStat.last_level];
		SetAccessories();
	}

	static string Read(XmlNode a_node, string a_name, string a_default)
	{
		return a_node.Attributes[a_name] != null ? a_node.Attributes[a_name].Value : a_default;
	}
}
