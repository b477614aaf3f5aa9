/*
 * Pointer states from UP explicitly at 0 through MULTI_PRESSED at 6, then EMPTY at 7 and GUILOCKED
 * at 8.
 */
using UnityEngine;

public enum POINTER_STATE_t {
	
	UP = 0,
	DOWN,
  PRESSED,
  RELEASED,
  DOUBLE,
  MULTI_DOWN,
  MULTI_PRESSED,

  EMPTY,
  GUILOCKED
}
