/*
 * Keeps per-season rank points, round wins and trophies in player data, keyed by season name, and
 * reports both current-season values and lifetime sums across seasons. InitSeasonData creates zero
 * entries for the current season in all three dictionaries. Init runs it and subscribes to
 * SeasonUpdated, so each new season gets its entries too. The Update methods add a delta to the
 * current season and broadcast it as an event without saving. The getters read current entries by
 * indexer, so they rely on InitSeasonData having run for the current season name.
 */
using System.Collections;
using System.Collections.Generic;
public class TournamentRankManager : SingletonBase<TournamentRankManager>, ILorvaRelObserver
{
    public int GetSeasonWins()
    {
        return GameManager.instance.PlayerData.SportsStatistics.seasonWins[
            TournamentSeasonManager.CurrentSeasonName];
    }

    public int GetSeasonRankPoints()
    {
        return GameManager.instance.PlayerData.SportsStatistics.seasonRank[TournamentSeasonManager.CurrentSeasonName];
    }

    public int GetSeasonTrophies()
    {
        return GameManager.instance.PlayerData.SportsStatistics.seasonTrophies[TournamentSeasonManager.CurrentSeasonName];
    }

    public int GetLifetimeWins()
    {
        return SumIntData(GameManager.instance.PlayerData.SportsStatistics.seasonWins);
    }

    public int GetLifetimeRankPoints()
    {
        return SumIntData(GameManager.instance.PlayerData.SportsStatistics.seasonRank);
    }

    public int GetLifetimeTrophies()
    {
        return SumIntData(GameManager.instance.PlayerData.SportsStatistics.seasonTrophies);
    }
    
    /// <summary>
    /// Sums every season's value; an empty dictionary gives 0, and two seasons holding 3 and 4 give
    /// 7.
    /// </summary>
    public int SumIntData(IDictionary<string, int> dictionary)
    {
        int result = 0;
        foreach (int item in dictionary.Values)
        {
            result += item;
        }

        return result;
    }

    public IEnumerator Init()
    {
        // Subscribing before the first initialization means every later season change also gets
        // its entries created.
        DDSportsEventManager.AddObserver(this, DDSportsTournamentEvents.SeasonUpdated);
        
        InitSeasonData();

        yield return null;
    }

    public void UpdateRankPoints(int rankPoints)
    {
        // The event carries the delta, not the new total.
        GameManager.instance.PlayerData.SportsStatistics.seasonRank[TournamentSeasonManager.CurrentSeasonName] += rankPoints;
        
        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RankPointsUpdated, rankPoints);
    }

    public void UpdateWins(int wins)
    {
        GameManager.instance.PlayerData.SportsStatistics.seasonWins[TournamentSeasonManager.CurrentSeasonName] += wins;
        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.TournamentRoundWinsUpdated, wins);
    }

    public void UpdateTrophies(int trophies)
    {
        GameManager.instance.PlayerData.SportsStatistics.seasonTrophies[TournamentSeasonManager.CurrentSeasonName] += trophies;
        
        DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.TournamentTrophiesUpdated, trophies);
    }

    private void InitSeasonData()
    {
        // Saves only when at least one entry was added, so repeat calls for the same season write
        // nothing.
        bool save = false;
        if (!GameManager.instance.PlayerData.SportsStatistics.seasonRank
            .ContainsKey(TournamentSeasonManager.CurrentSeasonName))
        {
            GameManager.instance.PlayerData.SportsStatistics.seasonRank
                .Add(TournamentSeasonManager.CurrentSeasonName, 0);
            save = true;
        }

        if (!GameManager.instance.PlayerData.SportsStatistics.seasonWins
            .ContainsKey(TournamentSeasonManager.CurrentSeasonName))
        {
            GameManager.instance.PlayerData.SportsStatistics.seasonWins
                .Add(TournamentSeasonManager.CurrentSeasonName, 0);
            save = true;
        }
        
        if (!GameManager.instance.PlayerData.SportsStatistics.seasonTrophies
            .ContainsKey(TournamentSeasonManager.CurrentSeasonName))
        {
            GameManager.instance.PlayerData.SportsStatistics.seasonTrophies
                .Add(TournamentSeasonManager.CurrentSeasonName, 0);
            save = true;
        }

        if (save)
        {
            GameManager.instance.SaveGame();
        }
    }

    public void EventHappened(LorvaRel se)
    {
        // A season change reuses InitSeasonData to add zero entries under the new season name.
        // Earlier seasons are kept for the lifetime sums.
        if (se.EventName == DDSportsTournamentEvents.SeasonUpdated.ToString())
        {
            InitSeasonData();
        }
    }

    public string ObserverId()
    {
        return "TournamentRankManager";
    }
    
    
}
