using UnityEngine;

[CreateAssetMenu(fileName = "TournamentData", menuName = "GameData/TournamentData")]
[System.Serializable]
public class TournamentData : ScriptableObject
{
    /// <summary>
    /// Serialized default; the value saved in each asset overrides it.
    /// </summary>
    [SerializeField] private string _id = "Season2";
    public string Id => _id;
}
