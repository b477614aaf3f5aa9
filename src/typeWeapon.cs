/*
 * Six weapon kinds valued zero to five, with NULL taking zero.
 */
using UnityEngine;

public enum typeWeapon
{
	NULL,
	HANDY,
	POINT,
	BLUNT,
	SHARP,
	THROW
}
