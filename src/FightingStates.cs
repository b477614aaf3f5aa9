using UnityEngine;

/// <summary>
/// Fight state machine steps, with a separate state for each chicken's attack and resurrection.
/// NULL is START as the displayers read it: before the first action they get ready and report it.
/// </summary>
public enum FightingStates{ START, Chicken_1_Attack, Chicken_2_Attack, START_RESURRECT1, START_RESURRECT2, RESURRECT1, RESURRECT2, RETURN, FREE, WAITING, END, END_WIN, NULL = START }
