/// <summary>
/// Who won a match, as the ints the game stores it in: a match record's WinningPlayer holds -1
/// while nobody has won, and the saved pending tournament result holds 1 when the player won
/// (TournamentMatchResult.P1Won).
/// </summary>
public enum MatchPlayerType
{
	None = -1,
	Player = 1
}
