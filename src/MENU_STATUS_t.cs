/*
 * Seven menu statuses, from UNKNOW explicitly at 0 through POPUP at 6.
 */
using UnityEngine;

public enum MENU_STATUS_t {

	UNKNOW = 0,
	LOADING,
	ACTIVE,
	DISABLED,
	FADEIN,
	FADEOUT,
	POPUP
}
