/*
 * Twenty named abilities with implicit values 0 to 19 in declaration order, so reordering or
 * inserting members changes their numeric values.
 */
using UnityEngine;

public enum Ability
{
    TANK,
    SPORTIF,
    BRUTE,
    SINGE,
    IMMORTEL,
    CHANCEUX,
    INTOUCHABLE,
    MOUSQUETAIRE,
    RANCUNIER,
    REMPART,
    INSTOPPABLE,
    HYPER_ACTIF,
    SURVIVANT,
    PEAU_D_ACIER,
    PEAU_DE_PIERRE,
    PLUIE_DE_LAMES,
    TIREUR_D_ELITE,
    ARTSMARTIAUX,
    SAVONETTE,
    BERZERK
}
