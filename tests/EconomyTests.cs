using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.iOS;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class EconomyTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>Opens the first scene with the time server answering, so the game knows the server time.</summary>
    static void OpenOnline()
    {
        World.NewRun();
        // The time server lives only while the scene opens. The loop steps no frames, so it waits
        // in real time, up to three seconds in 20 ms sleeps, for GameManager to get server time.
        using (new NtpServer())
        {
            Program.OpenFirstScene();
            var clock = Stopwatch.StartNew();
            while (!Game.TimeManagerAvailable() && clock.ElapsedMilliseconds < 3000) Thread.Sleep(20);
        }
        Assert.True(Game.TimeManagerAvailable());
        World.Frames(30); // the loader has initialised the managers
    }

    [Fact]
    public void ARoundSpendsEnergyOnlyWhenThereIsEnoughAndEnergyComesBackWithServerTime()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(5);
        var energy = Game.PlayerData;
        energy.maxEnergy = 30;
        energy.energy = 0;
        // An hour since the last point would be worth 20 points at three minutes a point, but this
        // run started no time server.
        energy.lastEnergyGiven = DateTime.Now.AddHours(-1);
        World.Frames(2);
        Assert.Equal(0, energy.energy); // no server time, no refill
        PlayerLoop.Quit();

        OpenOnline();
        energy = Game.PlayerData;
        energy.maxEnergy = 30;
        energy.energy = 30;
        ResourceManager resources = ResourceManager.Instance;

        Assert.True(resources.TryToUseTournamentEnergy());
        Assert.Equal(30 - resources.GetTournamentCost, energy.energy);
        // One point below the cost counts as low energy, and a refused round leaves the energy as
        // it was.
        energy.energy = resources.GetTournamentCost - 1;
        Assert.True(resources.HasLowEnergy());
        Assert.False(resources.TryToUseTournamentEnergy());
        Assert.Equal(resources.GetTournamentCost - 1, energy.energy);

        // Seven minutes at three a point: two points back, the third due in two minutes.
        energy.energy = 0;
        energy.lastEnergyGiven = Game.GetServerTime().AddMinutes(-7);
        World.Frames(1);
        Assert.Equal(2, energy.energy);
        Assert.Equal(2, resources.NextEnergyAdditionInMinutes);
    }

    [Fact]
    public void AStorePurchaseGivesItsPackOnlyWhenTheStoreConfirmsThePayment()
    {
        OpenOnline();
        var pack = ScriptableObject.CreateInstance<IAPInfo>();
        JsonUtility.FromJsonOverwrite("{\"_sku\":\"coins_recruit\",\"_skuEnum\":0,\"_contentPackage\":[{\"_coins\":500,\"_energy\":3}]}", pack);
        var store = NewIAPSetup.IAPManager.Instance;
        // The store's private list is replaced before Init, so the store is set up with this one
        // pack.
        World.Set(store, "_iapInfos", new List<IAPInfo> { pack });
        World.Run(store.Init());
        var dialog = new GameObject("CoinsPurchasedDialog", typeof(Text)).AddComponent<CoinsPurchasedDialog>();
        World.Set(dialog, "coinText", dialog.GetComponent<Text>());
        // The dialog list holds just this dialog, which the purchase shows; the last assert finds
        // it among DialogManager's children.
        World.Set(DialogManager.Instance, "_dialogs", new Dialog[] { dialog });
        int coins = Game.PlayerData.coins, energy = Game.PlayerData.energy;

        store.BuyProduct(SKUEnum.sku_coin_pack_recruit, "Test");
        World.Frames(2);
        Assert.Equal(coins, Game.PlayerData.coins);
        Assert.Contains("coins_recruit", StandInStore.PendingPurchases);
        StandInStore.Decline("coins_recruit");
        Assert.Equal(coins, Game.PlayerData.coins);
        Assert.Equal(energy, Game.PlayerData.energy);

        store.BuyProduct(SKUEnum.sku_coin_pack_recruit, "Test");
        // Paying completes the purchase with no frames stepped: 500 coins and 3 energy are added
        // and the dialog shows +500.
        StandInStore.Pay("coins_recruit");
        Assert.Equal(coins + 500, Game.PlayerData.coins);
        Assert.Equal(energy + 3, Game.PlayerData.energy);
        Assert.Equal("+500", DialogManager.Instance.GetComponentInChildren<CoinsPurchasedDialog>().GetComponent<Text>().text);
    }

    /// <summary>A reward card as its prefab would be: every part of it there, no art.</summary>
    static PickCardReward Card(GameObject dialog, out Text label)
    {
        var card = new GameObject("Card").AddComponent<PickCardReward>();
        card.transform.SetParent(dialog.transform);
        // Each private instance field is filled. An array field gets an empty array of its element
        // type, and a component field gets a new GameObject named after the field carrying that
        // component. Other fields keep their defaults. These GameObjects are not parented under
        // the card.
        foreach (FieldInfo field in typeof(PickCardReward).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
        {
            if (field.FieldType.IsArray) field.SetValue(card, Array.CreateInstance(field.FieldType.GetElementType(), 0));
            else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(card, new GameObject(field.Name).AddComponent(field.FieldType));
        }
        // The cast assumes _textLabel is a Text; the caller reads the card's prize from it.
        label = (Text)typeof(PickCardReward).GetField("_textLabel", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(card);
        return card;
    }

    [Fact]
    public void ClaimingBothCardsNeedsAWatchedAdAndOtherwisePaysOnlyTheLeftCard()
    {
        OpenOnline();
        try
        {
            foreach (ShowResult ad in new[] { ShowResult.Skipped, ShowResult.Finished })
            {
                var dialogObject = new GameObject("PickCardRewardDialog");
                var dialog = dialogObject.AddComponent<PickCardRewardDialog>();
                Text left, right;
                World.Set(dialog, "_leftCard", Card(dialogObject, out left));
                World.Set(dialog, "_rightCard", Card(dialogObject, out right));
                int before = Game.PlayerData.coins + Game.PlayerData.energy;
                dialog.Show(null);

                // Set before the claim, so the ad that claiming both cards shows ends with this
                // result.
                StandInAds.Result = ad;
                LorvaRelManager<DDSportsEventManager>.AddGenericEvent(CalveViaClaimPrizeEvents.ClaimAll.ToString());

                // The labels read like +50. The left card always pays, and the right one only
                // after a finished ad. With +50 and +3, a skipped ad pays 50 and a finished one
                // 53.
                int paid = int.Parse(left.text.TrimStart('+')) + (ad == ShowResult.Finished ? int.Parse(right.text.TrimStart('+')) : 0);
                Assert.Equal(before + paid, Game.PlayerData.coins + Game.PlayerData.energy);
                World.Frames(90);
                Assert.False(DialogManager.Instance.IsShowingDialog);
            }
        }
        finally
        {
            // Put back to Finished even when an assert fails, so later tests see ads finish.
            StandInAds.Result = ShowResult.Finished;
        }
    }

    [Fact]
    public void ABoosterBoughtWithAnAdRunsForItsDurationOfServerTimeAndBlocksTheNextForTheCooldown()
    {
        OpenOnline();
        var adData = ScriptableObject.CreateInstance<AdData>();
        // Both the debug and the normal AdData slots get the same instance, so whichever one
        // DDDatabase uses has the test's values.
        World.Set(DDDatabase.Instance, "_adDataDebug", adData);
        World.Set(DDDatabase.Instance, "_adData", adData);
        World.Frames(1);

        DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterTryToActivate, Boosters.Energy);
        World.Frames(1);
        Assert.Equal(Boosters.Energy, BoosterManager.Instance.GetActiveBooster());
        Game.PlayerData.maxEnergy = 30;
        // With the energy booster active, spending exactly EnergyBoosterCost must succeed and
        // leave 0.
        Game.PlayerData.energy = adData.EnergyBoosterCost;
        Assert.True(ResourceManager.Instance.TryToUseTournamentEnergy()); // the booster's price
        Assert.Equal(0, Game.PlayerData.energy);

        // The ad's booster ran out: past its duration of server time it is over, and within the
        // cooldown no other booster can be had.
        Game.PlayerData.BoosterTimes["Energy"] = Game.GetServerTime().AddMinutes(-adData.BoosterDuration - 1);
        // The start was put BoosterDuration plus one minute before server time. With a duration of
        // 30 that is 31 minutes ago, so one frame ends the booster.
        World.Frames(1);
        Assert.Equal(Boosters.None, BoosterManager.Instance.GetActiveBooster());
        DDSportsEventManager.AddSportsEvent(DDSportsAdEvents.BoosterTryToActivate, Boosters.Points);
        World.Frames(1);
        Assert.Equal(Boosters.None, BoosterManager.Instance.GetActiveBooster());
    }

    [Fact]
    public void TheBracketScreenAsksOnceForNotificationsOnLowEnergyAndAYesSchedulesTheFullEnergyTime()
    {
        OpenOnline();
        var prefab = new GameObject("NotificationDialog");
        // Built inactive and activated only once its message, Yes and No buttons and
        // NotificationDialog are in place, so it starts up complete, as a prefab would.
        prefab.SetActive(false);
        new GameObject("Message", typeof(Text)).transform.SetParent(prefab.transform);
        foreach (bool answer in new[] { true, false })
        {
            var button = new GameObject(answer ? "Yes" : "No", typeof(BooleanDialogButton));
            World.Set(button.GetComponent<BooleanDialogButton>(), "_buttonValue", answer);
            button.transform.SetParent(prefab.transform);
        }
        World.Set(DialogManager.Instance, "_dialogs", new Dialog[] { prefab.AddComponent<NotificationDialog>() });
        prefab.SetActive(true);
        var screen = new GameObject("SuperSoccer1PTournamentMenu").AddComponent<SuperSoccer1PTournamentMenu>();
        Game.PlayerData.maxEnergy = 30;

        Game.PlayerData.energy = 30;
        screen.DidEnterMenu();
        World.Frames(2);
        Assert.False(DialogManager.Instance.IsShowingDialog);
        Assert.Empty(NotificationServices.scheduledLocalNotifications);

        Game.PlayerData.energy = 0;
        Game.PlayerData.lastEnergyGiven = Game.GetServerTime();
        screen.DidEnterMenu();
        World.Frames(2);
        NotificationDialog dialog = DialogManager.Instance.GetComponentInChildren<NotificationDialog>();
        Assert.Equal("Shall we tell you when your energy is full again?", dialog.GetComponentInChildren<Text>().text);
        dialog.transform.Find("Yes").GetComponent<Button>().onClick.Invoke();
        World.Frames(2);

        Assert.Equal(1, PlayerPrefs.GetInt("UseNotifications"));
        LocalNotification energyFull = Assert.Single(NotificationServices.scheduledLocalNotifications);
        Assert.InRange(energyFull.fireDate, DateTime.Now.AddMinutes(89), DateTime.Now.AddMinutes(91)); // 30 points, 3 minutes each
        // Entering again with energy still low asks nothing, since the question was already
        // answered.
        screen.DidEnterMenu();
        World.Frames(2);
        Assert.False(DialogManager.Instance.IsShowingDialog);
    }

    [Fact]
    public void TheDailyRewardStreakGrowsOnConsecutiveDaysAndStartsAgainAfterAMissedDay()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(2);
        PlayerLoop.Quit();
        Program.OpenFirstScene(); // not the first run any more
        World.Frames(2);
        var popupObject = new GameObject("DailyRewardPopup");
        popupObject.SetActive(false);
        var popup = popupObject.AddComponent<DailyRewardPopup>();
        World.Set(popup, "_state", 1); // in the middle of giving a reward: Init leaves it as it is
        var reward = new Serializer.DailyReward();
        // Dates are compared at midnight of the server day, or of the device's day when there is
        // no server time.
        DateTime today = Game.GetServerOrDeviceTime().Date;

        // The first claim of a day returns the popup, starts a streak of 1 and sets the next
        // reward for tomorrow. A second claim the same day returns null.
        Assert.Same(popup, reward.TryGetDailyRewardPopup(popup));
        Assert.Equal(1, reward.consecutiveDays);
        Assert.Equal(today.AddDays(1), reward.nextRewardTime);
        Assert.Null(reward.TryGetDailyRewardPopup(popup));

        // A reward yesterday and one due today extend the streak from 1 to 2.
        reward.previousRewardDate = today.AddDays(-1);
        reward.nextRewardTime = today;
        reward.TryGetDailyRewardPopup(popup);
        Assert.Equal(2, reward.consecutiveDays);
        // A reward two days ago means a day was missed, so the streak starts again at 1.
        reward.previousRewardDate = today.AddDays(-2);
        reward.nextRewardTime = today;
        reward.TryGetDailyRewardPopup(popup);
        Assert.Equal(1, reward.consecutiveDays);
    }
}
