/*
 * Three stat categories, FIGHTING, MORPHOLOGY and TRAINING, valued zero to two.
 */
using UnityEngine;

public enum StatCategory
{
    FIGHTING,
    MORPHOLOGY,
    TRAINING
}
