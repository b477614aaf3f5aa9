using UnityEngine;

/// <summary>
/// Type comb.
/// </summary>
public enum typeComb
{
    ONDES,  //0
    POINTES,
    PICS,
    COURT,
    AFRO,
    ELSA1,
    ELSA2,
    /// <summary>
    /// NB_TYPE counts the real combs (7) and is not a comb itself.
    /// </summary>
    NB_TYPE
}
