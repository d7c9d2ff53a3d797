using UnityEngine;

/// <summary>
/// Draws one bracket match as two line paths, left for home and right for away, with a match icon
/// where the paths meet.
/// </summary>
public class BracketPath : MonoBehaviour
{
    /// <summary>
    /// The match instance to be represented
    /// </summary>
    [SerializeField]
    private TournamentMatch _match;
    public TournamentMatch Match
    {
        get { return _match; }
        set { _match = value; }
    }

    /// <summary>
    /// The MatchID of the match instance that the path represents
    /// </summary>
    [SerializeField]
    private int _matchID;
    public int MatchID
    {
        get { return _matchID; }
        set { _matchID = value; }
    }

    //left and right paths will be used to show the path of the home and away players, for each match
    /// <summary>
    /// Left path represents the home player's path via colouring the material
    /// </summary>
    [SerializeField]
    private LineRenderer _leftPath;
    public LineRenderer LeftPath
    {
        get { return _leftPath; }
        set { _leftPath = value; }
    }

    /// <summary>
    /// Right path represents the away player's path via colouring the material
    /// </summary>
    [SerializeField]
    private LineRenderer _rightPath;
    public LineRenderer RightPath
    {
        get { return _rightPath; }
        set { _rightPath = value; }
    }

    [SerializeField]
    private string _homePlayer;

    [SerializeField]
    private string _awayPlayer;

    [SerializeField]
    private GameObject _matchIconGO;

    [SerializeField]
    private Sprite _activeIcon;
    public Sprite ActiveIcon
    {
        get { return _activeIcon; }
        set { _activeIcon = value; }
    }

    [SerializeField]
    private Sprite _inactiveIcon;
    public Sprite InactiveIcon
    {
        get { return _inactiveIcon; }
        set { _inactiveIcon = value; }
    }
    

    /// <summary>
    /// Handle the match icon updates
    /// </summary>
    public void UpdateMatchIcon()
    {
        // A TournamentController must be on a parent object.
        TournamentController controller = GetComponentInParent<TournamentController>();

        TournamentPlayer homePlayer = controller.GetTournamentPlayer(_match.HomePlayer);
        TournamentPlayer awayPlayer = controller.GetTournamentPlayer(_match.AwayPlayer);

        // The icon sits at the midpoint of the last points of both paths, so each path needs at
        // least one point.
        Vector3 leftPathEndPos = _leftPath.GetPosition(_leftPath.positionCount - 1);
        Vector3 rightPathEndPos = _rightPath.GetPosition(_rightPath.positionCount - 1); 
        Vector3 iconPos = (leftPathEndPos + rightPathEndPos) / 2;

        // _match supplies the players and the winner. The controller's copy of the same match ID
        // decides whether both slots are filled.
        TournamentMatch currentMatch = controller.GetMatch(_matchID);

        // the match icon
        SpriteRenderer matchIcon = null;
        // The icon object is created once and reused on later calls. Its position is set only when
        // it is created.
        if (_matchIconGO == null)
        {
            //match icon representation
            _matchIconGO = new GameObject("matchIcon");

            //inherit the parent gameobject transforms
            _matchIconGO.transform.parent = this.transform;

            //set position of the sprite
            _matchIconGO.transform.position = iconPos;

            //set the gameobject to the tournament layer to make sure it only appears in the tournament scene
            _matchIconGO.layer = LayerMask.NameToLayer("Tournament");

            //add the sprite icon component (visual representation of the match)
            matchIcon = _matchIconGO.AddComponent<SpriteRenderer>();

            //set the sprite to highest order layer
            matchIcon.sortingLayerName = "UIEffects";
            matchIcon.sortingOrder = 1;
        } else
        {
            //already created, get the component
            matchIcon = _matchIconGO.GetComponent<SpriteRenderer>();
        }

        // The icon is active only when both player slots are assigned (IDs above -1) and no winner
        // is recorded (negative).
        if (currentMatch.HomePlayer > -1 && currentMatch.AwayPlayer > -1 && _match.Winner < 0)
        {
            matchIcon.sprite = _activeIcon;

            // Matches with an AI player get an idle scaling animation on the icon.
            if(homePlayer.PlayerType == TournamentPlayerType.CPU || awayPlayer.PlayerType == TournamentPlayerType.CPU)
            {
                if (_matchIconGO.GetComponent<IdleScalingAnimation>() == null)
                {
                    _matchIconGO.AddComponent<IdleScalingAnimation>();
                }
            }
        }
        else
        {
            matchIcon.sprite = _inactiveIcon;

            IdleScalingAnimation idleAnimation = _matchIconGO.GetComponent<IdleScalingAnimation>();
            if (idleAnimation != null)
            {
                Destroy(idleAnimation);
                _matchIconGO.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Update the visuals
    /// </summary>
    public void UpdateVisuals()
    {
        TournamentController controller = GetComponentInParent<TournamentController>();
        TournamentMatch matchInstance = controller.GetMatch(MatchID);
        // The winner ID is compared with each player's ID to pick the path materials.
        int winnerID = matchInstance.GetWinner();

        TournamentPlayer home = controller.GetTournamentPlayer(matchInstance.HomePlayer);
        TournamentPlayer away = controller.GetTournamentPlayer(matchInstance.AwayPlayer);


        //if tournamentplayer is correctly set
        if (home != null && away != null)
        {
            _homePlayer = home.PlayerName;
            _awayPlayer = away.PlayerName;

            //check left = home and right = away



            // if home is the winner, colors: active / inactive
            if (winnerID == home.TournamentPlayerID)
            {
                _leftPath.material = home.PlayerColors.PlayerActiveColor;
                _rightPath.material = away.PlayerColors.PlayerInactiveColor;
            }
            //if away is the winner, inactive / active
            else if (winnerID == away.TournamentPlayerID)
            {
                _leftPath.material = home.PlayerColors.PlayerInactiveColor;
                _rightPath.material = away.PlayerColors.PlayerActiveColor;
            }
            else
            {
                //no winner yet
                _leftPath.material = home.PlayerColors.PlayerActiveColor;
                _rightPath.material = away.PlayerColors.PlayerActiveColor;
            }
        }

        UpdateMatchIcon();
    }

    /// <summary>
    /// Turns the path of each side whose player appears in eliminatedPlayers to its inactive
    /// material. An empty array changes nothing.
    /// </summary>
    public void DimPath(int[] eliminatedPlayers)
    {
        bool homeLoser = false;
        bool awayLoser = false;
        for (int i = 0; i < eliminatedPlayers.Length; i++)
        {
            if(_match.HomePlayer == eliminatedPlayers[i])
            {
                homeLoser = true;
            }

            if (_match.AwayPlayer == eliminatedPlayers[i])
            {
                awayLoser = true;
            }
        }

        if(homeLoser == true)
        {
            TournamentPlayer home = GetComponentInParent<TournamentController>().GetTournamentPlayer(_match.HomePlayer);
            _leftPath.material = home.PlayerColors.PlayerInactiveColor;
        }

        if(awayLoser == true)
        {

            TournamentPlayer away = GetComponentInParent<TournamentController>().GetTournamentPlayer(_match.AwayPlayer);
            _rightPath.material = away.PlayerColors.PlayerInactiveColor;
        }
        //both have lost
        if (homeLoser == true && awayLoser == true)
        {
            if (_matchIconGO != null)
            {
                _matchIconGO.GetComponent<SpriteRenderer>().color = new Color(0.4f, 0.4f, 0.4f, 1f);
            }
        }

    }

}
