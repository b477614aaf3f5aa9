/*
 * Eleven modifier kinds, from TEXT explicitly at 0 through NUMERIC_VALUE at 10.
 */
using UnityEngine;

public enum MODIFIER_TYPE_t {
	
	TEXT = 0,
	ENABLE,
	DISABLE,
	LOCKED,
	TEXTURE,
	LIST_VALUES,
	LIST_SELECTION_VALUES,
	ONGUI,
	ACTIVE,
	STYLE,
    NUMERIC_VALUE
}
