using System;
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    [Fact]
    public void TournamentRoundsAreCountedForTheSeasonAndForAllTimeAndLogged()
    {
        World.NewRun();
        Program.OpenFirstScene();
        // The loader initialises the statistics; the database's tournament data names the season ("Season2").
        World.Frames(30);

        string log = World.Log(() =>
        {
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 1);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, 1);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 2);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 1);
        });

        SportsStatistics statistics = GameManager.Instance.PlayerData.SportsStatistics;
        // All three starts count for the season whatever their argument, and only the one win
        // counts as won.
        Assert.Equal(3, StatisticsManager.Instance.GetCurrentSeasonRoundsStarted());
        Assert.Equal(1, StatisticsManager.Instance.GetCurrentSeasonRoundsWon());
        // Only the two starts with argument 1 land at index 1; the start with argument 2 is not
        // counted there.
        Assert.Equal(2, statistics.TotalTournamentRoundsStarted[1]);
        Assert.Contains("Tournament:StartedRound:Season2", log);
    }
}
