/*
 * Seven paw types, POINTUE through ELSA2, valued zero to six.
 */
using UnityEngine;

public enum typePaws
{
    POINTUE,//0
    MUSCLE,
    FIN,
    ACERE,
    RONDE,
    ELSA1,
    ELSA2
}
