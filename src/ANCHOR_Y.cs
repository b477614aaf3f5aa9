/*
 * Three vertical anchor positions, numbered implicitly from BOTTOM at 0 up to TOP at 2.
 */
using UnityEngine;



public enum ANCHOR_Y
{	
	BOTTOM,
	MIDDLE, 	
	TOP
};
