using System;
using System.IO;
using Xunit;

public class AnalyticsTests
{
    // The analytics stand-ins and the game's wrappers write what they send to the log.
    static string Log(Action action)
    {
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try { action(); }
        finally { Console.SetOut(console); }
        return log.ToString();
    }

    static void Run(System.Collections.IEnumerator routine)
    {
        while (routine.MoveNext()) { }
    }

    [Fact]
    public void AnAdEventReachesFirebaseWithThePlayersBalancesAndItsOwnFields()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(3);
        Run(AnalyticsManagerV2.Instance.Init());
        GameManager.Instance.PlayerData.coins = 40;

        string log = Log(() => AnalyticsManagerV2.Instance.AdViewed(AnalyticsManagerV2.AdType.RewardedVideo, "LastChance", "spin"));

        Assert.Contains("Firebase LogEvent AdViewed {coins_balance=40, ", log);
        Assert.Contains("ad_type=RewardedVideo, source=LastChance, reward=spin}", log);
    }

    [Fact]
    public void ErasingThePlayersDataSwitchesAnalyticsOff()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(3);
        try
        {
            Assert.Contains("Menu:Enter Main Menu <Start>", Log(() => AnalyticsController.Event("Enter Main Menu", new[] { "Menu" })));

            DataCollectionSettings.IsDataRemovalRequested = true;

            Assert.DoesNotContain("Enter Main Menu", Log(() => AnalyticsController.Event("Enter Main Menu", new[] { "Menu" })));
            Assert.Contains("Firebase SetAnalyticsCollectionEnabled False", Log(() => Run(AnalyticsManagerV2.Instance.Init())));
        }
        finally
        {
            DataCollectionSettings.IsDataRemovalRequested = false;
        }
    }
}
