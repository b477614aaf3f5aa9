/*
 * Two attack kinds with implicit values: Classic is 0 and Special is 1.
 */
using UnityEngine;

public enum Attack { Classic, Special }
