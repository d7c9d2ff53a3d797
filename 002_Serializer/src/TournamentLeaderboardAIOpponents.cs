/*
 * Asset holding named AI opponents, each with a curve of score over its lifetime, along with an
 * id, a round limit and an update interval for the leaderboard. It can also pick one opponent's
 * name at random.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "TournamentLeaderboardAIs", menuName = "GameData/TournamentLeaderboardAIOpponents")]
[System.Serializable]
public class TournamentLeaderboardAIOpponents : ScriptableObject
{
    [System.Serializable]
    public class LeaderboardAIOpponent
    {
        public string name;
        public AnimationCurve scoreOverLifetime;
    }

    [SerializeField] private List<LeaderboardAIOpponent> _opponents;
    [SerializeField] private string _id = "preseason3";
    [SerializeField] private int _maxRounds = 100;
    [SerializeField] private int _updateEveryThisRound = 3;

    public string Id => _id;
    public int MaxRounds => _maxRounds;
    public int AIUpdatesEveryThisRound => _updateEveryThisRound;
    public List<LeaderboardAIOpponent> Opponents => _opponents;

    /// <summary>
    /// The name of one of the opponents, picked at random (the league's next opponent).
    /// </summary>
    public string GetRandomAIOpponentName()
    {
        // Integer Random.Range excludes its upper bound, so the index runs from 0 to Count - 1. An
        // empty list makes the indexer throw.
        return _opponents[Random.Range(0, _opponents.Count)].name;
    }
}
