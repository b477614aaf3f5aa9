/*
 * Ten product ids from FEATHER_2000 at 0 to SLOT at 9, then NONE last at 10.
 */
using UnityEngine;

public enum CHICKEN_PRODUCT_ID {

	FEATHER_2000 = 0,
	FEATHER_5000,
	FEATHER_20000,
	EGG_10,
	EGG_25,
    EGG_150,
    BUNDLE_250000_750,
    XP_FACTOR,
    FEATHER_FACTOR,
    SLOT,
    NONE
}
