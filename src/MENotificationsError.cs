/*
 * Five error codes, with UNKNOW explicitly 0 and DUPLICATE_ENTRY at 4.
 */
using UnityEngine;

public enum MENotificationsError {

	UNKNOW = 0,
	SERVICE_UNAVAILABLE,
	NOTOKEN,
	CANNOT_REGISTER,
	DUPLICATE_ENTRY
}
