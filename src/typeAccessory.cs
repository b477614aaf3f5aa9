/*
 * Three accessory kinds plus UNKNOWN, valued zero to three.
 */
using UnityEngine;

public enum typeAccessory
{
        WEAPON,
        HELMET,
        ARMOR,
        UNKNOWN
}
