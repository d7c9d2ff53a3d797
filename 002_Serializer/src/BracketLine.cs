using UnityEngine;

public class BracketLine : MonoBehaviour
{
    /// <summary>
    /// Line stores the id information of the player that it represents
    /// </summary>
    private int _playerID = -1;
    /// <summary>
    /// -1 means no player has been assigned to this line.
    /// </summary>
    public int TournamentPlayerID
    {
        get { return _playerID; }
        set { _playerID = value; }
    }
}
