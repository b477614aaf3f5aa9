using UnityEngine;

// Gère toute la musique du jeu.

enum MUSIC_STATUS{
/// <summary>
/// Stop = 0 is the default status.
/// </summary>
Stop=  0,
Play,
Pause
}
