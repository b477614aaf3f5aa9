/*
 * Flag bits for popup types, where Ask and Action each join Load with another bit.
 */
using UnityEngine;

[System.Flags]
public enum MEPopupType : int
{
	Alert = 1, //000001
	Confirm = 2,  //000010
	Transition = 4, //000100
	Notif = 8, //001000
	Load = 16, //010000
    Ask =  1 | 16,  // 010001 || 000001
    Action = 2 | 16, // 010010  || 000010
    /// <summary>
    /// Action + 1 gives 19, binary 010011, which sets the Alert, Confirm and Load bits together.
    /// </summary>
    Tuto = Action + 1,
};
