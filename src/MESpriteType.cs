/*
 * Two sprite kinds: SPRITE is explicitly 0 and MOVIECLIP is 1.
 */
using UnityEngine;

public enum MESpriteType
{
	SPRITE = 0,
	MOVIECLIP
}
