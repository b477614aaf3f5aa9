/*
 * Fade directions with NONE explicitly 0, then LEFT, TOP, RIGHT and BOTTOM at 1 to 4.
 */
using UnityEngine;

public enum MEElementFade
{
	NONE = 0,
	LEFT,
	TOP,
	RIGHT,
	BOTTOM
}
