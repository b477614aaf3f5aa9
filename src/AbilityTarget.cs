/*
 * Three target choices with implicit values: ME is 0, OPPONENT 1, BOTH 2.
 */
using UnityEngine;

public enum AbilityTarget{ ME, OPPONENT, BOTH}
