/*
 * Weapon accessory whose fighting values live in the inherited m_stats under hit, coeff and
 * precision, together with per-weapon bonuses and an optional ability. loadWeapon builds a weapon
 * from an XML node; in code, NoWeapon and Copy build one with Set followed by SetWeaponAttributes,
 * while ChickenWeaponFromAccessory calls Set only. GetTranslatedBoosts, getBonusesString and Copy
 * index all three stats directly, so they need a weapon whose attributes were set.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Globalization;

public class ChickenWeapon : ChickenAccessory {
	public typeWeapon m_subType = 0;
	
	public ChickenAbility m_ability = null;
	
	
	public Texture2D m_thumb;

	/// <summary>
	/// Initialised here so getBonusWeapon and Copy can read it before any load.
	/// </summary>
	public Dictionary<BonusWeapon, float> m_bonuses = new Dictionary<BonusWeapon, float>();

	public ChickenWeapon(){

	}
	
	public ChickenWeapon(int a_id, XmlNode a_node){
		loadWeapon(a_id, a_node);
	}
	
	/// <summary>
	/// Returns 0 when the dictionary is null or has no entry for the type.
	/// </summary>
	public float getBonusWeapon(BonusWeapon a_type){
		float ret = 0;
		
		if(m_bonuses != null)
			if(m_bonuses.ContainsKey(a_type))
				ret = m_bonuses[a_type];
		
		return ret;
	}
	
	// convert the chicken weapon stats to chicken boosts
	public Dictionary<ChickenStat, int> GetTranslatedBoosts()
	{
		Dictionary<ChickenStat, int> boosts = new Dictionary<ChickenStat, int>();
		// The casts truncate: hit 9 gives strength 4, coeff 1.3 gives speed 2, and precision 0.5
		// gives agility 2.
		boosts.Add(ChickenStat.strength, (int)(m_stats[AccessoryStat.hit] / 2f));
		boosts.Add(ChickenStat.speed, (int)(m_stats[AccessoryStat.coeff] * 2f));
		boosts.Add(ChickenStat.agility, (int)(m_stats[AccessoryStat.precision] * 5f));
		return boosts;
	}

	// create an empty weapon with neutral stats
	public static ChickenWeapon NoWeapon()
	{
		ChickenWeapon _noWeapon = new ChickenWeapon();
		_noWeapon.Set(-1, string.Empty, -1, -1, new Dictionary<ChickenStat, int>(), 0, 0, 0);
		// These neutral values (hit 0, coeff 1, precision 1) translate to strength 0, speed 2 and
		// agility 5.
		_noWeapon.SetWeaponAttributes(0f, 1f, 1f, typeWeapon.NULL);
		return _noWeapon;
	}

	public static ChickenWeapon ChickenWeaponFromAccessory(ChickenAccessory a_accessory)
	{
		ChickenWeapon _weapon = new ChickenWeapon();
		// Prices are zero and no weapon attributes are set, so GetStat returns 0 while the methods
		// that index m_stats directly throw KeyNotFoundException.
		_weapon.Set(a_accessory.m_id, a_accessory.m_name, (int)a_accessory.m_type, a_accessory.m_frame, a_accessory.m_boosts, 0, 0, 0);
		return _weapon;
	}

	// get a specified stat
	public float GetStat(AccessoryStat a_stat)
	{
		if (m_stats.ContainsKey(a_stat))
			return m_stats[a_stat];
		else
			return 0f;
	}

	// set specified stats
	public void SetWeaponAttributes(float a_hit, float a_strikeCoeff, float a_precision, typeWeapon a_type)
	{
		// Dictionary.Add throws on a key that is already present, so this can run only once per
		// weapon, on stats without these keys.
		m_stats.Add(AccessoryStat.hit, a_hit);
		m_stats.Add(AccessoryStat.coeff, a_strikeCoeff);
		m_stats.Add(AccessoryStat.precision, a_precision);
		m_subType = a_type;
	}

	// load from an XML entry
	public void loadWeapon(int a_id, XmlNode a_node)
	{
		loadAccessory(a_id, a_node);
		// The XML's decimal point is read the same whatever the device's language.
		m_stats.Add(AccessoryStat.hit, float.Parse(a_node.Attributes["hit"].Value, CultureInfo.InvariantCulture));
		m_stats.Add(AccessoryStat.coeff, float.Parse(a_node.Attributes["coeff"].Value, CultureInfo.InvariantCulture));
		m_stats.Add(AccessoryStat.precision, float.Parse(a_node.Attributes["precision"].Value, CultureInfo.InvariantCulture));
		// typeweapon is parsed as an integer and cast straight to typeWeapon; if any of these
		// attributes is missing, Attributes[...] is null and the .Value access throws.
		m_subType = (typeWeapon)(int.Parse(a_node.Attributes["typeweapon"].Value));
		
		// Uses m_name, so it must come after loadAccessory; Resources.Load returns null if no
		// texture has that name.
		m_thumb = (Texture2D)Resources.Load("Texture/ACCESSORY/" + m_name);
		
		m_bonuses = new Dictionary<BonusWeapon, float>();
		
		foreach(XmlNode _node in a_node.ChildNodes)
		{
			// Each bonus type may appear only once, since a repeated type throws from Add; when
			// several ability nodes exist, the last one is kept.
			if(_node.Name == "bonus")
				m_bonuses.Add((BonusWeapon)(int.Parse(_node.Attributes["type"].Value)), float.Parse(_node.Attributes["value"].Value, CultureInfo.InvariantCulture));
			
			if(_node.Name == "ability")
			{
				m_ability = new ChickenAbility();
				m_ability = ChickenAbilityManager.LoadAbility(int.Parse(_node.Attributes["id"].Value));
			}
		}
	}

	// get weapon specific bonuses
	public string getBonusesString()
	{
		string ret = "hit: " + m_stats[AccessoryStat.hit] +
			"\n precision: "+ m_stats[AccessoryStat.precision]+
				"\nstrikeCoeff:" +m_stats[AccessoryStat.coeff]+"\n";
		
		foreach(KeyValuePair<BonusWeapon, float> _item in m_bonuses)
		{
			// Bonuses are appended with no separator between them; a value of 2 shows as "+2" and
			// -1 as "-1".
			ret += _item.Key + ": " + (_item.Value >= 0 ? "+" : string.Empty) + _item.Value;
		}
		
		return ret;
	}

	// create a copied weapon
	public ChickenWeapon Copy()
	{
		ChickenWeapon w = new ChickenWeapon();
		Dictionary<ChickenStat, int> boosts =new Dictionary<ChickenStat, int>();
		foreach(KeyValuePair<ChickenStat, int> item in m_boosts)
			boosts.Add(item.Key, item.Value);
		
		// The boosts are copied into a new dictionary, so the copy does not share them with this
		// weapon.
		w.Set(m_id, m_name, (int)m_type, m_frame, boosts,m_price,m_highPrice,0);
		w.SetWeaponAttributes(m_stats[AccessoryStat.hit], m_stats[AccessoryStat.coeff], m_stats[AccessoryStat.precision], m_subType);
		
		foreach(KeyValuePair<BonusWeapon, float> item in m_bonuses)
			w.m_bonuses.Add(item.Key, item.Value);
		
		// The ability is reloaded by id, so the copy gets whatever LoadAbility returns instead of
		// this weapon's object.
		if(m_ability != null)
			w.m_ability = ChickenAbilityManager.LoadAbility(m_ability.m_id);
		
		return w;
	}
}
