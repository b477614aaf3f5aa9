/*
 * Four boost kinds at 0 to 3, then NONE last at 4.
 */
using UnityEngine;

public enum BoostType { ACCESSORY, PILL, SEED, TRAINING, NONE}
