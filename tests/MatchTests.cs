/*
 * Runs whole match flows inside an in-process Unity world and checks the results frame by frame.
 * Helpers stand in for the Resources and the scene content. Prefabs are built inactive and put in
 * AssetStore, and private serialized fields are filled through World.Set while their object is
 * still inactive, so each component's wake-up already sees them. StartLeagueRound chains a fresh
 * run, the first scene, the league's Play and a scene-load hook that builds the
 * TournamentGameScene objects. It hands back a getter because that match object only exists once
 * the load has happened. Tests share the GameManager singleton and BasicScene's static lists of
 * cars, balls and goals, and each test that registers an observer removes it at its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class MatchTests
{
    /// <summary>
    /// Read on every access rather than cached, so after PlayerLoop.Quit and a reopened first scene
    /// it follows whichever instance GameManager.Instance returns then.
    /// </summary>
    static GameManager Game { get { return GameManager.Instance; } }

    /// <summary>
    /// Records each delivered event's name in arrival order, so a test can assert both which events
    /// fired and their sequence.
    /// </summary>
    class Observer : ILorvaRelObserver
    {
        public readonly List<string> Received = new List<string>();
        public void EventHappened(LorvaRel se) { Received.Add(se.EventName); }
        public string ObserverId() { return "Observer"; }
    }

    // The frame-driven input of a match scene: the update hub and the input manager reading the settings.
    static InputSettings InputInScene()
    {
        InputSettings settings = ScriptableObject.CreateInstance<InputSettings>();
        new GameObject("UpdateManager").AddComponent<UpdateManager>();
        var input = new GameObject("SportsInputManager");
        // The object is held inactive while the settings field is set, so the input manager's
        // wake-up, which runs on SetActive(true), already finds its settings.
        input.SetActive(false);
        World.Set(input.AddComponent<SportsInputManager>(), "_inputSettings", settings);
        input.SetActive(true);
        return settings;
    }

    // A prefab is built inactive, so that nothing of it wakes before the asset store holds it.
    static GameObject Prefab(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// x is a world-space position on the horizontal axis. y and z stay zero.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, 0f, 0f);
        return go;
    }

    // A car as its prefab holds it: body, a tyre each side, ground helper, skin anchors and data.
    static GameObject CarPrefab(PlayerType player)
    {
        GameObject carObject = Prefab("formula_" + ((int)player + 1));
        Car car = carObject.AddComponent<Car>();
        // Each side gets one tyre child with its own Rigidbody2D and CircleCollider2D, held in the
        // car as a one-element list.
        foreach (string side in new[] { "_leftTyres", "_rightTyres" })
        {
            GameObject tyre = Child(carObject, side, 0f);
            World.Set(car, side, new List<PracticeTyreBehaviour> { tyre.AddComponent<PracticeTyreBehaviour>() });
            World.Set(tyre.GetComponent<PracticeTyreBehaviour>(), "_tyre", tyre.AddComponent<Rigidbody2D>());
            World.Set(tyre.GetComponent<PracticeTyreBehaviour>(), "_collider", tyre.AddComponent<CircleCollider2D>());
        }
        var data = ScriptableObject.CreateInstance<SuperSoccerCarData>();
        // A straight-up debug jump direction with a super-jump force of 10 is what lets the last
        // test see a positive vertical velocity after a jump.
        data.DEBUG_JumpDirection = Vector2.up;
        World.Set(data, "_superJumpForce", 10f);
        World.Set(car, "_player", player);
        World.Set(car, "_body", carObject.AddComponent<Rigidbody2D>());
        World.Set(car, "_groundHelper", carObject.AddComponent<GroundHelper>());
        World.Set(car, "_skinAnchors", carObject.AddComponent<CarSkinAnchors>());
        World.Set(car, "_carData", ScriptableObject.CreateInstance<CarData>());
        World.Set(car, "_superSoccerCarData", data);
        return carObject;
    }

    /// <summary>
    /// For tests without a car loader: the prefab is activated and Init is called directly.
    /// </summary>
    static Car NewCar(PlayerType player)
    {
        GameObject carObject = CarPrefab(player);
        carObject.SetActive(true);
        carObject.GetComponent<Car>().Init();
        return carObject.GetComponent<Car>();
    }

    // What the build's Resources hold for a Super Soccer match: both formula cars, the first
    // round's level (its goals and ball spawn) and the arena's background.
    static void HoldMatchPrefabs()
    {
        AssetStore.Put("NewCars/formula_1", CarPrefab(PlayerType.Player1));
        AssetStore.Put("NewCars/formula_2", CarPrefab(PlayerType.Player2));
        GameObject levelObject = Prefab("Level");
        Level level = levelObject.AddComponent<Level>();
        foreach (PlayerType owner in new[] { PlayerType.Player1, PlayerType.Player2 })
        {
            // Player1's goal sits at x -600 and Player2's at 600, with the ball spawn at 0 between
            // them.
            GameObject goal = Child(levelObject, "Goal" + owner, owner == PlayerType.Player1 ? -600f : 600f);
            World.Set(goal.AddComponent<Goal>(), "_player", owner);
            World.Set(level, owner == PlayerType.Player1 ? "_p1Goal" : "_p2Goal", goal.transform);
        }
        World.Set(level, "_ballSpawnLocation", Child(levelObject, "BallSpawn", 0f).transform);
        // The level's key is built from the numeric value of LevelID.soccerfield.
        AssetStore.Put("NewLevels/Level" + (int)LevelID.soccerfield, levelObject);
        AssetStore.Put("Scene/ArenaBackgroundPractice", Prefab("ArenaBackgroundPractice"));
    }

    // What a match scene holds: the camera, the scene's component with its data, loaders and
    // both players' controllers.
    static T MatchSceneObjects<T>() where T : MatchScene
    {
        // The MainCamera tag is what Camera.main looks up.
        new GameObject("Main Camera", typeof(Camera), typeof(ProCamera2D)).tag = "MainCamera";
        // The scene object stays inactive until every field below is set, so the MatchScene wakes
        // with a complete setup.
        GameObject sceneObject = Prefab(typeof(T).Name);
        T match = sceneObject.AddComponent<T>();
        var data = ScriptableObject.CreateInstance<MatchData>();
        GameObject ball = Prefab("Ball");
        // The same tag Score gives the object it pushes into a goal's trigger.
        ball.tag = "Football";
        ball.AddComponent<Rigidbody2D>();
        AssetStore.Put(null, ball);
        GameObject effect = Prefab("RespawnEffect");
        AssetStore.Put(null, effect);
        World.Set(data, "_ballPrefab", ball);
        World.Set(data, "_respawnEffectPrefab", effect);
        World.Set(data, "_defaultLevel", MatchSettingsManager.Instance.GetTournamentLevel(1));
        World.Set(match, "_matchData", data);
        World.Set(match, "_carLoader", sceneObject.AddComponent<CarLoader>());
        World.Set(match, "_levelLoader", sceneObject.AddComponent<LevelLoader>());
        // Two PlayerController components on one object, one for each player.
        World.Set(match, "_player1Controller", sceneObject.AddComponent<PlayerController>());
        World.Set(match, "_player2Controller", sceneObject.AddComponent<PlayerController>());
        sceneObject.SetActive(true);
        return match;
    }

    /// <summary>The league's Play, then the match scene the match-up screen loads, as the scene holds it.</summary>
    static Func<TournamentGameScene> StartLeagueRound()
    {
        // A fresh world and 30 frames on the first scene let its singletons start before the match
        // prefabs are held.
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(30);
        HoldMatchPrefabs();
        TournamentGameScene match = null;
        // Subscribed before the load starts, so it fires when the scene arrives. The name check
        // matters because later loads, such as the victory end screen, raise the same event.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "TournamentGameScene") match = MatchSceneObjects<TournamentGameScene>(); };
        new GameObject("LeagueManager").AddComponent<LeagueManager>().OnClickPlay();
        SceneManager.LoadSceneAsync("TournamentGameScene");
        // match stays null until the load completes on a later frame, so callers must run frames
        // before calling the getter.
        return () => match;
    }

    // What the physics engine sends when something tagged so enters the trigger.
    static void Touch(Component trigger, string tag)
    {
        // A new tagged object is made on each call. OnTriggerEnter2D is a non-public Unity
        // message, so it is found and invoked through reflection with the new object's collider.
        var other = new GameObject(tag) { tag = tag };
        trigger.GetType().GetMethod("OnTriggerEnter2D", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(trigger, new object[] { other.AddComponent<CircleCollider2D>() });
    }

    /// <summary>
    /// One ball entering the given goal's trigger.
    /// </summary>
    static void Score(Transform goal)
    {
        Touch(goal.GetComponent<Goal>(), "Football");
    }

    /// <summary>
    /// Builds the points-gained dialog prefab with a row template of label and points texts, a
    /// title and a rank-points text, and makes it the manager's only dialog for the league's second
    /// run.
    /// </summary>
    static DialogManager DialogManagerWithPointsDialog()
    {
        GameObject prefab = Prefab("TournamentPointsGainedDialog");
        TournamentPointsGainedDialog dialog = prefab.AddComponent<TournamentPointsGainedDialog>();
        GameObject row = Child(prefab, "Row", 0f);
        Child(row, "Label", 0f).AddComponent<Text>();
        Child(row, "Points", 0f).AddComponent<Text>();
        World.Set(dialog, "_rowTemplate", row);
        World.Set(dialog, "_title", Child(prefab, "Title", 0f).AddComponent<Text>());
        World.Set(dialog, "_rankPoints", Child(prefab, "RankPoints", 0f).AddComponent<Text>());
        AssetStore.Put(null, prefab);
        World.Set(DialogManager.Instance, "_dialogs", new Dialog[] { dialog });
        return DialogManager.Instance;
    }

    [Fact]
    public void ALeagueRoundIsPlayedInTheTournamentMatchToThreeGoalsAndTheLeagueTakesItsResultInTheNextRun()
    {
        Func<TournamentGameScene> match = StartLeagueRound();
        var observer = new Observer();
        // Registered before any frame runs, so the MatchStart sent as the scene starts is caught.
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, "MatchStart");
        World.Frames(5);

        // After Play, energy stands at 30 less the tournament cost.
        Assert.Equal(30 - ResourceManager.Instance.GetTournamentCost, Game.PlayerData.energy);
        Assert.Equal(new[] { "MatchStart" }, observer.Received);
        // In a tournament match, slot 0 of ActiveCars holds the player's car and slot 1 the AI's.
        Car player = BasicScene.ActiveCars[0], ai = BasicScene.ActiveCars[1];
        Assert.True(player.IsPlayer);
        Assert.False(ai.IsPlayer);
        Level level = UnityEngine.Object.FindObjectOfType<Level>();
        Assert.Contains(level.P2Goal, BasicScene.ActiveP2Goals);
        Assert.Empty(BasicScene.ActiveBalls);
        // A zero sum shows the AI is not driving before the first ball exists.
        Assert.Equal(0f, ai.MovingLeft + ai.MovingRight);

        World.Frames(95); // the first ball comes 1.5 s after the start, and the AI with it
        Rigidbody2D ball = Assert.Single(BasicScene.ActiveBalls);
        Assert.Equal(level.BallSpawnLocation.position, ball.transform.position);
        // Absolute values are used because an idle direction can read -1, so driving either way
        // counts.
        Assert.NotEqual(0f, System.Math.Abs(ai.MovingLeft) + System.Math.Abs(ai.MovingRight));

        // Trace: P2Goal, P1Goal, P2Goal gives 2-1 and the match goes on. A fourth ball in P2Goal
        // makes 3-1 and ends it, so a ball in Player2's goal scores for Player1.
        Score(level.P2Goal);
        Score(level.P1Goal);
        Score(level.P2Goal);
        Assert.Equal(MatchScene.MatchState.OnGoing, match().CurrentMatchState);
        Score(level.P2Goal);
        // Two frames let the end state and the end-screen load take effect.
        World.Frames(2);

        Assert.Equal(MatchScene.MatchState.End, match().CurrentMatchState);
        Assert.Equal(3, match().GoalsP1);
        // The win leaves a pending result of 1 in the player data, and the record stores winner 0
        // with one goal for Player2.
        Assert.Equal(1, Game.PlayerData.pendingTournamentMatchResult);
        MatchRecord record = MatchSettingsManager.Instance.MatchRecords.Last();
        Assert.Equal(0, record.WinningPlayer);
        Assert.Equal(1, record.GoalsP2);
        Assert.True(SceneManager.GetSceneByName("MatchEndScreenVictory").isLoaded);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, "MatchStart");

        // Quitting and reopening the first scene stands as the next launch, which sees only what
        // the player data carries over.
        PlayerLoop.Quit();
        Program.OpenFirstScene();
        World.Frames(30);
        DialogManagerWithPointsDialog();
        // With a result pending this returns true, moves the round to 1, adds 10 season prize
        // points and clears the pending flag.
        Assert.True(new GameObject("LeagueManager").AddComponent<LeagueManager>().HandleLastMatchResult());
        Assert.Equal(1, Game.PlayerData.tournamentRound);
        Assert.Equal(10, Game.PlayerData.seasonPrizePoints[TournamentSeasonManager.CurrentSeasonName]);
        Assert.Equal(0, Game.PlayerData.pendingTournamentMatchResult);
        Assert.Equal("Opponent", Game.GetString(DatabaseVariables.VariableString.OpponentName));
    }

    [Fact]
    public void ThePauseButtonPausesAnOngoingMatchAndUnpausesItButNotOnceTheMatchHasEnded()
    {
        Func<TournamentGameScene> match = StartLeagueRound();
        InputSettings input = InputInScene();
        var observer = new Observer();
        // The event constants deliver the names PauseGame and UnpauseGame, as the final assertion
        // shows.
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, DDGameEvents.PauseGame);
        LorvaRelManager<DDSportsEventManager>.AddObserver(observer, DDGameEvents.UnpauseGame);
        World.Frames(5);

        // A press during the match pauses it: state Paused and a time scale of 0.
        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(MatchScene.MatchState.Paused, match().CurrentMatchState);
        Assert.Equal(0f, Time.timeScale);

        // Releasing before pressing again makes the next press register as a fresh button-down.
        CrossPlatformInputManager.SetButtonUp(input.PauseButtonName);
        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(MatchScene.MatchState.OnGoing, match().CurrentMatchState);
        Assert.Equal(1f, Time.timeScale);

        // The match is forced into End through its private field. A further press then leaves the
        // time scale at 1 and sends no third event.
        World.Set(match(), "_matchState", MatchScene.MatchState.End);
        CrossPlatformInputManager.SetButtonUp(input.PauseButtonName);
        CrossPlatformInputManager.SetButtonDown(input.PauseButtonName);
        World.Frames(1);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "PauseGame", "UnpauseGame" }, observer.Received);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, DDGameEvents.PauseGame);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(observer, DDGameEvents.UnpauseGame);
    }

    [Fact]
    public void PracticeAfterAMatchStartsWithThePlayersCarAndItsFirstBallComesWhenTheSceneChangeHasEnded()
    {
        StartLeagueRound();
        // 100 frames is past the first ball's 1.5 s delay, which the first test crosses at 5 + 95
        // frames.
        World.Frames(100); // the match's ball is in play
        // The Practice hook builds the PracticeScene objects, and the load goes through
        // SceneController instead of SceneManager.
        SceneManager.sceneLoaded += (scene, mode) => { if (scene.name == "Practice") MatchSceneObjects<PracticeScene>(); };
        SceneController.Instance.LoadScene("Practice");
        World.Frames(5);

        // Only the player's car is loaded, and the scene's PlayerController is given it to drive.
        Car car = Assert.Single(BasicScene.ActiveCars);
        Assert.True(car.IsPlayer);
        Assert.Same(car, UnityEngine.Object.FindObjectOfType<PlayerController>().CarToControl);
        // The practice ball is counted from the end of the scene change, so it takes another 95
        // frames to appear.
        World.Frames(95);
        Assert.Single(BasicScene.ActiveBalls);
    }

    [Fact]
    public void InALocalTwoPlayerMatchEachPlayersButtonsDriveOnlyTheirOwnCar()
    {
        World.NewRun();
        Program.OpenFirstScene();
        World.Frames(30);
        HoldMatchPrefabs();
        InputSettings input = InputInScene();
        // A plain MatchScene, not the tournament one.
        MatchSceneObjects<MatchScene>();
        var hud = new GameObject("Controls");
        // Both button controllers share one inactive HUD object while each gets its settings and
        // player.
        hud.SetActive(false);
        var buttons = new Dictionary<PlayerType, ControlButtonsController>();
        foreach (PlayerType player in new[] { PlayerType.Player1, PlayerType.Player2 })
        {
            buttons[player] = hud.AddComponent<ControlButtonsController>();
            World.Set(buttons[player], "_inputSettings", input);
            World.Set(buttons[player], "_player", player);
        }
        hud.SetActive(true);
        World.Frames(2);
        Car p1Car = BasicScene.ActiveCars[0], p2Car = BasicScene.ActiveCars[1];

        // Player2's right and Player1's left are pressed in the same frame, to show that neither
        // press reaches the other car.
        buttons[PlayerType.Player2].OnRightControlButtonDown();
        buttons[PlayerType.Player1].OnLeftControlButtonDown();
        World.Frames(1);
        Assert.Equal(1f, p2Car.MovingRight);
        Assert.NotEqual(1f, p2Car.MovingLeft);
        Assert.NotEqual(1f, p1Car.MovingLeft); // the first car is the AI's
    }

    [Fact]
    public void TheAIChasesTheBallAheadOrBehindAndWithoutABallDrivesBackToItsOwnGoal()
    {
        StartLeagueRound();
        World.Frames(5); // the cars are in, the first ball is not
        Car own = BasicScene.ActiveCars[0];
        // Own car at x 0 and the other car at 300, so a ball at 400 lies ahead and one at -50
        // behind.
        own.transform.position = Vector3.zero;
        BasicScene.ActiveCars[1].transform.position = new Vector3(300f, 0f, 0f);
        // Each tyre's trigger gets a Ground contact, as when the car rests on the pitch.
        foreach (PracticeTyreBehaviour tyre in own.GetComponentsInChildren<PracticeTyreBehaviour>()) Touch(tyre, "Ground");
        World.Frames(1);
        // Cleared so only the balls this test adds are seen.
        BasicScene.ActiveBalls.Clear();
        // Made with new and stepped through OnUpdate with a 60 fps frame time, so no frame loop
        // drives it between the checks.
        var ai = new SuperSoccerAIController { CarToControl = own, Player = PlayerType.Player1, AIControlsOn = true };
        Rigidbody2D ahead = new GameObject("BallAhead").AddComponent<Rigidbody2D>();
        ahead.position = new Vector2(400f, 0f);

        BasicScene.ActiveBalls.Add(ahead);
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.BallFront, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingRight);

        // A second, nearer ball ahead: the AI still drives at the ball in front.
        Rigidbody2D nearer = new GameObject("NearerBallAhead").AddComponent<Rigidbody2D>();
        nearer.position = new Vector2(200f, 0f);
        BasicScene.ActiveBalls.Add(nearer);
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.BallFront, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingRight);

        // Ball at -50, behind the car at 0: target BallBack and the car drives left.
        BasicScene.ActiveBalls.Clear();
        Rigidbody2D behind = new GameObject("BallBehind").AddComponent<Rigidbody2D>();
        behind.position = new Vector2(-50f, 0f);
        BasicScene.ActiveBalls.Add(behind);
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.BallBack, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingLeft);

        BasicScene.ActiveBalls.Clear();
        // No ball: target OwnGoal. Player1's goal lies at x -600, so the car drives left (1) with
        // right held at -1.
        ai.OnUpdate(1f / 60f);
        Assert.Equal(SuperSoccerAIController.AITarget.OwnGoal, ai.CurrentAITarget);
        Assert.Equal(1f, own.MovingLeft);
        Assert.Equal(-1f, own.MovingRight);
    }

    [Fact]
    public void TheOnScreenButtonsOfEachPlayerSteerAndJumpTheirOwnCarThroughCrossPlatformInput()
    {
        // No scene here: cars come from NewCar, and the buttons, jump button and controllers are
        // set up by hand on one inactive HUD.
        World.NewRun();
        InputSettings input = InputInScene();
        Car p1Car = NewCar(PlayerType.Player1);
        Car p2Car = NewCar(PlayerType.Player2);
        var hud = new GameObject("Controls");
        hud.SetActive(false);
        // p1Buttons' player field is left unset, and the assertions show it drives p1Car.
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
        // Car.OnJump is static, so the handler is removed before the assertions and does not
        // outlive the test.
        Car.DoOnCarEvent onJump = (sender, player) => jumps.Add(sender);
        Car.OnJump += onJump;
        World.Frames(1);

        // A pressed direction reads 1 and the opposite one -1.
        p1Buttons.OnLeftControlButtonDown();
        p2Buttons.OnRightControlButtonDown();
        World.Frames(1);
        Assert.Equal(1f, p1Car.MovingLeft);
        Assert.Equal(-1f, p1Car.MovingRight);
        Assert.Equal(1f, p2Car.MovingRight);
        Assert.Equal(-1f, p2Car.MovingLeft);

        // Right is pressed before left is released, so right wins. The jump is pressed in the same
        // frame.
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
