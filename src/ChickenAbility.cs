using UnityEngine;

/// <summary>
/// One ability as loaded by ChickenAbilityManager: its id (an Ability value), its name (the text key
/// part, as in "txt__" + m_name) and how it acts.
/// </summary>
public class ChickenAbility
{
	public int m_id = -1;
	public string m_name = string.Empty;
	public AbilityType m_type;
	public AbilityLife m_life;
	public ChickenStat m_stat;		// stat raised by a STATS ability
	public int m_value;				// amount added to m_stat
	public float m_proba = 100f;	// chance in percent for a PROBABILITY ability
}
