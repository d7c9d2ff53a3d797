using UnityEngine;

[CreateAssetMenu(fileName = "TournamentData", menuName = "GameData/TournamentData")]
[System.Serializable]
public class TournamentData : ScriptableObject
{
    /// <summary>
    /// Serialized default; the value saved in each asset overrides it.
    /// </summary>
    [SerializeField] private string _id = "Season2";
    /// <summary>
    /// The rounds of one tournament: winning the last (round MaxRounds - 1, counted from 0) wins it.
    /// </summary>
    [SerializeField] private int _maxRounds = 5;
    public string Id => _id;
    public int MaxRounds => _maxRounds;
}
