/// <summary>
/// A match of the tournament bracket while the bracket is shown: the runtime twin of the saved
/// TournamentMatchData. Ids point at other matches and at players of the controller; -1 marks
/// none (no next match, no qualifier, no player yet, no winner yet).
/// </summary>
public class TournamentMatch
{
    public int MatchID = -1;
    public int Round = -1;
    public int NextMatch = -1;
    public int LeftQualifyingMatch = -1;
    public int RightQualifyingMatch = -1;
    public int HomePlayer = -1;
    public int AwayPlayer = -1;
    public int Winner = -1;

    private TournamentController _controller;

    public TournamentMatch(int matchID, int round, int nextMatch, int leftQualifyingMatch, int rightQualifyingMatch, int homePlayer, int awayPlayer, int winner, TournamentController controller)
    {
        MatchID = matchID;
        Round = round;
        NextMatch = nextMatch;
        LeftQualifyingMatch = leftQualifyingMatch;
        RightQualifyingMatch = rightQualifyingMatch;
        HomePlayer = homePlayer;
        AwayPlayer = awayPlayer;
        Winner = winner;
        _controller = controller;
    }

    public int GetWinner()
    {
        return Winner;
    }

    /// <summary>
    /// The player who lost, or -1 while the match is undecided.
    /// </summary>
    public int GetLoser()
    {
        if (Winner < 0)
        {
            return -1;
        }
        return Winner == HomePlayer ? AwayPlayer : HomePlayer;
    }

    /// <summary>
    /// Takes the winners of the two qualifying matches as the home and away players; a side whose
    /// qualifier is undecided stays as it is.
    /// </summary>
    public void UpdateMatchPlayers()
    {
        TournamentMatch left = _controller.GetMatch(LeftQualifyingMatch);
        TournamentMatch right = _controller.GetMatch(RightQualifyingMatch);

        if (left != null && left.GetWinner() > -1)
        {
            HomePlayer = left.GetWinner();
        }
        if (right != null && right.GetWinner() > -1)
        {
            AwayPlayer = right.GetWinner();
        }
    }

    public override string ToString()
    {
        return "Match " + MatchID + " (round " + Round + ", next " + NextMatch + ", qualifiers " + LeftQualifyingMatch + "/" + RightQualifyingMatch + "): " + HomePlayer + " vs " + AwayPlayer + ", winner " + Winner;
    }
}
