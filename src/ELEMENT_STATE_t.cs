/*
 * Three element states: DISABLED is explicitly 0, ENABLED is 1, LOCKED is 2.
 */
using UnityEngine;

public enum ELEMENT_STATE_t {
	
	DISABLED = 0,
	ENABLED,
	LOCKED
}
