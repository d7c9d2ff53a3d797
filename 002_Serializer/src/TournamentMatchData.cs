/*
 * A serializable match record holding integer ids for itself, a next match, two qualifying
 * matches, its round, its home and away players and its winner. Every field starts at -1, and the
 * constructor assigns all eight.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class TournamentMatchData {

    #region Properties

    public int MatchID = -1;
    public int NextMatch = -1;
    public int LeftQualifyingMatch = -1;
    public int RightQualifyingMatch = -1;
    public int Round = -1;
    public int HomePlayer = -1;
    public int AwayPlayer = -1;
    public int Winner = -1;
    #endregion

    #region Construction

    public TournamentMatchData(int mathcID, int nextMatch, int leftQualifyingMatch, int rightQualifyingMatch, int round, int homePlayerID, int awayPlayerID, int winnerID)
    {
        MatchID = mathcID;
        NextMatch = nextMatch;
        LeftQualifyingMatch = leftQualifyingMatch;
        RightQualifyingMatch = rightQualifyingMatch;
        Round = round;
        HomePlayer = homePlayerID;
        AwayPlayer = awayPlayerID;
        Winner = winnerID;
    }

    #endregion
}
