/*
 * Checks the game's analytics through the log they write. An ad event sent by AnalyticsManagerV2
 * reaches Firebase with the player's coin balance first and its own fields after. A requested data
 * removal makes AnalyticsController drop events and makes AnalyticsManagerV2.Init switch Firebase
 * collection off.
 */
using System;
using Xunit;

public class AnalyticsTests
{
    // The analytics stand-ins and the game's wrappers write what they send to the log.
    [Fact]
    public void AnAdEventReachesFirebaseWithThePlayersBalancesAndItsOwnFields()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(3);
        World.Run(AnalyticsManagerV2.Instance.Init());
        // Set after Init, so the 40 is the balance when AdViewed sends the event.
        GameManager.Instance.PlayerData.coins = 40;

        string log = World.Log(() => AnalyticsManagerV2.Instance.AdViewed(AnalyticsManagerV2.AdType.RewardedVideo, "LastChance", "spin"));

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
            Assert.Contains("Menu:Enter Main Menu <Start>", World.Log(() => AnalyticsController.Event("Enter Main Menu", new[] { "Menu" })));

            DataCollectionSettings.IsDataRemovalRequested = true;

            Assert.DoesNotContain("Enter Main Menu", World.Log(() => AnalyticsController.Event("Enter Main Menu", new[] { "Menu" })));
            Assert.Contains("Firebase SetAnalyticsCollectionEnabled False", World.Log(() => World.Run(AnalyticsManagerV2.Instance.Init())));
        }
        finally
        {
            // The flag is static, so it is restored even when an assert fails; otherwise later
            // tests would run with analytics off.
            DataCollectionSettings.IsDataRemovalRequested = false;
        }
    }
}
