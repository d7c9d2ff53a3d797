/*
 * Lights one Star child per goal scored by the configured player. It listens to Goal.OnGoalEvent
 * while enabled, and Start resets every star to inactive.
 */
using UnityEngine;

public class ScoreController : MonoBehaviour
{
    [SerializeField]
    private PlayerType _player;

    private Star[] _stars;

    private int _currentScore;

    void OnEnable()
    {
        SubscribeToScoreEvents(true);
    }

    void OnDisable()
    {
        SubscribeToScoreEvents(false);
    }

    private void SubscribeToScoreEvents(bool subscribe)
    {
        Goal.OnGoalEvent -= OnScoreEvent;
        if (subscribe)
        {
            Goal.OnGoalEvent += OnScoreEvent;
        }
    }

    void Start()
    {
        _stars = GetComponentsInChildren<Star>();
        ResetScore();
    }

    private void OnScoreEvent(PlayerType player)
    {
        if (_player == player)
        {
            _currentScore++;
            SetScore(_currentScore);
        }
    }

    private void SetScore(int currentScore)
    {
        // Goal number n lights the star at index n - 1, so the third goal lights _stars[2]; goals
        // past the star count light nothing.
        int starScore = currentScore - 1;
        if(starScore < _stars.Length)
        {
            _stars[starScore].EnableStar(true);
        }
    }

    private void ResetScore()
    {
        for (int i = 0; i < _stars.Length; i++)
        {
            _stars[i].EnableStar(false);
        }
    }
}
