/*
 * A single value, LIFE_MAX at 0, plus EQUALSSTATVALUE_COUNT at 1, equal to that count.
 */
using UnityEngine;

public enum EqualsStatValue{ LIFE_MAX, EQUALSSTATVALUE_COUNT}
