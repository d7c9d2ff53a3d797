/*
 * A serializable tournament participant record with an integer id, a name, a type, an icon id and
 * a color id. The fields start at -1 or an empty name, and the constructor assigns all five.
 */
using UnityEngine;
using Utils;

[System.Serializable]
public class TournamentPlayerData {

    #region Properties

    public int TournamentPlayerID = -1;
    public string TournamentPlayerName = string.Empty;
    public int TournamentPlayerType = -1;
    public int PlayerIconID = -1;
    public int PlayerColorID = -1;

    #endregion

    #region Construction

    public TournamentPlayerData(int tournamentPlayerID, string tournamentPlayerName, int tournamentPlayerType, int playerIconID, int playerColorID)
    {
        TournamentPlayerID = tournamentPlayerID;
        TournamentPlayerName = tournamentPlayerName;
        TournamentPlayerType = tournamentPlayerType;
        PlayerIconID = playerIconID;
        PlayerColorID = playerColorID;
    }

    #endregion
}
