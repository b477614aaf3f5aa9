/*
 * Two global states: AUTHENTICATED is explicitly 0 and DISCONNECTED is 1.
 */
using UnityEngine;

public enum CF_STATE_GLOBAL {	
	
	AUTHENTICATED = 0,
	DISCONNECTED
}
