/*
 * Three ad kinds, ADS_BANNER_T, ADS_INTERSTICIAL_T and ADS_MORE_APPS_T, valued zero to two.
 */
using UnityEngine;

public enum TYPE_ADS_ENUM
{
    ADS_BANNER_T,
    ADS_INTERSTICIAL_T,
    ADS_MORE_APPS_T
}
