/*
 * Each state has its own bit, so states combine with OR; Closing is 32, the sixth bit.
 */
using UnityEngine;

[System.Flags]
public enum MEPopupState
{
	Init = 1 , //00000001
	Waiting = 2, //00000010
	FadeIn = 4, //00000100
	Showing = 8, //00001000
	FadeOut = 16, //00010000
	Closing = 32
};
