/*
 * Three friends-list load states, valued zero to two in declaration order.
 */
using UnityEngine;

public enum STATE_FRIENDSLIST
{
        NONE,
        WAIT_LOAD,
        LOADED
}
