/*
 * Character states valued from zero; NULL is seventeen and PLUIE_DE_LAMES eighteen.
 */
using UnityEngine;

public enum state
{
	IDLE,
	DRINK_POTION,
	POTION_HULK,
	POTION_FIRE,
	POTION_RESURECT,
	READY_TO_START,
	CHARGE,
	RUN,
	ATTACK,
	COUNTER,
	COUNTER_ATTACK,
	WEAPON_OUT,
	WEAPON_DROP,
	HIT,
	DEATH,
	WIN,
	RETURN_WIN,
	NULL,
	PLUIE_DE_LAMES,
}
