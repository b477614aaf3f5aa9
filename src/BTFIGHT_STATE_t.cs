/*
 * Six states with implicit values 0 to 5, NONE first and DISCONNECTED last.
 */
using UnityEngine;

public enum BTFIGHT_STATE_t {

	NONE,
	WAITING_INIT,
	INIT,
	WAITING_CONNEXION,
	CONNECTED,
	DISCONNECTED
}
