/*
 * Four categories at 0 to 3 from EGG to ROOSTER, while NONE is explicitly -1.
 */
using UnityEngine;

public enum Category{ EGG, YOUNG, TEEN, ROOSTER, NONE = -1 }
