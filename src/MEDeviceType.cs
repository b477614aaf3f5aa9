/*
 * Device kinds with Unknow explicitly 0, then WebBrowser at 1 through MAC at 5.
 */
using UnityEngine;

public enum MEDeviceType
{
	Unknow = 0,
	WebBrowser,
	Android,
	iOs,
	PC,
	MAC
}
