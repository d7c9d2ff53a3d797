/*
 * Builds a leaderboard of AI opponents and hands the sorted list to a LeaderboardUI. Each
 * opponent's score comes from how many rounds the local player has started or won this season. The
 * list is built on Start and rebuilt whenever a LeaderboardUpdated event arrives while the
 * component is enabled. RankPointsUpdated is subscribed as well, but it is ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderboardController : MonoBehaviour, ILorvaRelObserver, IMenuScreenElementBehaviour
{
    [SerializeField]
    private LeaderboardUI DummyLeaderboard;

    private List<LeaderboardItemData> OpponentData;

    void Start()
    {
        CreateDummyLeaderboard();
    }

    private void CreateDummyLeaderboard()
    {
        int roundsPlayed = SingletonBase<StatisticsManager>.Instance.GetCurrentSeasonRoundsStarted();
        // Integer math: with 30 rounds started, updates every 5 rounds and 4 rounds won, max(30/5,
        // 4)/2 = 3; results below 1 are raised to 1.
        int roundsDone = Mathf.Max(roundsPlayed / SingletonBase<DDDatabase>.Instance.AILeaderboardData.AIUpdatesEveryThisRound, SingletonBase<StatisticsManager>.Instance.GetCurrentSeasonRoundsWon()) / 2;
        if (roundsDone < 1)
            roundsDone = 1;
        OpponentData = new List<LeaderboardItemData>();

        foreach (TournamentLeaderboardAIOpponents.LeaderboardAIOpponent opp in SingletonBase<DDDatabase>.Instance.AILeaderboardData.Opponents)
        {
            OpponentData.Add(SetOpponentData(opp, roundsDone));
        }

        OpponentData.Sort();
        DummyLeaderboard.CreateList(OpponentData);
    }

    private void OnEnable()
    {
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.RankPointsUpdated);
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDLeaderboardEvents.LeaderboardUpdated);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsTournamentEvents.RankPointsUpdated);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, DDLeaderboardEvents.LeaderboardUpdated);
    }

    private LeaderboardItemData SetOpponentData(TournamentLeaderboardAIOpponents.LeaderboardAIOpponent opponent, int rounds)
    {
        int score = 0;
        int i = 0;
        // The outer loop walks the rounds in chunks of MaxRounds, and the inner loop adds one
        // round score per round, stopping at the rounds left. Example with MaxRounds 10 and 23
        // rounds: chunks of 10, 10 and 3 give 23 round scores.
        for (; rounds > 0; rounds -= SingletonBase<DDDatabase>.Instance.AILeaderboardData.MaxRounds)
        {
            for (i = 0; i < SingletonBase<DDDatabase>.Instance.AILeaderboardData.MaxRounds; i++)
            {
                if (i >= rounds)
                {
                    break;
                }
                // rounds / MaxRounds is integer division, so the curve is sampled only at whole
                // numbers and every round in one chunk gets the same score.
                float position = opponent.scoreOverLifetime.Evaluate(rounds / SingletonBase<DDDatabase>.Instance.AILeaderboardData.MaxRounds);
                int roundScore = 0;
                if (position < 0.1f)
                {
                    roundScore = 0;
                }
                else if (position < 0.3f)
                {
                    roundScore = 20;
                }
                else if (position < 0.5f)
                {
                    roundScore = 40;
                }
                else if (position < 0.65f)
                {
                    roundScore = 80;
                }
                else if (position < 0.85f)
                {
                    roundScore = 100;
                }
                else
                {
                    roundScore = 150;
                }
                score += roundScore;
            }
        }


        return new LeaderboardItemData(opponent.name, score, false);
    }


    public void EventHappened(LorvaRel se)
    {
        if (se.EventName == DDSportsTournamentEvents.RankPointsUpdated.ToString())
        {
            return;
        }
        else if (se.EventName == DDLeaderboardEvents.LeaderboardUpdated.ToString())
        {
            CreateDummyLeaderboard();
        }
    }

    public string ObserverId()
    {
        return "LeaderboardManager";
    }

    public void OnShowMenuScreenElement()
    {
    }

    public void OnCloseMenuScreenElement()
    {
    }
}
