/*
 * Three button behaviours: GOTO_PAGE is explicitly 0, then BACK_PAGE is 1 and CUSTOM_FUNCTION is
 * 2.
 */
using UnityEngine;

public enum BUTTON_TYPE_t {
	
	GOTO_PAGE = 0,
	BACK_PAGE,
	CUSTOM_FUNCTION
	
}
