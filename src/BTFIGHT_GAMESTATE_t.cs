/*
 * Three states: WAITING is explicitly 0, then ACCEPTED is 1 and REFUSED is 2.
 */
using UnityEngine;

public enum BTFIGHT_GAMESTATE_t {

	WAITING = 0,
	ACCEPTED,
	REFUSED
}
