/*
 * Button callback signature that receives the GUIButton involved and returns a bool.
 */
using UnityEngine;

public delegate bool CallBackBtnMethod( GUIButton _button );
