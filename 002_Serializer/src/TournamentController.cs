/*
 * Runs a single-elimination tournament: it builds a binary tree of matches and players, saves that
 * state into the player data, and resolves the last played match when the tournament screen is
 * shown again. StartRound saves a P2 win as the pending result before the game scene loads.
 * ShowTournament later reads that pending result, awards wins, rank points and prize points, then
 * advances or restarts the tournament and redraws the bracket. Matches and players are shared
 * through _matches and two ID-keyed dictionaries, which every lookup, save and visual pass reads.
 * Round 1 holds the first matches and round _rounds holds the final.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DorveVel;

public class TournamentController : MonoBehaviour 
{
    [SerializeField]
    [Header("Bracket Variables")]
    private float _bracketHeight;
    [SerializeField]
    private float _bottomBracketStartHeight;
    [SerializeField]
    private float _upperBracketStartHeight;
    [SerializeField]
    private float _bracketWidth;

    [SerializeField]
    private Material _bracketMaterial;
    [SerializeField]
    private Material _winMaterial;
    [SerializeField]
    private Material _loseMaterial;

    [SerializeField]
    private Camera _bracketCamera;

    [SerializeField]
    [Header("Tournament Player Variables")]
    private Sprite[] _playerIcons;
    [SerializeField]
    private PlayerIconEntry[] _playerIconEntries;
    [SerializeField]
    private Sprite _backgroundIcon;
    [SerializeField]
    private Sprite _border;

    [SerializeField]
    [Header("Bracket Line Colors")]
    private Material _defaultLineColor;

    [SerializeField]
    [Header("Tournament Variables")]
    int _rounds = 5;
    int _totalPlayers;
    float _totalMatches;
    /// <summary>
    /// 1-based round the human plays next. It is written to the player data by SaveTournament and
    /// read back in ShowTournament.
    /// </summary>
    int _currentRound = 1;
    /// <summary>
    /// Human slots still to be handed out. CreateTournamentPlayers decrements it each time it
    /// places a human.
    /// </summary>
    int _humanPlayers = 1;

    [SerializeField]
    private TournamentPlayerColors[] _tournamentPlayerColorsSets;


    public delegate void DoOnTournamentBracketsUpdate(TournamentMatch[] matches);
    /// <summary>
    /// Starts with an empty handler so raising the event never meets a null delegate when nothing
    /// has subscribed.
    /// </summary>
    public static event DoOnTournamentBracketsUpdate OnTournamentBracketsUpdated = (TournamentMatch[] matches) => { };

    List<TournamentPlayer> _tournamentPlayers = new List<TournamentPlayer>();

    string[] _playerNames = { "Player" };

    /// <summary>
    /// A CPU player takes a random name from this list, so two CPU players can share a name.
    /// </summary>
    string[] _cpuNames = { "Nova Bot", "Pixel Bot","Comet Bot", "Rocket Bot", "Turbo Bot",
                            "Bolt Bot", "Spark Bot", "Echo Bot","Blaze Bot", "Orbit Bot",
                            "Zephyr Bot", "Flash Bot", "Quartz Bot","Dash Bot", "Vortex Bot", "Ace Bot"};

    /// <summary>
    /// All matches in creation order: the final first, then each lower round in turn. List order
    /// therefore matches ascending MatchID.
    /// </summary>
    List<TournamentMatch> _matches = new List<TournamentMatch>();
    /// <summary>
    /// The same matches keyed by MatchID. NextMatch, LeftQualifyingMatch and RightQualifyingMatch
    /// hold IDs that are resolved through this map.
    /// </summary>
    Dictionary<int, TournamentMatch> _matchesDict = new Dictionary<int, TournamentMatch>();
    /// <summary>
    /// Players keyed by TournamentPlayerID. The HomePlayer, AwayPlayer and Winner fields of a match
    /// hold these IDs, with -1 for a slot that is still empty.
    /// </summary>
    Dictionary<int, TournamentPlayer> _playersDict = new Dictionary<int, TournamentPlayer>();

    [Header("Tournament Graphics")]
    [SerializeField]
    private Sprite _trophyGraphic;

    [SerializeField]
    public GameObject IconParticleGlow;
    [SerializeField]
    public GameObject IconParticleEffect;

    // Point booster
    private float PointBoosterBonusMultiplier
    {
        // Evaluated on every access, so it follows the booster state at that moment. With no
        // Points booster it is 1, and prize amounts stay unscaled.
        get
        {
            // Add bonus if point booster is active
            if (SingletonBase<BoosterManager>.Instance.GetActiveBooster() == Boosters.Points)
            {
                return SingletonBase<DDDatabase>.Instance.AdData.PointBoosterMultiplier;
            }
            else
            {
                return 1;
            }
        }
    }


    [Header("Components")]
    [SerializeField]
    private TournamentCamera _tournamentCamera;

    [SerializeField]
    private Sprite _activeMatchIcon;

    [SerializeField]
    private Sprite _inactiveMatchIcon;

    /// <summary>
    /// Set once the first ShowTournament has loaded or built the tournament. Later calls skip the
    /// resolution and only resume counters, animate the camera and update the AI level.
    /// </summary>
    bool _isInitialized;

    /// <summary>
    /// Shows the tournament graphics and updates visuals based on current tournament data.
    /// Creates a new tournament if none exist.
    /// </summary>
    public void ShowTournament()
    {
        // Counters are held first. The None-result, new-tournament and already-initialized
        // branches below each send ResumeCounters.
        DDSportsEventManager.AddSportsEvent(DDSportsEvents.HoldCounters);

        if (_isInitialized == false)
        {
            Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
            // The saved round is taken before anything is loaded, so every branch below works from
            // the stored value.
            _currentRound = playerData.tournamentRound;

            //DO NOT CREATE NEW TOURNAMENT RESOLVE LAST MATCH AND SHOW LOST POINTS
            if (playerData.tournamentRound > 0 && playerData.tournamentMatchData.Length > 1 && playerData.tournamentPlayerData.Length > 1)
            {
                // A saved tournament is resumed only when the round is positive and both saved
                // arrays hold more than one entry; otherwise the else branch starts fresh. Loading
                // appends to _matches and the dictionaries, which are still empty because this
                // block runs once per instance.
                LoadTournamentData(playerData.tournamentRound, playerData.tournamentMatchData, playerData.tournamentPlayerData);

                // StartRound sets this before a match. None means nothing is waiting to be
                // resolved, so the loaded bracket is only drawn.
                switch ((TournamentMatchResult)playerData.pendingTournamentMatchResult)
                {
                    case TournamentMatchResult.None:
                        CreateTournamentBrackets();
                        DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters);
                        break;
                    case TournamentMatchResult.P1Won:
                        //UPDATE WINS
                        SingletonBase<TournamentRankManager>.Instance.UpdateWins(1);

                        TournamentPointsGainedDialog pointsDialog = null;

                        //TOURNAMENT WON
                        if (_currentRound >= _rounds)
                        {
                            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, _currentRound);

                            //UPDATE TROPHIES
                            SingletonBase<TournamentRankManager>.Instance.UpdateTrophies(1);

                            //UPDATE RANK POINTS
                            SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(200);

                            //UPDATE TOURNAMENT CHIPS
                            SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints((int)(1000 * PointBoosterBonusMultiplier));

                            TournamentWonDialog tournamentwonDialog = SingletonBase<DialogManager>.Instance.GetDialog<TournamentWonDialog>();
                            tournamentwonDialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("tournament_won_1"), SingletonBase<LocalizationManager>.Instance.GetString("tournament_won_2"));

                            // Show points dialog
                            pointsDialog = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

                            Dictionary<string, int> dict = new Dictionary<string, int>();

                            // The "tournament cleared" share makes the dialog lines add up to the
                            // 1000 paid: points = 1000 - 10 - r*10 - (r*100 - r*10) = 990 - r*100.
                            // For r = 5 that is 490, and 10 + 50 + 450 + 490 = 1000.
                            int points = 1000;

                            points -= 10;

                            points -= _currentRound * 10;
                            points -= _currentRound * 100 - _currentRound * 10;

                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), _currentRound * 10);
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("victory_bonus"), _currentRound * 100 - _currentRound * 10);
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("tournament_cleared"), points);

                            // Shows only the extra from the booster. For example, a multiplier of
                            // 1.5 gives (int)1500 - 1000 = 500, matching the amount paid above.
                            if (PointBoosterBonusMultiplier > 1)
                            {
                                dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("booster_bonus"), (int)(1000 * PointBoosterBonusMultiplier) - 1000);
                            }

                            // The third argument equals the 200 rank points awarded above.
                            pointsDialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), dict, 200);

                            // TOURNAMENT WON - show current trophy amount

                            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.TournamentWon, SingletonBase<TournamentRankManager>.Instance.GetLifetimeTrophies());

                            playerData.pendingTournamentMatchResult = 0;
                            // CreateNewTournament resets to round 1, rebuilds matches, players and
                            // brackets, and saves, so the next show begins a new bracket.
                            CreateNewTournament();
                        }
                        else
                        {
                            // On a non-final win, the human's match and every CPU-only match of
                            // this round get a winner before the round advances.
                            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, _currentRound);

                            //RESOLVE WINNERS
                            ResolveWinnersForRound(_currentRound);

                            //UPDATE RANK POINTS
                            SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(_currentRound * 10 * 2);

                            //UPDATE TOURNAMENT CHIPS
                            SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints((int)((10 + _currentRound * 100) * PointBoosterBonusMultiplier));

                            // Show points dialog
                            pointsDialog = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

                            // The lines add up to the prize paid: 10 + r*10 + (r*100 - r*10) = 10
                            // + r*100. For r = 2 that is 10 + 20 + 180 = 210, alongside r*20 = 40
                            // rank points.
                            Dictionary<string, int> dict = new Dictionary<string, int>();
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), _currentRound * 10);
                            dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("victory_bonus"), _currentRound * 100 - _currentRound * 10);

                            if (PointBoosterBonusMultiplier > 1)
                            {
                                // The booster line is the scaled prize minus the unscaled one,
                                // truncated like the payout.
                                dict.Add(SingletonBase<LocalizationManager>.Instance.GetString("booster_bonus"), (int)((10 + _currentRound * 100) * PointBoosterBonusMultiplier) - (10 + _currentRound * 100));
                            }

                            // The third argument equals the r*20 rank points awarded above.
                            pointsDialog.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), dict, _currentRound * 10 * 2);

                            //INCREMENT ROUND
                            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, _currentRound);

                            // Incrementing before SaveTournament stores the new round, so the next
                            // show resumes there. The bracket is then drawn from the updated
                            // winners.
                            _currentRound++;

                            // Cleared before the save so this win is not applied again when the
                            // screen is next shown.
                            playerData.pendingTournamentMatchResult = 0;

                            SaveTournament();

                            CreateTournamentBrackets();
                        }

                        break;

                    case TournamentMatchResult.P2Won:
                        // A loss gives no rank points and a consolation prize of (10 + r*10) times
                        // the booster; r = 3 gives 40. The tournament then restarts at round 1.
                        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundLost, _currentRound);

                        //UPDATE RANK POINTS

                        SingletonBase<TournamentRankManager>.Instance.UpdateRankPoints(0);

                        //UPDATE TOURNAMENT CHIPS

                        SingletonBase<TournamentPrizeManager>.Instance.UpdatePoints((int)((10 + _currentRound * 10) * PointBoosterBonusMultiplier));


                        TournamentPointsGainedDialog pointsDialog2 = SingletonBase<DialogManager>.Instance.GetDialog<TournamentPointsGainedDialog>();

                        Dictionary<string, int> dict2 = new Dictionary<string, int>();
                        dict2.Add(SingletonBase<LocalizationManager>.Instance.GetString("base_points"), 10);
                        dict2.Add(SingletonBase<LocalizationManager>.Instance.GetString("round_bonus"), _currentRound * 10);

                        if (PointBoosterBonusMultiplier > 1)
                        {
                            dict2.Add(SingletonBase<LocalizationManager>.Instance.GetString("booster_bonus"), (int)((10 + _currentRound * 10) * PointBoosterBonusMultiplier) - (10 + _currentRound * 10));
                        }

                        // The third argument matches the zero rank points awarded for a loss.
                        pointsDialog2.Show(SingletonBase<LocalizationManager>.Instance.GetString("star_points_gained"), dict2, 0);

                        //CREATE NEW TOURNAMENT
                        CreateNewTournament();
                        break;
                }
                // Runs after every resolution branch, including a restart. It refreshes the paths
                // and dims every player who has lost a match.
                UpdateVisuals();
                DimLosingPlayers();
            }
            else
            {
                //CREATE NEW TOURNAMENT
                CreateNewTournament();
                UpdateVisuals();

                DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters);
            }

            // Saves the player data once more, keeping the changes made in the branches above.
            SingletonBase<GameManager>.Instance.SaveGame();

            _isInitialized = true;
        }
        else
        {
            DDSportsEventManager.AddSportsEvent(DDSportsEvents.ResumeCounters);
        }

        //ANIMATE CAMERA IN
        _tournamentCamera.AnimateTournamentCameraIN();

        // Update ai level
        int trophies = SingletonBase<TournamentRankManager>.Instance.GetSeasonTrophies();
        // Drops with later rounds and more season trophies: 2000 - (round/5)*1000 - 25*trophies.
        // Round 3 with 10 trophies gives 2000 - 600 - 250 = 1150. The divisor is the literal 5,
        // not _rounds.
        SingletonBase<GameManager>.Instance.PlayerData.AIDifficultyTournament = (int)(2000 - ((float)_currentRound / 5f) * 1000) - (25 * trophies);
        // Clamped at 0. For example, round 5 with 41 trophies would otherwise give -25.
        if (SingletonBase<GameManager>.Instance.PlayerData.AIDifficultyTournament < 0)
        {
            SingletonBase<GameManager>.Instance.PlayerData.AIDifficultyTournament = 0;
        }
    }

    /// <summary>
    /// Hides the tournament graphics.
    /// </summary>
    public void HideTournament()
    {
        //ANIMATE CAMERA OUT
        _tournamentCamera.AnimateTournamentCameraOUT();
    }

    /// <summary>
    /// Starts the match for current round based on the match data.
    /// </summary>
    public void StartRound()
    {
        // Level choices for the random pick; the trailing numbers count entries.
        LevelID[] finalLevels = new LevelID[]
            {
                LevelID.soccerfield, //1
                LevelID.gap, //2
                LevelID.playfield, //3
                LevelID.pinball, //4
                LevelID.bumperfields, //5
                LevelID.goggles, //6
                LevelID.tunnel, //7
                LevelID.infinity, //8
                LevelID.platform //9
            };

        SingletonBase<GameManager>.Instance.selectedGameMode = Utils.GameMode.Tournament;

        GameManager.MatchSettings m = SingletonBase<GameManager>.Instance.matchSettings;
        m.gameMode = Utils.GameMode.Tournament;
        m.level = (int)finalLevels[UnityEngine.Random.Range(0, finalLevels.Length - 1)];
        m.p1Car = 5;
        m.p2Car = 5;
        m.ballScale = 1;
        // The tournament opponent always runs on AI in slot 2.
        m.p1AIOn = false; // Human player always p1
        m.p2AIOn = true;

        // Skin names join the color with the enum name. For example, "Red" gives "RedformulaSkin",
        // and the same name is used for body, helmet and tyre.
        string skinColor = GetAISkin();
        m.aiSkinBody = skinColor + CarID.formula.ToString() + "Skin";
        m.aiSkinHelmet = skinColor + CarID.formula.ToString() + "Skin";
        m.aiSkinTyre = skinColor + CarID.formula.ToString() + "Skin";

        // Each round from 1 to 5 has a fixed level; any other round number falls back to the
        // soccer field.
        switch (_currentRound)
        {
            case 1:
                m.level = (int)LevelID.soccerfield;
                break;
            case 2:

                m.level = 52;
                break;
            case 3:
                m.level = (int)LevelID.gap;
                break;
            case 4:
                m.level = (int)LevelID.platform;
                break;
            case 5:
                m.level = (int)LevelID.pinball;
                break;
            default:
                m.level = (int)LevelID.soccerfield;
                break;
        }            

        // Disable events
        if (PlayerPrefs.GetInt("RandomObjectsEnabled") > 0)
        {
            // Positive values are switched to -1. A key holding 0, which GetInt returns for a
            // missing key, is left unchanged.
            PlayerPrefs.SetInt("RandomObjectsEnabled", -1);
        }
        if (PlayerPrefs.GetInt("ContinousMatchesEnabled") < 0)
        {
            // This one is raised to 1, and only from a negative value; 0 stays as it is.
            PlayerPrefs.SetInt("ContinousMatchesEnabled", 1);
        }
        if (PlayerPrefs.GetInt("SpecialBallsEnabled") > 0)
        {
            PlayerPrefs.SetInt("SpecialBallsEnabled", -1);
        }

        SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartSuperSoccerTournament1P, new Dictionary<string, string> { { "level", "Random" } });


        //SET LAST RESULT TO P1 LOSE BEFORE JUMPING INTO GAME
        SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = (int)TournamentMatchResult.P2Won;
        // The pending result is a P2 win when saved, so the stored state counts the round as lost
        // unless that value is overwritten before the next ShowTournament.
        SaveTournament();

        SingletonBase<SceneController>.Instance.LoadScene("Game");
    }

    /// <summary>
    /// Selects ai magnet color based on the next tournament match
    /// </summary>
    string GetAISkin()
    {
        // Returned unchanged when no human player is in the dictionary.
        string skinColor = "Red";

        TournamentPlayer humanPlayer = null;
        // The human is found by player type, not by ID or slot.
        foreach (var playerPair in _playersDict)
        {
            if (playerPair.Value.PlayerType == TournamentPlayerType.Human)
            {
                humanPlayer = playerPair.Value;
                break;
            }
        }

        if (humanPlayer == null) return skinColor;


        TournamentPlayer opponent = null;
        for (int i = 0; i < _matches.Count; i++)
        {
            if (_matches[i].HomePlayer == humanPlayer.TournamentPlayerID || 
                _matches[i].AwayPlayer == humanPlayer.TournamentPlayerID)
            {
                // A Winner of -1 marks the human's match that has not been played yet.
                if (_matches[i].Winner == -1)
                {
                    TournamentPlayer home = _playersDict[_matches[i].HomePlayer];
                    TournamentPlayer away = _playersDict[_matches[i].AwayPlayer];
                    // The opponent is whichever side is not Human.
                    opponent = home.PlayerType == TournamentPlayerType.Human ? away : home;

                    break;
                }                
            }
        }

        // The opponent's PlayerIconID indexes _playerIconEntries, the array CPU icons are drawn
        // from, and that entry's SkinID becomes the color.
        skinColor = _playerIconEntries[opponent.PlayerIconID].SkinID;

        return skinColor;
    }

    /// <summary>
    /// Starts a new tournament.
    /// </summary>
    private void CreateNewTournament()
    {
        // Cleared first so a pending result from the old tournament is never applied to the new
        // one.
        SingletonBase<GameManager>.Instance.PlayerData.pendingTournamentMatchResult = 0;

        _tournamentPlayers.Clear();
        _playersDict.Clear();
        _matches.Clear();
        _matchesDict.Clear();
        _currentRound = 1;        


        // Resets LastChanceUsed to 0 for the new tournament.
        SingletonBase<GameManager>.Instance.PlayerData.LastChanceUsed = 0;

        SingletonBase<BoosterManager>.Instance.ShowBoosterPopups(false);

        // Order matters: CreateTournamentPlayers reads the round-1 matches made by CreateMatches,
        // and CreateTournamentBrackets draws both.
        CreateMatches();
        CreateTournamentPlayers();
        CreateTournamentBrackets();

        // Saved at once so the new bracket persists even if no match is played.
        SaveTournament();

        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, _currentRound);
    }



    private void UpdateVisuals()
    {
        // Collects BracketPath components under every bracket object created so far.
        BracketPath[] tournamentBracketPaths = GetComponentsInChildren<BracketPath>();

        for (int i = 0; i < tournamentBracketPaths.Length; i++)
        {
            tournamentBracketPaths[i].UpdateVisuals();
        }
    }

    /// <summary>
    /// Rebuilds matches and players from saved data. Sprites and color sets are not stored; they
    /// are looked up again from the saved icon and color IDs.
    /// </summary>
    private void LoadTournamentData(int round, TournamentMatchData[] matchData, TournamentPlayerData[] playerData)
    {
        _currentRound = round;

        for (int i = 0; i < matchData.Length; i++)
        {
            TournamentMatchData data = matchData[i];

            //BUILD MATCH
            TournamentMatch match = new TournamentMatch(
                data.MatchID,
                data.Round,
                data.NextMatch,
                data.LeftQualifyingMatch,
                data.RightQualifyingMatch,
                data.HomePlayer,
                data.AwayPlayer,
                data.Winner,
                this);

            _matches.Add(match);
            // Dictionary.Add throws if the saved data repeats a MatchID, and the same holds for
            // player IDs below.
            _matchesDict.Add(match.MatchID, match);
        }

        for (int i = 0; i < playerData.Length; i++)
        {
            TournamentPlayerData data = playerData[i];


            // Humans get _playerIcons[0] whatever icon ID was stored; CPUs index
            // _playerIconEntries.
            Sprite playerIcon = GetPlayerIcon((TournamentPlayerType)data.TournamentPlayerType, data.PlayerIconID);
            Sprite backgroundIcon = GetBackgroundIcon();
            Sprite border = GetBorder();

            //BUILD PLAYER
            TournamentPlayer player = new TournamentPlayer(
                data.TournamentPlayerID,
                data.TournamentPlayerName,
                (TournamentPlayerType)data.TournamentPlayerType,
                playerIcon,
                data.PlayerIconID,
                backgroundIcon,
                border,
                GetTournamentPlayerColorSet(data.PlayerColorID),
                data.PlayerColorID);

            _playersDict.Add(player.TournamentPlayerID, player);
        }
    }



    /// <summary>
    /// Creates a full match tree for the required rounds
    /// </summary>
    private void CreateMatches()
    {
        // The root is the final: ID 0, round _rounds, no next match, with qualifiers, players and
        // winner all -1.
        TournamentMatch match = new TournamentMatch(0, _rounds, -1, -1, -1, -1, -1, -1, this);
        _matches.Add(match);

        // The root's children start at ID 1, one round lower.
        CreateMatch(new TournamentMatch[] { match }, 1, _rounds - 1);

        //BUILD DICTIONARIES
        for (int i = 0; i < _matches.Count; i++)
        {
            _matchesDict.Add(_matches[i].MatchID, _matches[i]);
        }
    }

    /// <summary>
    /// Recursively creates all matches
    /// </summary>
    private void CreateMatch(TournamentMatch[] parentMatches, int matchID, int round)
    {
        // Builds one round per call: each parent, in order, gets two children with consecutive
        // IDs. IDs therefore run breadth-first and the children of match k are 2k+1 and 2k+2. With
        // 5 rounds, round 4 holds IDs 1–2, round 3 holds 3–6, round 2 holds 7–14 and round 1 holds
        // 15–30.
        List<TournamentMatch> matchChildren = new List<TournamentMatch>();

        for (int i = 0; i < parentMatches.Length; i++)
        {
            TournamentMatch parentMatch = parentMatches[i];

            TournamentMatch match1 = new TournamentMatch(matchID, round, parentMatch.MatchID, -1, -1, -1, -1, -1, this);
            TournamentMatch match2 = new TournamentMatch(matchID + 1, round, parentMatch.MatchID, -1, -1, -1, -1, -1, this);

            // The parent stores its children's IDs, and each child stores the parent's ID as
            // NextMatch, linking the tree both ways.
            parentMatch.LeftQualifyingMatch = match1.MatchID;
            parentMatch.RightQualifyingMatch = match2.MatchID;

            matchChildren.Add(match1);
            matchChildren.Add(match2);

            _matches.Add(match1);
            _matches.Add(match2);

            matchID += 2;
        }

        // Recursion stops once round 1 has been built.
        if (round > 1)
        {
            CreateMatch(matchChildren.ToArray(), matchID, round - 1);
        }
    }

    
    private void CreateTournamentPlayers()
    {
        // Players are placed only in round-1 matches; slots in later rounds stay -1 here.
        TournamentMatch[] matches = GetMatchesForTheRound(1);

        // IDs run home then away per match in ascending match order. With 5 rounds, the 16
        // first-round matches get players 0–31, and the single human is player 0, home in match
        // 15.
        int playerID = 0;
        for (int i = 0; i < matches.Length; i++)
        {
            TournamentMatch match = matches[i];

            TournamentPlayer player1;
            TournamentPlayer player2;

            // The human uses _playerIcons[0] and color set 0. Each CPU draws a random entry from
            // _playerIconEntries and uses color set 1.
            if (_humanPlayers > 0)
            {
                //Add human player type to the match
                int playerIconID = 0;
                int playerColorSetID = 0;
                player1 = new TournamentPlayer(playerID, _playerNames[0], TournamentPlayerType.Human, _playerIcons[playerIconID], playerIconID, GetBackgroundIcon(), GetBorder(), _tournamentPlayerColorsSets[playerColorSetID], playerColorSetID);

                _humanPlayers--;
                playerID++;
            }
            else
            {
                //Add cpu player type to the match

                int playerIconID = UnityEngine.Random.Range(0, _playerIconEntries.Length);
                int playerColorSetID = 1;

                player1 = new TournamentPlayer(playerID, _cpuNames[UnityEngine.Random.Range(0, _cpuNames.Length - 1)], TournamentPlayerType.CPU, _playerIconEntries[playerIconID].PlayerIcon, playerIconID, GetBackgroundIcon(), GetBorder(), _tournamentPlayerColorsSets[playerColorSetID], playerColorSetID);

                playerID++;
            }

            if (_humanPlayers > 0)
            {
                //Add human player type to the match
                int playerIconID = 0;
                int playerColorSetID = 0;
                player2 = new TournamentPlayer(playerID, _playerNames[0], TournamentPlayerType.Human, _playerIcons[playerIconID], playerIconID, GetBackgroundIcon(), GetBorder(), _tournamentPlayerColorsSets[playerColorSetID], playerColorSetID);

                _humanPlayers--;
                playerID++;
            }
            else
            {
                //Add cpu player type to the match

                int playerIconID = UnityEngine.Random.Range(0, _playerIconEntries.Length);
                int playerColorSetID = 1;

                player2 = new TournamentPlayer(playerID, _cpuNames[UnityEngine.Random.Range(0, _cpuNames.Length - 1)], TournamentPlayerType.CPU, _playerIconEntries[playerIconID].PlayerIcon, playerIconID, GetBackgroundIcon(), GetBorder(), _tournamentPlayerColorsSets[playerColorSetID], playerColorSetID);

                playerID++;
            }

            // Matches refer to players only by ID; the player objects live in _playersDict.
            match.HomePlayer = player1.TournamentPlayerID;
            match.AwayPlayer = player2.TournamentPlayerID;

            _playersDict.Add(player1.TournamentPlayerID, player1);
            _playersDict.Add(player2.TournamentPlayerID, player2);
        }
    }

    /// <summary>
    /// Creates the actual tournament bracket graphics.
    /// </summary>
    private void CreateTournamentBrackets()
    {
        // Each call adds a new child object named "bracket"; earlier bracket objects are not
        // removed here.
        GameObject bracketObject = new GameObject("bracket");
        bracketObject.transform.parent = transform;
        TournamentBracket bracket = bracketObject.AddComponent<TournamentBracket>();
        bracket.SetPlayerEffects(IconParticleGlow, IconParticleEffect);

        bracket.InitBracket(_matches.ToArray(), _bracketMaterial, _activeMatchIcon, _inactiveMatchIcon, _bracketCamera, _trophyGraphic);

        // The effect objects handed to the bracket are replaced by the ones it returns.
        IconParticleEffect = bracket.GetEffect1();
        IconParticleGlow = bracket.GetEffect2();
    }

    /// <summary>
    /// Resolves a winner for all matches of chosen round
    /// </summary>
    private void ResolveWinnersForRound(int round)
    {
        List<TournamentMatch> matchList = new List<TournamentMatch>();

        for (int i = 0; i < _matches.Count; i++)
        {
            if (_matches[i].Round == round)
            {
                matchList.Add(_matches[i]);
            }
        }

        for (int i = 0; i < matchList.Count; i++)
        {
            TournamentMatch match = matchList[i];
            TournamentPlayer home = GetTournamentPlayer(match.HomePlayer);
            TournamentPlayer away = GetTournamentPlayer(match.AwayPlayer);
            TournamentMatch nextMatch = GetMatch(match.NextMatch);

            // Matches missing a player get no winner, but their next match is still asked to
            // update.
            if (home != null && away != null)
            {
                // The human always wins here, because this runs only after the human's match was
                // recorded as won.
                if (home.PlayerType == TournamentPlayerType.Human)
                {
                    match.Winner = home.TournamentPlayerID;
                }
                else if (away.PlayerType == TournamentPlayerType.Human)
                {
                    match.Winner = away.TournamentPlayerID;
                }
                else
                {
                    //Only cpu vs cpu, select winner randomly
                    float result = UnityEngine.Random.Range(0f,1f);
                    // Coin flip: a draw below 0.5 picks home.
                    match.Winner = result < 0.5f ? home.TournamentPlayerID : away.TournamentPlayerID;
                }
            }

            // The final has NextMatch -1, so GetMatch returns null and no update is made.
            if (nextMatch != null)
            {
                nextMatch.UpdateMatchPlayers();
            }
        }
    }

    /// <summary>
    /// Dims the icons and bracket paths of players who have lost a match.
    /// </summary>
    private void DimLosingPlayers()
    {
        // A HashSet keeps each losing player once, even one reported by several matches.
        HashSet<int> losingPlayerIDs = new HashSet<int>();

        for (int i = 0; i < _matches.Count; i++)
        {
            int playerID = _matches[i].GetLoser();

            // Values of -1 or less mean no loser and are skipped.
            if (playerID > -1)
            {
                losingPlayerIDs.Add(playerID);
            }
        }

        int[] ids = new int[losingPlayerIDs.Count];
        losingPlayerIDs.CopyTo(ids);

        // An icon is dimmed when its player ID is among the losers.
        var icons = GetComponentsInChildren<TournamentPlayerIcon>();

        for (int i = 0; i < icons.Length; i++)
        {
            for (int j = 0; j < ids.Length; j++)
            {
                if (icons[i].TournamentPlayerID == ids[j])
                {
                    icons[i].DimIcon();
                    break;
                }
            }
        }

        var paths = GetComponentsInChildren<BracketPath>();

        for (int i = 0; i < paths.Length; i++)
        {
            // Each path receives the full list of losing IDs.
            paths[i].DimPath(ids);
        }
    }

    private void PrintMatchesToConsole()
    {
        for (int i = 0; i < _matches.Count; i++)
        {
            // Dumps every match to the log in orange.
            Debug.Log(_matches[i].ToString().ToColored("orange"));
        }
    }

    private void PrintMatchesToConsole(int round)
    {
        List<TournamentMatch> matchList = new List<TournamentMatch>();

        for (int i = 0; i < _matches.Count; i++)
        {
            if (round == _matches[i].Round)
            {
                matchList.Add(_matches[i]);
            }
        }

        for (int i = 0; i < matchList.Count; i++)
        {
            Debug.Log(matchList[i].ToString().ToColored("orange"));
        }

        // An empty log line separates successive round dumps.
        Debug.Log(string.Empty);
    }

    /// <summary>
    /// Returns all matches for the selected round
    /// </summary>
    private TournamentMatch[] GetMatchesForTheRound(int round)
    {
        // The result keeps _matches order, so matches come out in ascending ID.
        List<TournamentMatch> matchesForRound = new List<TournamentMatch>();

        for (int i = 0; i < _matches.Count; i++)
        {
            if (_matches[i].Round == round)
            {
                matchesForRound.Add(_matches[i]);
            }
        }

        return matchesForRound.ToArray();
    }

    /// <summary>
    /// Returns null for unknown IDs, including the -1 of an empty slot.
    /// </summary>
    public TournamentPlayer GetTournamentPlayer(int playerID)
    {
        if (_playersDict.ContainsKey(playerID))
        {
            return _playersDict[playerID];
        }

        return null;
    }

    public TournamentMatch GetMatch(int matchID)
    {
        if (_matchesDict.ContainsKey(matchID))
        {
            return _matchesDict[matchID];
        }

        return null;
    }

    public Sprite GetBorder()
    {
        return _border;
    }

    public Sprite GetBackgroundIcon()
    {
        return _backgroundIcon;
    }

    /// <summary>
    /// Mirrors the icon choice at creation, so saved players get back the same sprite.
    /// </summary>
    public Sprite GetPlayerIcon(TournamentPlayerType playerType, int iconID)
    {
        if (playerType == TournamentPlayerType.Human)
        {
            return _playerIcons[0];
        }
        else
        {
            return _playerIconEntries[iconID].PlayerIcon;
        }
    }

    public int GetRandomPlayerIconID()
    {
        return UnityEngine.Random.Range(0, _playerIcons.Length - 1);
    }

    /// <summary>
    /// colorSetID indexes the serialized array directly, so saved IDs must stay within its length.
    /// </summary>
    public TournamentPlayerColors GetTournamentPlayerColorSet(int colorSetID)
    {
        return _tournamentPlayerColorsSets[colorSetID];
    }

    public TournamentMatchData[] GetTournamentMatchData()
    {
        // The TournamentMatchData constructor takes ID, NextMatch, Left, Right, Round, then
        // players and winner. TournamentMatch takes Round second, so the two orders must stay in
        // step with LoadTournamentData.
        List<TournamentMatchData> matchesList = new List<TournamentMatchData>(_matches.Count);

        for (int i = 0; i < _matches.Count; i++)
        {
            TournamentMatch match = _matches[i];

            TournamentMatchData matchData = new TournamentMatchData(match.MatchID,
                match.NextMatch,
                match.LeftQualifyingMatch,
                match.RightQualifyingMatch,
                match.Round,
                match.HomePlayer,
                match.AwayPlayer,
                match.Winner);

            matchesList.Add(matchData);
        }

        return matchesList.ToArray();
    }

    public TournamentPlayerData[] GetTournamentPlayerData()
    {
        // Only ID, name, type as an int, and the icon and color IDs are stored per player.
        List<TournamentPlayerData> playerList = new List<TournamentPlayerData>(_playersDict.Count);

        foreach (int key in _playersDict.Keys)
        {
            TournamentPlayer player = _playersDict[key];

            TournamentPlayerData playerData = new TournamentPlayerData(player.TournamentPlayerID,
                player.PlayerName,
                (int)player.PlayerType,
                player.PlayerIconID,
                player.PlayerColorSetID);

            playerList.Add(playerData);
        }

        return playerList.ToArray();
    }

    /// <summary>
    /// Writes the current round, matches and players into the shared player data and saves the
    /// game. pendingTournamentMatchResult is saved with whatever value it held before the call.
    /// </summary>
    public void SaveTournament()
    {
        Serializer.PlayerDataObject playerData = SingletonBase<GameManager>.Instance.PlayerData;
        playerData.tournamentRound = _currentRound;
        playerData.tournamentMatchData = GetTournamentMatchData();
        playerData.tournamentPlayerData = GetTournamentPlayerData();

        SingletonBase<GameManager>.Instance.SaveGame();
    }

    /// <summary>
    /// Returns the 1-based round the human plays next.
    /// </summary>
    public int RoundNumber()
    {
        return _currentRound;
    }

}
