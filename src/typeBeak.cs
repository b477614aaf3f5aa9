using UnityEngine;

/// <summary>
/// Type beak.
/// </summary>
public enum typeBeak
{
    /// <summary>
    /// Values start at 0 in declaration order, so reordering changes the stored numbers.
    /// </summary>
    LARGE,  //0
    FIN,
    POINTU,
    CARRE,
    ROND,
    ELSA1,
    ELSA2
}
