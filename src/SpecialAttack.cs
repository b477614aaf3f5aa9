/*
 * Two special attacks: PluieDeLames is zero and Savonette is one.
 */
using UnityEngine;

public enum SpecialAttack
{
    PluieDeLames,
    Savonette,
}
