/*
 * Tests of the player's progression across seasons, car upgrades, the daily reward and daily
 * challenges, each building the scene objects it needs by hand. Child, MenuScene, UpgradeScreen
 * and MenuWithDailyReward assemble inactive hierarchies and fill private fields through World.Set,
 * using the same names as the children. They activate the top object last, so every component
 * wakes with its references set. Program.OpenFirstScene and World.Frames run the game between
 * steps, and PlayerLoop.Quit followed by a new OpenFirstScene reloads the game from what was
 * saved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Serializer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public partial class ProgressionTests
{
    /// <summary>
    /// Shortcut to the GameManager singleton for every test of the partial class.
    /// </summary>
    static GameManager Game { get { return GameManager.Instance; } }

    // What the first scene's database object holds: the tournament data asset of the season.
    static TournamentData SeasonData(string season)
    {
        TournamentData data = ScriptableObject.CreateInstance<TournamentData>();
        World.Set(data, "_id", season);
        // Swapping this debug asset is how a test moves the game to another season.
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

        // The tournament screen's counters of the season, once the loader has opened that screen.
        World.Frames(60);
        // Built inactive so that the counters and the curve are in place before TournamentInfoUI
        // wakes; each Text is named after the field it fills.
        var info = new GameObject("TournamentInfo");
        info.SetActive(false);
        TournamentInfoUI infoUI = info.AddComponent<TournamentInfoUI>();
        Text[] counters = new[] { "PlayerRank", "PlayerWins", "PlayerTrophies" }.Select(counter => Child(info.transform, counter, typeof(Text)).GetComponent<Text>()).ToArray();
        foreach (Text counter in counters) World.Set(infoUI, counter.name, counter);
        World.Set(infoUI, "SimpleBounce", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        info.SetActive(true);

        TournamentRankManager ranks = TournamentRankManager.Instance;
        // Rank points add up, 40 + 200 = 240, and after a second of frames the counters show the
        // season's totals.
        ranks.UpdateRankPoints(40);
        ranks.UpdateRankPoints(200);
        ranks.UpdateWins(2);
        ranks.UpdateTrophies(1);
        // Set so the season change can be seen resetting it to 0.
        Game.PlayerData.SportsStatistics.CurrentTournamentsWon = 1;
        World.Frames(60);
        Assert.Equal(240, ranks.GetSeasonRankPoints());
        Assert.Equal(2, ranks.GetSeasonWins());
        Assert.Equal(new[] { "240", "2", "1" }, counters.Select(counter => counter.text));
        Assert.True(TournamentSeasonManager.IsNewPlayer());

        SeasonData("Season3");
        // A changed season id makes CheckSeason report a new season and clear the season totals.
        // Lifetime totals keep 240 points and 1 trophy, and the previous name is kept. A second
        // check then finds nothing new, and the player no longer counts as new.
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

    // A UI object under the parent, its components added there, so that they wake with the parent.
    static GameObject Child(Transform parent, string name, params Type[] components)
    {
        // The RectTransform is given at creation, and the components of a child under an inactive
        // parent do not wake until the parent becomes active in the hierarchy.
        var child = new GameObject(name, typeof(RectTransform));
        child.transform.SetParent(parent);
        foreach (Type component in components) child.AddComponent(component);
        return child;
    }

    // The "Menu" scene's host with its main screen, not yet woken.
    static MenuHandler MenuScene(out GameObject[] menus)
    {
        var handlerObject = new GameObject("MenuHandler");
        handlerObject.SetActive(false);
        MenuHandler handler = handlerObject.AddComponent<MenuHandler>();
        // The array has one slot per Utils.Menus value, filled only for Main; callers fill other
        // slots before activating the handler.
        menus = new GameObject[Enum.GetValues(typeof(Utils.Menus)).Length];
        menus[(int)Utils.Menus.Main] = Child(handlerObject.transform, "Main", typeof(MenuScreenBase));
        World.Set(handler, "_menus", menus);
        return handler;
    }

    // The "Menu" scene with the upgrade screen (its bars, its upgrade markers and its car list, whose
    // only entry here is the random one), the sprites its asset manager holds and its background.
    static CharacterUpgradeMenu UpgradeScreen(out MenuHandler handler)
    {
        var assets = new GameObject("AssetManager");
        assets.SetActive(false);
        // Three 64 by 64 sprites are built without a texture and named as the manager's
        // references; the manager is inactive while they are set.
        assets.AddComponent<AssetManager>().spriteReferences = new[] { "upgrade_preview_button", "upgrade_preview_button_check_mark", "formula_blue_built" }
            .Select(name => { Sprite sprite = Sprite.Create(null, new Rect(0, 0, 64, 64), Vector2.zero); sprite.name = name; return sprite; }).ToArray();
        assets.SetActive(true);
        new GameObject("Background", typeof(MenuBackgroundScript));

        GameObject[] menus;
        handler = MenuScene(out menus);
        GameObject screenObject = menus[(int)Utils.Menus.CharacterUpgrade] = Child(handler.transform, "CharacterUpgrade");
        // Adds a named child with one component under the upgrade screen and returns that
        // component.
        Func<string, Type, Component> part = (name, type) => Child(screenObject.transform, name, type).GetComponent(type);
        CharacterUpgradeMenu screen = screenObject.AddComponent<CharacterUpgradeMenu>();
        // Each private field is set to a child of the same name: labels get a Text, bars an Image
        // and buttons a Button.
        foreach (string label in new[] { "points", "massLevel", "accelerationLevel", "handlingLevel" })
            World.Set(screen, label, part(label, typeof(Text)));
        foreach (string bar in new[] { "massBar", "massBgBar", "velocityBar", "velocityBgBar", "handlingBar", "handlingBgBar" })
            World.Set(screen, bar, part(bar, typeof(Image)));
        foreach (string button in new[] { "plusMassButton", "plusAccelerationButton", "plusHandlingButton" })
            World.Set(screen, button, part(button, typeof(Button)));
        foreach (string marker in new[] { "massUpgradePoint", "velocityUpgradePoint", "handlingUpgradePoint" })
        {
            Transform point = Child(screenObject.transform, marker).transform;
            // Each upgrade marker carries a ButtonImage child with both an Image and a Button.
            Child(point, "ButtonImage", typeof(Image), typeof(Button));
            World.Set(screen, marker, point);
        }
        screen.popUp = Child(screenObject.transform, "PopUp");
        screen.CharacterData = Child(screenObject.transform, "CharacterData", typeof(ShowHideUpgrade));
        screen.UpgradePopupScript = (UpgradePopup)part("UpgradePopup", typeof(UpgradePopup));

        var item = new GameObject("CarItem");
        // The item prefab stays inactive while its parts are wired by field, before the car list
        // gets it.
        item.SetActive(false);
        CarSelectionScrollViewItem itemPart = item.AddComponent<CarSelectionScrollViewItem>();
        itemPart.nameObj = Child(item.transform, "Name", typeof(Text));
        itemPart.imageObj = Child(item.transform, "Image", typeof(SpriteRenderer));
        itemPart.infobuttonObj = Child(item.transform, "InfoButton");
        itemPart.questionMark = Child(item.transform, "QuestionMark");
        var cars = (CarSelectionScrollView)part("Cars", typeof(CarSelectionScrollView));
        cars.scrollViewItemPrefab = item;
        cars.p1Portrait = Child(screenObject.transform, "Portrait", typeof(Image));
        cars.currentItemName = (Text)part("CarName", typeof(Text));
        Child(cars.currentItemName.transform, "BuyButton", typeof(EmergeButtonScript));
        screen.scrollViewPortrait = cars.gameObject;
        // Activated last, so the handler and every screen part wake together with all references
        // in place.
        handler.gameObject.SetActive(true);
        return screen;
    }

    [Fact]
    public void ANewPlayerUpgradesItsFormulaCarWithThePointsItWinsAndHalfAStatDressesTheCar()
    {
        World.NewRun();
        // The cars' prefabs in the build's Resources: the formula car is the fifth.
        foreach (int id in Enumerable.Range(1, 5))
        {
            var car = new GameObject(((CarID)id).ToString());
            car.SetActive(false);
            CarBehavior data = car.AddComponent<CarBehavior>();
            data.id = id;
            data.nameKey = ((CarID)id).ToString();
            data.maxDensityLevel = 4;
            AssetStore.Put("Cars/" + car.name, car);
        }
        Program.OpenFirstScene();
        World.Frames(30);
        MenuHandler handler;
        CharacterUpgradeMenu screen = UpgradeScreen(out handler);
        World.Frames(2);
        // Sixty frames after the transition the screen's animation has finished, showing no points
        // and the random car.
        handler.TransitionToNextScreen(Utils.Menus.CharacterUpgrade);
        World.Frames(60);

        Assert.True(handler.IsAnimationFinished());
        Assert.Equal("0", screen.points.text);
        Assert.Equal("Random", screen.scrollViewPortrait.GetComponent<CarSelectionScrollView>().currentItemName.text);

        // A free spin of the prize machine wins 3 upgrade points of the formula car.
        var prize = ScriptableObject.CreateInstance<PrizeMachineItemUpgradePoint>();
        // The single prize is 3 upgrade points for the formula car, set through the asset's
        // private fields.
        World.Set(prize, "prizeType", PrizeMachineObject.PrizeMachinePrizeType.UpgradePoint);
        World.Set(prize, "character", CarID.formula);
        World.Set(prize, "upgradePointAmount", 3);
        var machineObject = new GameObject("PrizeMachine");
        machineObject.SetActive(false);
        World.Set(machineObject.AddComponent<PrizeMachineUI>(), "_prizes", new List<PrizeMachineObject> { prize });
        machineObject.SetActive(true);
        // With one free spin in the player data, OnClickSpin can award the prize.
        Game.PlayerData.freeSpins = 1;
        machineObject.GetComponent<PrizeMachineUI>().OnClickSpin();
        World.Frames(150);
        // Leaving and reopening the screen makes it show the 3 points won.
        handler.TransitionToPreviousScreen();
        World.Frames(60);
        handler.TransitionToNextScreen(Utils.Menus.CharacterUpgrade);
        World.Frames(60);
        Assert.Equal("3", screen.points.text);

        // Two mass upgrades cost a point each, leaving 3 - 2 = 1 point and mass at 2 of 4.
        // Reaching half the max level sets UpgradedformulaSkin as the car group's skin in the
        // formulaP1 outfit.
        screen.OnClickIncreseMass();
        screen.OnClickIncreseMass();
        Assert.Equal("1", screen.points.text);
        Assert.Equal("2/4", screen.massLevel.text);
        Assert.Equal("UpgradedformulaSkin", Game.PlayerData.CustomOutfits["formulaP1"].SkinsetGroupToSkinsetID[SkinGroups.Car]);
    }

    // The "Menu" scene with its event system and the daily reward popup as its prefab holds it: three
    // panels of five days, the timer's label, the spin lights and the flying coins.
    static DailyRewardPopup MenuWithDailyReward()
    {
        new GameObject("EventSystem", typeof(EventSystem));
        GameObject[] menus;
        MenuHandler handler = MenuScene(out menus);
        GameObject popupObject = Child(handler.transform, "DailyRewardPopup");
        popupObject.SetActive(false);
        // Built inactive under the handler, so its fields are filled before it wakes together with
        // the handler.
        DailyRewardPopup popup = popupObject.AddComponent<DailyRewardPopup>();
        foreach (string part in new[] { "closeButton", "spinButton", "exclamationBubble", "timeUntilRewardObj" })
            World.Set(popup, part, Child(popupObject.transform, part));
        Child(popup.timeUntilRewardObj.transform, "Label", typeof(Text));
        popup.flyingCoinsParticleSystemObj = Child(popupObject.transform, "FlyingCoins", typeof(ParticleSystem));
        popup.spinLights = Enumerable.Range(1, 5).Select(day => Child(popupObject.transform, "SpinLight" + day)).ToArray();
        foreach (string panel in new[] { "firstSetOfDaysPanel", "nextSetOfDaysPanel", "nextSetOfDaysAnimatedPanel" })
        {
            // Each panel gets an Animator and five children, Day1 to Day5, each with three images
            // and two labels.
            GameObject days = Child(popupObject.transform, panel, typeof(Animator));
            for (int day = 1; day <= 5; day++)
            {
                GameObject dayObject = Child(days.transform, "Day" + day);
                foreach (string image in new[] { "BaseImage", "Glow", "CheckMark" }) Child(dayObject.transform, image, typeof(Image));
                foreach (string label in new[] { "DayLabel", "RewardLabel" }) Child(dayObject.transform, label, typeof(Text));
            }
            World.Set(popup, panel, days);
        }
        // Set as the handler's popup, so the main menu can open it.
        World.Set(handler, "_dailyRewardPopup", popup);
        handler.gameObject.SetActive(true);
        return popup;
    }

    [Fact]
    public void TheMainMenuGivesTheDailyRewardOnceADayAndTheStreakIsSavedWithTheGame()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(2);
        PlayerLoop.Quit();
        Program.OpenFirstScene(); // not the first run any more
        World.Frames(30);
        // Coins are read after the reload, so the reward is measured from here.
        int coins = Game.PlayerData.coins;

        DailyRewardPopup popup = MenuWithDailyReward();
        World.Frames(60);
        Assert.True(popup.gameObject.activeSelf);
        // The first menu of the day shows the popup and grants 100 coins.
        Assert.Equal(coins + 100, Game.PlayerData.coins);
        PlayerLoop.Quit();

        Program.OpenFirstScene();
        World.Frames(30);
        // After another reload, the streak of 1 day is read back from the save, and the same day's
        // menu keeps the popup closed.
        Assert.Equal(1, Game.PlayerData.DailyReward.consecutiveDays);
        popup = MenuWithDailyReward();
        World.Frames(60);
        Assert.False(popup.gameObject.activeSelf);
    }

    [Fact]
    public void AChallengeCopyGetsItsOwnEndConditionsAndRunsItsInstantiationOnce()
    {
        DailyChallenge template = DailyChallenge.ChallengeWithAction(dc =>
        {
            dc.endConditions = new[] { new Mission.EndCondition { type = Mission.EndConditionType.FootballGoals, amountRequired = 3 } };
            dc.instantiationAction = c => c.endConditions[0].amountRequired = 5;
        });

        // The copy runs the template's instantiation action once, so its condition becomes 5 while
        // the template's stays 3, which shows the end conditions are not shared. The copy drops
        // the action, while the template keeps it for later copies.
        DailyChallenge copy = template.instantiatedChallenge();

        Assert.Equal(5, copy.endConditions[0].amountRequired);
        Assert.Equal(3, template.endConditions[0].amountRequired);
        Assert.Null(copy.instantiationAction);
        Assert.NotNull(template.instantiationAction);
    }
}
