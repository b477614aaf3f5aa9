/*
 * Two serializable purchase value kinds: MEINAPP_MONEY is 0 and MEINAPP_GAMEOBJECT is 1.
 */
using UnityEngine;
using System;

[Serializable]
public enum MEInAppBuyValue
{
    MEINAPP_MONEY,
    MEINAPP_GAMEOBJECT
}
