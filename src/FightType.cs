/*
 * Seven fight kinds from SINGLE explicitly at 0 to MULTI_FRIENDLY at 6, with NONE last at 7.
 */
using UnityEngine;

public enum FightType
{
	SINGLE = 0,
	MULTI,
	DEATH,
	DEATH_FRIENDS,
	TOURNAMENT,
	BLUETOOTH,
	MULTI_FRIENDLY,
	NONE
}
