/*
 * Three potion bonuses at 0 to 2, with BONUSTYPE_COUNT at 3 equal to their count.
 */
using UnityEngine;

public enum BonusType{ 
	POTION_HULK, 
	POTION_FIRE,
    POTION_RESURECT,
	BONUSTYPE_COUNT 
}
