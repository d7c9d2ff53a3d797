/*
 * Tests that open the first scene and drive GameManager's koth challenge manager, its leaderboard
 * sign-in and its promotion manager through the player data it holds. TodaysKoth recomputes the
 * expected challenge id from the clock and the current culture's week rules, so the koth tests
 * agree with the game on whatever day they run. Tests that change process-wide state (the culture,
 * the social platform or the promotion list) put it back in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Utils;
using Xunit;

// The parts of the progression that go through GameManager's kothChallengeManager, GetLeaderBoard
// and PromotionManager, and its key-value store.
public partial class ProgressionTests
{
    // Monday to Sunday of an even week are challenges 0 to 6, of an odd week 7 to 13.
    static int TodaysKoth()
    {
        DateTime now = DateTime.Now;
        DateTimeFormatInfo info = DateTimeFormatInfo.CurrentInfo;
        // The week number comes from the current culture's calendar, week rule and first weekday,
        // so it depends on the culture the test runs under.
        int week = info.Calendar.GetWeekOfYear(now, info.CalendarWeekRule, info.FirstDayOfWeek);
        // Adding 6 mod 7 makes Monday 0 and Sunday 6. A Wednesday is (3 + 6) % 7 = 2, so it is
        // challenge 2 in an even week and 9 in an odd one.
        return (week % 2 == 0 ? 0 : 7) + ((int)now.DayOfWeek + 6) % 7;
    }

    [Fact]
    public void TodaysKothChallengeGoesByWeekdayAndWeekParityAndChangesAWeekLater()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(2);
        Game.PlayerData.currentKoth = -1;
        Game.PlayerData.kothCoins = true;

        // Starting from no current challenge, Initialize must pick today's, reset the score to -1
        // and clear kothCoins.
        Game.kothChallengeManager.Initialize();

        Assert.Equal(TodaysKoth(), Game.kothChallengeManager.GetKothChallenge().id);
        Assert.Equal(-1, Game.PlayerData.currentKothScore);
        Assert.False(Game.PlayerData.kothCoins);

        // Back online a week later, on the same weekday: the week's parity has changed.
        Game.PlayerData.currentKoth = (TodaysKoth() + 7) % 14;
        Game.PlayerData.currentKothTime = DateTime.Now.AddDays(-7);
        // With the stored time a week back and the game online, UpdateDaily must replace the
        // stored challenge with today's.
        Game.isOnline = true;
        Game.kothChallengeManager.UpdateDaily();

        Assert.Equal(TodaysKoth(), Game.PlayerData.currentKoth);
        Assert.Equal(TodaysKoth(), Game.kothChallengeManager.GetKothChallenge().id);
    }

    [Fact]
    public void KothStarsGoUpWithLengthAndDownWithTime()
    {
        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
        // Invariant culture fixes the decimal point in the score texts; the thread's own culture
        // is restored in finally.
        Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        try
        {
            World.NewRun();
            Program.OpenFirstScene();
            World.Frames(2);
            KothChallengeManager koth = Game.kothChallengeManager;
            Game.PlayerData.currentKoth = 11;

            // UpdateDaily(true) steps to the next challenge whatever the day: 11 becomes 12, then
            // 13, then wraps to 0.
            koth.UpdateDaily(true);
            DailyKothChallenge jump = koth.GetKothChallenge();
            Game.PlayerData.currentKothScore = 2000;
            Assert.Equal(12, jump.id);
            // Challenge 12 scores length: 1500, 2000 and 2500 give one, two and three stars, and
            // 1499 gives none. A score of 2000 shows as 20.00 m, so scores are hundredths of a
            // metre.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { jump.getStars(1499), jump.getStars(1500), jump.getStars(2000), jump.getStars(2500) });
            Assert.Equal("20.00 m", koth.CurrentKothScoreToText());

            koth.UpdateDaily(true);
            DailyKothChallenge race = koth.GetKothChallenge();
            Game.PlayerData.currentKothScore = 4523;
            Assert.Equal(13, race.id);
            // Challenge 13 scores time, where lower is better: 12001 gets no star and 2500 gets
            // three. A previous best of -1 counts as no score, so any time beats it, and 4523
            // shows as 45.23 s.
            Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { race.getStars(12001), race.getStars(4523), race.getStars(3000), race.getStars(2500) });
            Assert.True(race.isBetterThan(3000, 4523));
            Assert.False(race.isBetterThan(5000, 4523));
            Assert.True(race.isBetterThan(99999, -1));
            Assert.Equal("45.23 s", koth.CurrentKothScoreToText());

            koth.UpdateDaily(true);
            Assert.Equal(0, koth.GetKothChallenge().id);
        }
        finally
        {
            Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void TheOffersRotateInTurnHoldWhileOneIsOpenAndMakeWayForAnAcceptedOne()
    {
        World.NewRun();
        Program.OpenFirstScene();
        // The first scene's offer data: two offers, two seconds each.
        OfferData offers = DDDatabase.Instance.OfferData;
        var starter = ScriptableObject.CreateInstance<OfferBase>();
        World.Set(starter, "_id", "starter_pack");
        var sale = ScriptableObject.CreateInstance<OfferBase>();
        World.Set(sale, "_id", "coin_sale");
        World.Set(offers, "_id", "active_offer");
        World.Set(offers, "_secondsBetweenRotations", 2f);
        World.Set(offers, "_listOfOffers", new List<OfferBase> { starter, sale });

        // Frame counts are written as seconds times 60. After four seconds the first offer is
        // active, after seven the second, and after ten the first again.
        World.Frames(4 * 60);
        Assert.Same(starter, OfferManager.Instance.GetActiveOffer());
        World.Frames(3 * 60);
        Assert.Same(sale, OfferManager.Instance.GetActiveOffer());
        World.Frames(3 * 60);
        Assert.Same(starter, OfferManager.Instance.GetActiveOffer());

        // An open offer holds the rotation until it closes; an accepted one makes way at once.
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(CalveViaOfferEvents.OfferOpened);
        // While OfferOpened stands, four more seconds pass without a change. OfferClosed lets the
        // rotation reach the next offer within a second, and OfferAccepted moves it on within a
        // second as well.
        World.Frames(4 * 60);
        Assert.Same(starter, OfferManager.Instance.GetActiveOffer());
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(CalveViaOfferEvents.OfferClosed);
        World.Frames(60);
        Assert.Same(sale, OfferManager.Instance.GetActiveOffer());
        LorvaRelManager<DDSportsEventManager>.AddGenericEvent(CalveViaOfferEvents.OfferAccepted);
        World.Frames(60);
        Assert.Same(starter, OfferManager.Instance.GetActiveOffer());
    }

    [Fact]
    public void TheLeaderboardsSignInOnlyWhenThePlayerAgreed()
    {
        // The test's social platform signs in successfully; a plain Local one is set back in
        // finally.
        Social.Active = new Local { SignInSucceeds = true };
        try
        {
            World.NewRun();
            Program.OpenFirstScene();
            World.Frames(2);

            Game.PlayerData.askLogin = false;
            // With askLogin false, Init must leave the user signed out; in both cases
            // loadingSocial ends false.
            World.Run(Game.GetLeaderBoard.Init());
            Assert.False(Social.localUser.authenticated);
            Assert.False(Game.loadingSocial);

            Game.PlayerData.askLogin = true;
            World.Run(Game.GetLeaderBoard.Init());
            Assert.True(Social.localUser.authenticated);
            Assert.True(GooglePlayGames.PlayGamesPlatform.Instance.Activated);
            Assert.False(Game.loadingSocial);
        }
        finally
        {
            Social.Active = new Local();
        }
    }

    [Fact]
    public void APromotionOfTopPriorityComesFirstUntilItsViewsAreUsedUp()
    {
        PromotionItem first = new PromotionItem { id = 1, priority = 10000, maxViewCount = 1 };
        PromotionItem other = new PromotionItem { id = 2, priority = 5 };
        // The low-priority item comes first in the list, so picking first shows that selection
        // goes by priority, not position. The static list is emptied in finally.
        PromotionData.PromotionItems = new List<PromotionItem> { other, first };
        try
        {
            World.NewRun();
            Program.OpenFirstScene();
            World.Frames(2);

            Game.PromotionManager.SetupNextPromotionItem();
            Assert.Same(first, Game.PromotionManager.GetNextPromotionItem());
            Game.PromotionManager.ConsumeNextPromotionItem();
            // One view uses up first's maxViewCount of 1, so the next setup must pass over it.
            Assert.Equal(1, Game.PlayerData.seenPromotionItems[1].times);

            Game.PromotionManager.SetupNextPromotionItem();
            Assert.Same(other, Game.PromotionManager.GetNextPromotionItem());
        }
        finally
        {
            PromotionData.PromotionItems = new List<PromotionItem>();
        }
    }
}
