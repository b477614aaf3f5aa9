/*
 * Three association states: UNKNOWN is explicitly 0, NOT_ASSOCIATED is 1, ASSOCIATED is 2.
 */
using UnityEngine;

public enum CF_FB_STATE_GLOBAL { 

	UNKNOWN = 0,
	NOT_ASSOCIATED,
	ASSOCIATED
}
