/*
 * Six weapon bonuses, from COUNTER explicitly at 0 through DISARM at 5.
 */
using UnityEngine;

public enum BonusWeapon { COUNTER = 0, DOUBLE, MULTIPLE, DAMAGE, DODGE, DISARM }
