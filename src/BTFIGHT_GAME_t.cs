/*
 * UNCHOOSE is explicitly 0 and DEATH_FIGHT explicitly 1, so FRIEND_FIGHT follows as 2.
 */
using UnityEngine;

public enum BTFIGHT_GAME_t {

    UNCHOOSE = 0,
	DEATH_FIGHT = 1,
	FRIEND_FIGHT
}
