using UnityEngine;

//comb beak paw plumage
public enum typeMember
{
    /// <summary>
    /// Body part kinds; NONE comes last, at 5.
    /// </summary>
    BEAK, //0
    COMB,
    PAWS,
    SKIN,
    EYES,
    NONE
}
