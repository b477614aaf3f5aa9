/*
 * Element kinds from TEXT explicitly at 0 through TUTO_CONTAINER at 13, with NONE last at 14.
 */
using UnityEngine;

public enum ELEMENT_TYPE_t {
	
	TEXT = 0,
	IMAGE,
	BUTTON,
	TEXTFIELD,
	PASSWORDFIELD,
	TEXTAREA,
	CHECKBOX,
	SELECTBOX,
	DIAPOSITIVE,
	PAGELIST,
	SCROLLING_SELECTBOX,
    AUTO_SCROLLVIEW,
    PROGRESS_BAR,
    TUTO_CONTAINER,
    NONE
}
