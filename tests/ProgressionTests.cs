using System.Collections;
using Serializer;
using UnityEngine;
using Xunit;

public partial class ProgressionTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    // What the first scene's database object holds: the tournament data asset of the season.
    static TournamentData SeasonData(string season)
    {
        TournamentData data = ScriptableObject.CreateInstance<TournamentData>();
        World.Set(data, "_id", season);
        World.Set(DDDatabase.Instance, "_tournamentDataDebug", data);
        return data;
    }

    [Fact]
    public void RankPointsWinsAndTrophiesAreKeptPerSeasonAndANewSeasonStartsAgain()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(2);
        SeasonData("Season2");
        World.Run(TournamentSeasonManager.Init());
        World.Run(TournamentRankManager.Instance.Init());

        TournamentRankManager ranks = TournamentRankManager.Instance;
        ranks.UpdateRankPoints(40);
        ranks.UpdateRankPoints(200);
        ranks.UpdateWins(2);
        ranks.UpdateTrophies(1);
        Game.PlayerData.SportsStatistics.CurrentTournamentsWon = 1;
        Assert.Equal(240, ranks.GetSeasonRankPoints());
        Assert.Equal(2, ranks.GetSeasonWins());
        Assert.True(TournamentSeasonManager.IsNewPlayer());

        SeasonData("Season3");
        Assert.True(TournamentSeasonManager.CheckSeason());

        Assert.Equal("Season2", TournamentSeasonManager.PreviousSeasonName);
        Assert.Equal(0, ranks.GetSeasonRankPoints());
        Assert.Equal(0, ranks.GetSeasonTrophies());
        Assert.Equal(240, ranks.GetLifetimeRankPoints());
        Assert.Equal(1, ranks.GetLifetimeTrophies());
        Assert.Equal(0, Game.PlayerData.SportsStatistics.CurrentTournamentsWon);
        Assert.False(TournamentSeasonManager.IsNewPlayer());
        Assert.False(TournamentSeasonManager.CheckSeason());
    }

    [Fact]
    public void AChallengeCopyGetsItsOwnEndConditionsAndRunsItsInstantiationOnce()
    {
        DailyChallenge template = DailyChallenge.ChallengeWithAction(dc =>
        {
            dc.endConditions = new[] { new Mission.EndCondition { type = Mission.EndConditionType.FootballGoals, amountRequired = 3 } };
            dc.instantiationAction = c => c.endConditions[0].amountRequired = 5;
        });

        DailyChallenge copy = template.instantiatedChallenge();

        Assert.Equal(5, copy.endConditions[0].amountRequired);
        Assert.Equal(3, template.endConditions[0].amountRequired);
        Assert.Null(copy.instantiationAction);
        Assert.NotNull(template.instantiationAction);
    }
}
