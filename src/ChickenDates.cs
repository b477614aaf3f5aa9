/*
 * Three date fields with implicit values 0 to 2, matching their trailing comments.
 */
using UnityEngine;

public enum ChickenDates
{
    last_evolution_timestamp, //0
    creation_timestamp,       //1
    last_match//2
}
