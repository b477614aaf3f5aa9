/*
 * Four ability categories with implicit values 0 to 3, ATTACK first and WEAPON last.
 */
using UnityEngine;

public enum AbilityType{ 
	
	ATTACK,
	DEFENSE,
	STATS,
	WEAPON
}
