/*
 * Caches this object's first three children as season-end panels, in child order, and on Start
 * reads the old and new rank, season number and stars from LeagueManager.
 */
using UnityEngine;

public class SeasonEndScript : MonoBehaviour {

    GameObject _hasEnded;
    GameObject _newRank;
    GameObject _rewards;

    int oldSeasonNumber;
    int newSeasonNumber;
    int oldStars;
    int newStars;

    LeagueManager.Ranks oldRank;
    LeagueManager.Ranks newRank;

	void Start () {

        _hasEnded = transform.GetChild(0).gameObject;
        _newRank = transform.GetChild(1).gameObject;
        _rewards = transform.GetChild(2).gameObject;

        // The out values land in fields, so they are only filled once Start has run.
        LeagueManager.Instance.GetSeasonEndData(out oldRank, out newRank, out oldSeasonNumber, out newSeasonNumber, out oldStars, out newStars);

    }
}
