/*
 * Plain data record for one fighter's turn in a fight: attacks, defenses, hits, opponent HP,
 * abilities, result and attached rewards.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenAction
{
	public int m_id_fighter;
	public int nbAttack;
	public FightBenefits m_benefits;
	public bool start;
	public bool end;
	public bool m_win;
	public List<Defense> m_defense = new List<Defense>();
	public List<int> m_hits = new List<int>();
	/// <summary>
	/// Stays -1 until a weapon index is assigned.
	/// </summary>
	public int m_weapon = -1;
	public List<int> m_opponentHP = new List<int>();
	public List<string> m_abilities = new List<string>();
	public Dictionary<int , List<string>> m_abilitiesOpponent = new Dictionary<int, List<string>>();
}
