/*
 * Four occurrence kinds with implicit values 0 to 3, INFINITE at 2 and NONE at 3.
 */
using UnityEngine;

public enum AbilityOccur 
{ 
	DEFINED,
	UNDEFINED,
	INFINITE,
	NONE,
}
