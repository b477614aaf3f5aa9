/*
 * Four request states: NONE is explicitly 0, then LOADING is 1, DONE 2 and ERROR 3.
 */
using UnityEngine;

public enum MEHTTP_STATE_t {

    NONE = 0,
	
  LOADING,
  DONE,
  ERROR
}
