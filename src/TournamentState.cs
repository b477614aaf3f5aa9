/// <summary>
/// Five tournament states valued zero to four, with ALL itself a member at four.
/// </summary>
public enum TournamentState
{
    INITIALIZING,
    BEGUN,
    PENDING,
    ENDED,
    ALL
}
