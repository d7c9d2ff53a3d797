/*
 * A bracket label with three text fields, for a match id and two player names. It listens to
 * TournamentController's static bracket-update event only while enabled. Player names are resolved
 * through a TournamentController found among its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class TournamentMatchLabel : MonoBehaviour
{
    [SerializeField] private Text _matchIDLabel;
    [SerializeField] private Text _homePlayerLabel;
    [SerializeField] private Text _awayPlayerLabel;    
    
    #region Mono Behaviours

    private void OnEnable()
    {
        SubscribeToMatchControllerEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToMatchControllerEvents(false);
    }

    void Start()
    {
        // If any field is unassigned, all three are taken from the child Text components in
        // hierarchy order, so at least three must exist.
        if (_matchIDLabel == null || _homePlayerLabel == null || _awayPlayerLabel == null)
        {
            var labels = GetComponentsInChildren<Text>();
            _matchIDLabel = labels[0];
            _homePlayerLabel = labels[1];
            _awayPlayerLabel = labels[2];
        }
    }

    #endregion

    #region Events

    void SubscribeToMatchControllerEvents(bool subscribe)
    {
        // Removing the handler before any add means repeated enables never register it twice.
        TournamentController.OnTournamentBracketsUpdated -= OnTournamentBracketsUpdated;
        if (subscribe)
        {
            TournamentController.OnTournamentBracketsUpdated += OnTournamentBracketsUpdated;
        }
    }

    void OnTournamentBracketsUpdated(TournamentMatch[] matches)
    {
        var matchIndex = this.transform.GetSiblingIndex();
    }

    #endregion

    #region Private Methods

    void SetPlayerNames(TournamentMatch match)
    {
        // The match's player ids are looked up in the nearest TournamentController above this
        // label.
        TournamentController controller = GetComponentInParent<TournamentController>();
        SetHomePlayer(controller.GetTournamentPlayer(match.HomePlayer).PlayerName);
        SetAwayPlayer(controller.GetTournamentPlayer(match.AwayPlayer).PlayerName);
    }

    void SetHomePlayer(string playerName)
    {
        _homePlayerLabel.text = playerName;
    }

    void SetAwayPlayer(string playerName)
    {
        _awayPlayerLabel.text = playerName;
    }    
    
    #endregion
}
