using UnityEngine;

/// <summary>
/// Data structure for all the tournament players
/// Stores tournament player identification via TournamentPlayerName and TournamentPlayerID
/// </summary>
[System.Serializable]
public class TournamentPlayer
{
    //identifiers
    private int _tournamentPlayerID;
    /// <summary>
    /// ID, name, type and colour set ID are set only by the constructor. Icons, background and
    /// border can change later.
    /// </summary>
    public int TournamentPlayerID
    {
        get
        {
            return _tournamentPlayerID;
        }

        private set
        {
            _tournamentPlayerID = value;
        }
    }


    //icon
    private Sprite _playerIcon;
    public Sprite PlayerIcon
    {
        get { return _playerIcon; }
        set { _playerIcon = value; }
    }

    private int _playerIconID;
    public int PlayerIconID
    {
        get { return _playerIconID; }
        set { _playerIconID = value; }
    }

    private Sprite _backgroundIcon;
    public Sprite BackgroundIcon
    {
        get { return _backgroundIcon; }
        set { _backgroundIcon = value; }
    }

    private Sprite _border;
    public Sprite Border
    {
        get { return _border; }
        set { _border = value; }
    }

    /// <summary>
    /// Identifies whether the player is an AI or human
    /// </summary>
    private TournamentPlayerType _tournamentPlayerType;
    public TournamentPlayerType PlayerType
    {
        get { return _tournamentPlayerType; }

        private set { _tournamentPlayerType = value; }
    }

    /// <summary>
    /// The tournament player instance name
    /// </summary>
    private string _playerName;
    public string PlayerName
    {
        get { return _playerName; }

        private set { _playerName = value; }
    }

    /// <summary>
    /// Read-only. Because the colours are a struct, callers get a copy.
    /// </summary>
    private TournamentPlayerColors _playerColors;
    public TournamentPlayerColors PlayerColors
    {
        get { return _playerColors; }
    }

    /// <summary>
    /// Stays -1 until the constructor assigns a colour set.
    /// </summary>
    private int _playerColorSetID = -1;
    public int PlayerColorSetID
    {
        get { return _playerColorSetID; }

        private set { _playerColorSetID = value; }
    }

    /// <param name="playerID">The id of the tournament player seed ID</param>
    /// <param name="name">The tournament player seed name, AI Player n</param>
    /// <param name="playerType">AI or human</param>
    /// <param name="playerIcon">The icon of the player</param>
    /// <param name="playerIconID">The Player Icon ID</param>
    /// <param name="backgroundIcon">Player's current background icon</param>
    /// <param name="border">Player's current selected border</param>
    /// <param name="playerColors">Player's current selected colors</param>
    /// <param name="playerColorSetID">Player's current selected colors set ID</param>
    public TournamentPlayer(int playerID, string name, TournamentPlayerType playerType, Sprite playerIcon, int playerIconID, Sprite backgroundIcon, Sprite border, TournamentPlayerColors playerColors, int playerColorSetID)
    {
        TournamentPlayerID = playerID;
        PlayerName = name;
        PlayerType = playerType;
        PlayerIcon = playerIcon;
        PlayerIconID = playerIconID;
        BackgroundIcon = backgroundIcon;
        Border = border;
        // Fields are assigned directly because PlayerColors has no setter.
        _playerColors = playerColors;
        _playerColorSetID = playerColorSetID;

    }
}
