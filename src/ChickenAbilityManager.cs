using System.Collections.Generic;
using UnityEngine;
using BulkyPix.Unity;

/// <summary>
/// Loads the abilities (one per Ability value) and works out which of them trigger in a fight.
/// </summary>
public static class ChickenAbilityManager
{
	public static Texture2D m_lock;

	private static Dictionary<int, ChickenAbility> m_abilities = new Dictionary<int, ChickenAbility>();

	public static void Start()
	{
		m_abilities.Clear();
		// type, life, stat, value, chance in percent
		Add(Ability.TANK, AbilityType.STATS, AbilityLife.PERMANENT, ChickenStat.HP, 20);
		Add(Ability.SPORTIF, AbilityType.STATS, AbilityLife.PERMANENT, ChickenStat.stamina, 5);
		Add(Ability.BRUTE, AbilityType.STATS, AbilityLife.PERMANENT, ChickenStat.strength, 5);
		Add(Ability.SINGE, AbilityType.STATS, AbilityLife.PERMANENT, ChickenStat.agility, 5);
		Add(Ability.IMMORTEL, AbilityType.STATS, AbilityLife.PROBABILITY, ChickenStat.HP, 30, 30);
		Add(Ability.CHANCEUX, AbilityType.STATS, AbilityLife.PROBABILITY, ChickenStat.dodge, 10, 50);
		Add(Ability.INTOUCHABLE, AbilityType.STATS, AbilityLife.BEGINNING, ChickenStat.dodge, 5);
		Add(Ability.MOUSQUETAIRE, AbilityType.STATS, AbilityLife.ACCESSORY, ChickenStat.multiple_attack, 5);
		Add(Ability.RANCUNIER, AbilityType.STATS, AbilityLife.BEGINNING, ChickenStat.counter_attack, 5);
		Add(Ability.REMPART, AbilityType.STATS, AbilityLife.BEGINNING, ChickenStat.block, 10);
		Add(Ability.INSTOPPABLE, AbilityType.STATS, AbilityLife.BEGINNING, ChickenStat.double_attack, 5);
		Add(Ability.HYPER_ACTIF, AbilityType.DEFENSE, AbilityLife.PROBABILITY, ChickenStat.speed, 0, 20);
		Add(Ability.SURVIVANT, AbilityType.STATS, AbilityLife.CONDITION, ChickenStat.stamina, 10);
		Add(Ability.PEAU_D_ACIER, AbilityType.DEFENSE, AbilityLife.PROBABILITY, ChickenStat.stamina, 0, 20);
		Add(Ability.PEAU_DE_PIERRE, AbilityType.DEFENSE, AbilityLife.PROBABILITY, ChickenStat.stamina, 0, 30);
		Add(Ability.PLUIE_DE_LAMES, AbilityType.WEAPON, AbilityLife.PROBABILITY, ChickenStat.strength, 0, 15);
		Add(Ability.TIREUR_D_ELITE, AbilityType.STATS, AbilityLife.ACCESSORY, ChickenStat.undodge, 10);
		Add(Ability.ARTSMARTIAUX, AbilityType.STATS, AbilityLife.CONDITION, ChickenStat.strength, 10);
		Add(Ability.SAVONETTE, AbilityType.ATTACK, AbilityLife.PROBABILITY, ChickenStat.agility, 0, 20);
		Add(Ability.BERZERK, AbilityType.STATS, AbilityLife.CONDITION, ChickenStat.strength, 10);
		m_lock = Resources.Load("Texture/ABILITY/lock") as Texture2D;
	}

	static void Add(Ability a_id, AbilityType a_type, AbilityLife a_life, ChickenStat a_stat, int a_value, float a_proba = 100f)
	{
		ChickenAbility ability = new ChickenAbility();
		ability.m_id = (int)a_id;
		ability.m_name = a_id.ToString();
		ability.m_type = a_type;
		ability.m_life = a_life;
		ability.m_stat = a_stat;
		ability.m_value = a_value;
		ability.m_proba = a_proba;
		m_abilities[ability.m_id] = ability;
	}

	// the shared description of an ability, null for an unknown id
	public static ChickenAbility LoadAbility(int a_id)
	{
		if(m_abilities.Count == 0)
			Start();
		return m_abilities.ContainsKey(a_id) ? m_abilities[a_id] : null;
	}

	public static string GetAbilityName(int a_id)
	{
		ChickenAbility ability = LoadAbility(a_id);
		return ability == null ? string.Empty : UTextManager.GetText("txt__" + ability.m_name);
	}

