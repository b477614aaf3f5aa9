/*
 * Two kinds with implicit values: PILLS is 0 and SEEDS is 1.
 */
using UnityEngine;

public enum DopeType { PILLS, SEEDS }
