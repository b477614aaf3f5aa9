/*
 * Defense kinds with None explicitly 0, so Dodge through CounterAttack take 1 to 4.
 */
using UnityEngine;

public enum Defense
{
	None = 0,
	Dodge,
	Block,
	Counter,
	CounterAttack
}