	public static string GetAbilityDescription(int a_id)
	{
		ChickenAbility ability = LoadAbility(a_id);
		return ability == null ? string.Empty : UTextManager.GetText("txt__Description" + ability.m_name);
	}

	public static Texture2D getImageById(int a_id)
	{
		ChickenAbility ability = LoadAbility(a_id);
		return ability == null ? m_lock : Resources.Load("Texture/ABILITY/" + ability.m_name) as Texture2D;
	}

	// an ability the chicken has not got yet, picked at random, or -1 when it has them all
	public static int GetBonusAbilityToUnlock(Chicken a_chicken)
	{
		List<int> left = new List<int>();
		for(int i = 0; i < System.Enum.GetValues(typeof(Ability)).Length; i++)
			if(!a_chicken.HasAbility(i))
				left.Add(i);
		return left.Count == 0 ? -1 : left[Random.Range(0, left.Count)];
	}

	/// <summary>
	/// Triggers the abilities of a_chicken against a_opponent and returns their ids. At the start of
	/// a fight (a_start) the BEGINNING and PROBABILITY stat abilities raise the fight buffs; at its end
	/// (a_end) the FIGHTENDING ones are listed; when a_chicken has just been hit (a_hit) the CONDITION
	/// ones fire once when its HP fall under 30%; otherwise, on each turn, the attack, defense and
	/// weapon specials are rolled and the ACCESSORY and bare-hand ones fire once when they apply.
	/// The weapon in hand lends its own ability.
	/// </summary>
	public static List<string> CheckTriggerAbility(Chicken a_chicken, Chicken a_opponent, bool a_start = false, bool a_end = false, bool a_hit = false)
	{
		List<string> triggered = new List<string>();
		List<ChickenAbility> abilities = new List<ChickenAbility>(a_chicken.m_Abilities.Values);
		if(a_chicken.actualWeapon != null && a_chicken.actualWeapon.m_ability != null)
			abilities.Add(a_chicken.actualWeapon.m_ability);

		bool lowHP = a_chicken.GetStat(ChickenStat.currentHP, true) * 100 < a_chicken.GetStat(ChickenStat.HP, true) * 30;
		foreach(ChickenAbility ability in abilities)
		{
			if(ability == null)
				continue;
			bool fire = false;
			bool roll = Random.Range(0f, 100f) < ability.m_proba;
			if(a_start)
				fire = ability.m_type == AbilityType.STATS && (ability.m_life == AbilityLife.BEGINNING || (ability.m_life == AbilityLife.PROBABILITY && roll));
			else if(a_end)
				fire = ability.m_life == AbilityLife.FIGHTENDING;
			else if(a_hit)
				fire = ability.m_life == AbilityLife.CONDITION && ability.m_id != (int)Ability.ARTSMARTIAUX && lowHP;
			else if(ability.m_life == AbilityLife.ACCESSORY || ability.m_id == (int)Ability.ARTSMARTIAUX)
				fire = a_chicken.HasEquippedWeapon() == (ability.m_life == AbilityLife.ACCESSORY);
			else if(ability.m_type != AbilityType.STATS && roll)
			{
				switch((Ability)ability.m_id)
				{
				case Ability.HYPER_ACTIF:
					fire = true;
					a_chicken.m_specialDefenses.Add(SpecialDefense.HyperActif);
					break;
				case Ability.PEAU_D_ACIER:
					fire = true;
					a_chicken.m_specialDefenses.Add(SpecialDefense.PeauDAcier);
					break;
				case Ability.PEAU_DE_PIERRE:
					fire = true;
					a_chicken.m_specialDefenses.Add(SpecialDefense.PeauDePierre);
					break;
				case Ability.PLUIE_DE_LAMES:
					fire = a_chicken.m_unusedWeapons.Count > 0;
					if(fire)
						a_chicken.m_specialAttacks.Add(SpecialAttack.PluieDeLames);
					break;
				case Ability.SAVONETTE:
					fire = a_opponent.HasEquippedWeapon();
					if(fire)
						a_chicken.m_specialAttacks.Add(SpecialAttack.Savonette);
					break;
				}
			}
			// stat abilities of a fight fire once per fight
			if(fire && ability.m_type == AbilityType.STATS && !a_start)
				fire = a_chicken.TriggerOnce(ability.m_id);
			if(fire)
			{
				if(ability.m_type == AbilityType.STATS)
					a_chicken.AddFightBuff(ability.m_stat, ability.m_value);
				triggered.Add(ability.m_id.ToString());
			}
		}
		return triggered;
	}
}
