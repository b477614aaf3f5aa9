/*
 * Three special defenses, valued zero to two in declaration order.
 */
using UnityEngine;

public enum SpecialDefense
{
    PeauDePierre,
    PeauDAcier,
    HyperActif,
}
