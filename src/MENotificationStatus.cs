/*
 * Five statuses: NEW is explicitly 0, then REGISTERED through ERROR take 1 to 4.
 */
using UnityEngine;

public enum MENotificationStatus {
	
	NEW = 0,
	REGISTERED,
	SENDINGTOKEN,
	TOKENSENT,
	ERROR
}
