/*
 * Three lowercase accessory stat members with implicit values: hit 0, precision 1, coeff 2.
 */
using UnityEngine;

public enum AccessoryStat{ hit, precision, coeff }
