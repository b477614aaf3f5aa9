/*
 * Tutorial kinds, numbered from zero in declaration order.
 */
using UnityEngine;

public enum TutoType
{
    CREATE,
    EVOLVE,
    EVOLVE_EGG,
    EVOLVE_YOUNG,
    EVOLVE_TEEN,
    EVOLVE_ROOSTER,
    LEVEL_UP,
    MAIN_PAGE,
    RELOOK,
    EQUIP,
    FEED,
    ARENA,
    RETURN_FIRST_FIGHT,
    ABILITIES,
    /// <summary>
    /// NONE is fourteen and ALL fifteen, both mid-list rather than last.
    /// </summary>
    NONE,
    ALL,
    MONNAIE,
    APPSTORE,
    INVITE,
    FRIEND_LIST,
    BLUETOOTH,
    TUTO_END,
    LABO,
    FRIEND_FIGHT
}
