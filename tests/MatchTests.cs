using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MatchTests
{
    static GameManager Game { get { return GameManager.Instance; } }

    // What the scene or the prefab would hold in a component's serialized field.
    // The match scene of the tournament without its cars, level and camera, which are prefabs.
    class MatchWithoutAssets : TournamentGameScene
    {
        protected override void Init() { }
    }

    class Observer : ILorvaRelObserver
    {
        public readonly List<string> Received = new List<string>();
        public void EventHappened(LorvaRel se) { Received.Add(se.EventName); }
        public string ObserverId() { return "Observer"; }
    }

    static InputSettings Input()
    {
        return ScriptableObject.CreateInstance<InputSettings>();
    }

    // The frame-driven input of a match scene: the update hub and the input manager reading the settings.
    static InputSettings InputInScene()
    {
        InputSettings settings = Input();
        new GameObject("UpdateManager").AddComponent<UpdateManager>();
        var input = new GameObject("SportsInputManager");
        input.SetActive(false);
        World.Set(input.AddComponent<SportsInputManager>(), "_inputSettings", settings);
        input.SetActive(true);
        return settings;
    }

    // A car as its prefab holds it: body, ground helper, tyre lists, trigger areas and data.
    static Car NewCar(PlayerType player, float x = 0f)
    {
        var carObject = new GameObject("Car" + player);
        carObject.transform.position = new Vector3(x, 0f, 0f);
        Car car = carObject.AddComponent<Car>();
        var data = ScriptableObject.CreateInstance<SuperSoccerCarData>();
        data.DEBUG_JumpDirection = Vector2.up;
        World.Set(data, "_superJumpForce", 10f);
        World.Set(car, "_player", player);
        World.Set(car, "_body", carObject.AddComponent<Rigidbody2D>());
        World.Set(car, "_groundHelper", carObject.AddComponent<GroundHelper>());
        World.Set(car, "_leftTyres", new List<PracticeTyreBehaviour>());
        World.Set(car, "_rightTyres", new List<PracticeTyreBehaviour>());
        World.Set(car, "_carData", ScriptableObject.CreateInstance<CarData>());
        World.Set(car, "_superSoccerCarData", data);
        typeof(Car).GetField("_triggerAreas", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(car, System.Activator.CreateInstance(typeof(Car).GetField("_triggerAreas", BindingFlags.Instance | BindingFlags.NonPublic).FieldType));
        car.Init();
        return car;
    }

    static Goal NewGoal(PlayerType owner)
    {
        Goal goal = new GameObject("Goal" + owner).AddComponent<Goal>();
        World.Set(goal, "_player", owner);
        return goal;
    }

    static void Score(Goal goal)
    {
        var ball = new GameObject("Ball") { tag = "Football" };
        typeof(Goal).GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(goal, new object[] { ball.AddComponent<CircleCollider2D>() });
    }

    [Fact]
    public void EachGoalScoresForTheOtherSideAndTheFirstToThreeEndsTheMatchWithTheResultSaved()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(5);
        MatchSettingsManager settings = MatchSettingsManager.Instance;
        MatchWithoutAssets match = new GameObject("TournamentGameScene").AddComponent<MatchWithoutAssets>();
        Goal p1Goal = NewGoal(PlayerType.Player1);
        Goal p2Goal = NewGoal(PlayerType.Player2);
        World.Frames(1);

        Score(p1Goal);
        Score(p1Goal);
        Score(p2Goal);
        Assert.Equal(1, match.GoalsP1);
        Assert.Equal(2, match.GoalsP2);
        Assert.Equal(MatchScene.MatchState.OnGoing, match.CurrentMatchState);

        Score(p1Goal);
        Score(p2Goal);
        World.Frames(2);

        Assert.Equal(MatchScene.MatchState.End, match.CurrentMatchState);
        Assert.Equal(2, match.GoalsP1);
        Assert.Equal(3, match.GoalsP2);
        Assert.Equal(2, Game.PlayerData.pendingTournamentMatchResult);
        MatchRecord record = settings.MatchRecords[settings.MatchRecords.Length - 1];
        Assert.Equal(1, record.WinningPlayer);
        Assert.Equal(3, record.GoalsP2);
        Assert.True(UnityEngine.SceneManagement.SceneManager.GetSceneByName("MatchEndScreenDefeat").isLoaded);

        PlayerLoop.Quit();
        Program.OpenFirstScene();
        World.Frames(5);
        Assert.Equal(2, Game.PlayerData.pendingTournamentMatchResult);
    }

    [Fact]
    public void ThePauseButtonPausesAnOngoingMatchAndUnpausesItButNotOnceTheMatchHasEnded()
    {
        World.NewRun();
        InputSettings input = InputInScene();
        MatchWithoutAssets match = new GameObject("TournamentGameScene").AddComponent<MatchWithoutAssets>();
        var observer = new Observer();
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, DDGameEvents.PauseGame);
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, DDGameEvents.UnpauseGame);
        World.Frames(1);

        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(MatchScene.MatchState.Paused, match.CurrentMatchState);
        Assert.Equal(0f, Time.timeScale);

        CrossPlatformInputManager.SetButtonUp(input.PauseButtonName);
        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(MatchScene.MatchState.OnGoing, match.CurrentMatchState);
        Assert.Equal(1f, Time.timeScale);

        World.Set(match, "_matchState", MatchScene.MatchState.End);
        CrossPlatformInputManager.SetButtonUp(input.PauseButtonName);
        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "PauseGame", "UnpauseGame" }, observer.Received);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, DDGameEvents.PauseGame);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, DDGameEvents.UnpauseGame);
    }

    [Fact]
    public void TheAIChasesTheBallAheadOrBehindAndWithoutABallDrivesBackToItsOwnGoal()
    {
        World.NewRun();
        Car own = NewCar(PlayerType.Player1, 0f);
        Car opponent = NewCar(PlayerType.Player2, 300f);
        typeof(BasicScene).GetField("loadedCars", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new List<Car> { own, opponent });
        BasicScene.ActiveP1Goals.Clear();
        BasicScene.ActiveP2Goals.Clear();
        BasicScene.ActiveBalls.Clear();
        BasicScene.ActiveP1Goals.Add(new GameObject("P1Goal") { transform = { position = new Vector3(-600f, 0f, 0f) } }.transform);
        BasicScene.ActiveP2Goals.Add(new GameObject("P2Goal") { transform = { position = new Vector3(600f, 0f, 0f) } }.transform);
        var ai = new SuperSoccerAIController { CarToControl = own, Player = PlayerType.Player1, AIControlsOn = true };
        Rigidbody2D ahead = new GameObject("BallAhead").AddComponent<Rigidbody2D>();
        ahead.position = new Vector2(400f, 0f);

        BasicScene.ActiveBalls.Add(ahead);
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.BallFront, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingRight);

        BasicScene.ActiveBalls.Clear();
        Rigidbody2D behind = new GameObject("BallBehind").AddComponent<Rigidbody2D>();
        behind.position = new Vector2(-50f, 0f);
        BasicScene.ActiveBalls.Add(behind);
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.BallBack, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingLeft);

        BasicScene.ActiveBalls.Clear();
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.OwnGoal, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingLeft);
        Assert.Equal(-1f, own.MovingRight);
    }

    [Fact]
    public void TheOnScreenButtonsOfEachPlayerSteerAndJumpTheirOwnCarThroughCrossPlatformInput()
    {
        World.NewRun();
        InputSettings input = InputInScene();
        Car p1Car = NewCar(PlayerType.Player1);
        Car p2Car = NewCar(PlayerType.Player2);
        var hud = new GameObject("Controls");
        hud.SetActive(false);
        ControlButtonsController p1Buttons = hud.AddComponent<ControlButtonsController>();
        World.Set(p1Buttons, "_inputSettings", input);
        ControlButtonsController p2Buttons = hud.AddComponent<ControlButtonsController>();
        World.Set(p2Buttons, "_inputSettings", input);
        World.Set(p2Buttons, "_player", PlayerType.Player2);
        ActionButton p1Jump = hud.AddComponent<ActionButton>();
        World.Set(p1Jump, "_inputSettings", input);
        PlayerController p1 = hud.AddComponent<PlayerController>();
        p1.Player = PlayerType.Player1;
        p1.CarToControl = p1Car;
        PlayerController p2 = hud.AddComponent<PlayerController>();
        p2.Player = PlayerType.Player2;
        p2.CarToControl = p2Car;
        hud.SetActive(true);
        var jumps = new List<Car>();
        Car.DoOnCarEvent onJump = (sender, player) => jumps.Add(sender);
        Car.OnJump += onJump;
        World.Frames(1);

        p1Buttons.OnLeftControlButtonDown();
        p2Buttons.OnRightControlButtonDown();
        World.Frames(1);
        Assert.Equal(1f, p1Car.MovingLeft);
        Assert.Equal(-1f, p1Car.MovingRight);
        Assert.Equal(1f, p2Car.MovingRight);
        Assert.Equal(-1f, p2Car.MovingLeft);

        p1Buttons.OnRightControlButtonDown();
        p1Buttons.OnLeftControlButtonUp();
        p1Jump.OnActionButtonDown();
        World.Frames(2);
        Car.OnJump -= onJump;
        Assert.Equal(1f, p1Car.MovingRight);
        Assert.Equal(-1f, p1Car.MovingLeft);
        Assert.Equal(new[] { p1Car }, jumps);
        Assert.True(p1Car.Body.velocity.y > 0f);
    }
}
