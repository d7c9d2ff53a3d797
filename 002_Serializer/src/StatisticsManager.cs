/*
 * Listens for tournament round events and tournament-won events and turns them into persisted
 * counters and analytics calls. All three round events go through UpdateValue, which increments
 * both a current and a total per-key dictionary in the player's sports statistics and then logs
 * the new values. Tournament wins use two plain counters instead. Init must run to register the
 * observers, and the two getters sum the current round counts over keys 1 to 5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utils;

public class StatisticsManager : SingletonBase<StatisticsManager>, ILorvaRelObserver
{
    public void EventHappened(LorvaRel se)
    {
        // Event names are matched against the enum names as strings. Each round event carries an
        // int key in EventObject, and that key's count goes up by 1.
        if (se.EventName == DDSportsTournamentEvents.RoundWon.ToString())
        {
            UpdateValue(AnalyticsManager.TournamentAnalytics.WinRound, ref GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsWon, ref GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentRoundsWon, (int)se.EventObject, 1);
        }
        else if (se.EventName == DDSportsTournamentEvents.RoundLost.ToString())
        {
            UpdateValue(AnalyticsManager.TournamentAnalytics.LostRound, ref GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsLost, ref GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentRoundsLost, (int)se.EventObject, 1);
        }
        else if (se.EventName == DDSportsTournamentEvents.RoundStarted.ToString())
        {
            UpdateValue(AnalyticsManager.TournamentAnalytics.StartedRound, ref GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsStarted, ref GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentRoundsStarted, (int)se.EventObject, 1);
        }
        else if (se.EventName == DDSportsTournamentEvents.TournamentWon.ToString())
        {
            GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentsWon += 1;
            GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentsWon += 1;
            // The first-time event fires when the current count reaches 1, with a flag saying
            // whether this is also the first win overall.
            if (GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentsWon == 1)
            {
                AnalyticsManager.Instance.LogEventTournamentFirstTime(AnalyticsManager.TournamentAnalytics.TournamentWon, -1, GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentsWon == 1);
            }
            AnalyticsManager.Instance.LogEventTournament(AnalyticsManager.TournamentAnalytics.TournamentWon, TournamentSeasonManager.CurrentSeasonName, GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentsWon, GameManager.Instance.PlayerData.SportsStatistics.TotalTournamentsWon, -1);
        }
    }

    private void UpdateValue(AnalyticsManager.TournamentAnalytics eventType, ref SerializableDictionary<int, int> CurrentSeasonDictionary, ref SerializableDictionary<int, int> TotalDictionary, int key, int data)
    {
        // Set only when the key is new in the current dictionary; a key that already exists in the
        // totals still counts as new here.
        bool brandNewData = false;

        if (!CurrentSeasonDictionary.ContainsKey(key))
        {
            CurrentSeasonDictionary.Add(key, data);
            brandNewData = true;
        }
        else
        {
            CurrentSeasonDictionary[key] += data;
        }

        if (!TotalDictionary.ContainsKey(key))
        {
            TotalDictionary.Add(key, data);
        }
        else
        {
            TotalDictionary[key] += data;
        }
        
        // Logs the updated counts. With current {3:2}, total {3:5}, key 3 and data 1, it sends 3
        // and 6 for key 3 and raises no first-time event.
        AnalyticsManager.Instance.LogEventTournament(eventType, TournamentSeasonManager.CurrentSeasonName, CurrentSeasonDictionary[key], TotalDictionary[key], key);
        if (brandNewData)
        {
            AnalyticsManager.Instance.LogEventTournamentFirstTime(eventType, key, TournamentSeasonManager.IsNewPlayer());
        }
    }

    public string ObserverId()
    {
        return "StatisticsManager";
    }

    public IEnumerator Init()
    {
        // Saves before registering for the four events; the coroutine yields once so callers can
        // run it as a step.
        GameManager.Instance.SaveGame();
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.RoundWon);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.RoundLost);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.RoundStarted);
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.TournamentWon);

        yield return null;
    }

    public int GetCurrentSeasonRoundsStarted()
    {
        int count = 0;
        // Only keys 1 to 5 are summed; any other key in the dictionary is left out of the count.
        for (int i = 1; i < 6; i++)
        {
            if (GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsStarted.ContainsKey(i))
            {
                count += GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsStarted[i];
            }
        }

        return count;
    }
    
    public int GetCurrentSeasonRoundsWon()
    {
        int count = 0;
        for (int i = 1; i < 6; i++)
        {
            if (GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsWon.ContainsKey(i))
            {
                count += GameManager.Instance.PlayerData.SportsStatistics.CurrentTournamentRoundsWon[i];
            }
        }

        return count;
    }
}
