/*
 * Three potion types; TYPEPOTION_COUNT, value three, equals the count before it.
 */
using UnityEngine;

public enum typePotion
{
    HULK, //0
    FIRE,
    RESURECT,
    TYPEPOTION_COUNT
}
