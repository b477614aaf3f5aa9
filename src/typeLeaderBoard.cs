using UnityEngine;

/// <summary>
/// Type leaderboard. Permet de savoir l'origine de la source pour les redirections
/// </summary>
public enum typeLeaderBoard
{
		/// <summary>
		/// Origin of the leaderboard, used to choose where to redirect.
		/// </summary>
		TOURNAMENT,  //0
		FRIENDLY,      
		DEATH,
		NONE
}
