/*
 * Four duration kinds with implicit values 0 to 3, NONE last at 3.
 */
using UnityEngine;

public enum AbilityDuration 
{ 
	DEFINED,
	UNDEFINED,
	ALWAYS,
	NONE,
}
