/*
 * Two list states: REFRESHING is explicitly 0 and DONE follows as 1.
 */
using UnityEngine;

public enum BTFIGHT_LISTSTATE_t { 

	REFRESHING = 0,
	DONE
}
