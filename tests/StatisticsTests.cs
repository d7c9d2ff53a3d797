using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    [Fact]
    public void TournamentRoundsAreCountedForTheSeasonAndForAllTimeAndLogged()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(3);
        // The tournament data asset the database holds names the season ("Season2").
        typeof(DDDatabase).GetField("_tournamentDataDebug", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(DDDatabase.Instance, ScriptableObject.CreateInstance<TournamentData>());
        var init = StatisticsManager.Instance.Init();
        while (init.MoveNext()) { }

        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 1);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundWon, 1);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 2);
            DDSportsEventManager.AddSportsEvent(DDSportsTournamentEvents.RoundStarted, 1);
        }
        finally
        {
            Console.SetOut(console);
        }

        SportsStatistics statistics = GameManager.Instance.PlayerData.SportsStatistics;
        Assert.Equal(3, StatisticsManager.Instance.GetCurrentSeasonRoundsStarted());
        Assert.Equal(1, StatisticsManager.Instance.GetCurrentSeasonRoundsWon());
        Assert.Equal(2, statistics.TotalTournamentRoundsStarted[1]);
        Assert.Contains("Tournament:StartedRound:Season2", log.ToString());
    }
}
