/*
 * Three pointer kinds, MOUSE, TOUCH and UNKNOW, valued zero to two.
 */
using UnityEngine;

public enum POINTER_TYPE_t
{
    MOUSE,
    TOUCH,
    UNKNOW
}
