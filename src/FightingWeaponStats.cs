/*
 * Four weapon states, where NONE sits at 2 between WEAPON_DROP at 1 and WEAPON_IN at 3.
 */
using UnityEngine;

public enum FightingWeaponStats{ WEAPON_OUT, WEAPON_DROP, NONE, WEAPON_IN}
