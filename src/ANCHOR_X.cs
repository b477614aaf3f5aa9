/*
 * Three horizontal anchor positions, numbered implicitly from LEFT at 0 to RIGHT at 2.
 */
using UnityEngine;

public enum ANCHOR_X{

	LEFT,
	CENTER,
	RIGHT
}
