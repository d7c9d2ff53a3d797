using System.Collections.Generic;
using System.Reflection;
using Serializer;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The older match stack (scene "Game"): rounds, goals, sudden death and the LAN sync of transforms.
public class LegacyMatchTests
{
    /// <summary>
    /// Invokes an instance method by name, public or not, so private Unity message handlers such as
    /// OnTriggerEnter2D can be fired directly.
    /// </summary>
    static void Call(object component, string method, params object[] args)
    {
        // A name that matches no method makes GetMethod return null and this line throws
        // NullReferenceException. Two overloads with the name give AmbiguousMatchException. An
        // exception inside the handler arrives wrapped in TargetInvocationException.
        component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(component, args);
    }

    // What the "Game" scene holds: an arena with its two spawn points, as the level prefab has it.
    static Arena NewArena(int id, params Utils.SuddenDeathType[] suddenDeaths)
    {
        var arena = new GameObject("Arena").AddComponent<Arena>();
        arena.id = id;
        arena.suddenDeathTypes = suddenDeaths;
        // An empty array rather than null, so a test that wants a delay replaces it, as the hazard
        // test does.
        arena.suddenDeathDelays = new Arena.SuddenDeathDelay[0];
        // The two spawn points are children of the arena, named Spawn1 and Spawn2.
        new GameObject("Spawn1").transform.SetParent(arena.transform);
        new GameObject("Spawn2").transform.SetParent(arena.transform);
        return arena;
    }

    // What a football "Game" scene holds: the arena, the ball, its score keeper, player 1's goal and the match.
    static FootballGoal FootballGame(int level, out Collider2D ball)
    {
        NewArena(level);
        // The ball carries its own Rigidbody2D, so its collider's attachedRigidbody finds a body.
        // It is tagged "Football".
        ball = new GameObject("Ball", typeof(Rigidbody2D)) { tag = "Football" }.AddComponent<CircleCollider2D>();
        new GameObject("ScoreCounter").AddComponent<ScoreCounter>().ball = ball.gameObject;
        // The goal sits under a parent that has an Animator, as in the level, rather than at the
        // scene root.
        var goalParent = new GameObject("Goals", typeof(Animator));
        var goal = new GameObject("RedGoal").AddComponent<FootballGoal>();
        goal.transform.SetParent(goalParent.transform);
        // The match object must carry the name in Loader.SCENE_MANAGER_NAME. Here it is a
        // FootballScene.
        new GameObject(Loader.SCENE_MANAGER_NAME).AddComponent<FootballScene>();
        return goal;
    }

    // A mission tree with its root mission node, handed the menu's popup, buttons and scroll view as
    // NewProgressionMenu hands them.
    static SportsTree MissionTree(int missionId)
    {
        // Every UI part gets a RectTransform and an Image, so code that looks either up on them
        // finds one.
        GameObject Ui(string name) => new GameObject(name, typeof(RectTransform), typeof(Image));
        var tree = new GameObject("Tree", typeof(Canvas)).AddComponent<SportsTree>();
        var node = Ui("Node").AddComponent<SportsNode>();
        node.transform.SetParent(tree.transform);
        // dataId, the node's state parts and the tree's root are set by field name through
        // World.Set.
        World.Set(node, "dataId", missionId);
        foreach (string part in new[] { "locked", "unlockable", "unlocked", "finished", "colorRing", "justFinishedAnimationObject" })
            World.Set(node, part, Ui(part));
        World.Set(tree, "root", node);
        tree.BackgroundButton = Ui("Background").AddComponent<Button>();
        tree.MissionPopup = Ui("MissionPopup");
        tree.MissionTooltip = Ui("MissionTooltip");
        tree.PlayButton = Ui("Play");
        tree.UnlockButton = Ui("Unlock");
        tree.UnlockCost = new GameObject("Cost").AddComponent<Text>();
        tree.NextMissionButton = Ui("NextMission");
        tree.NodeZoomLocation = new GameObject("Zoom").transform;
        tree.ScrollRect = new GameObject("Scroll").AddComponent<ScrollRect>();
        tree.ScrollRect.content = Ui("Content").GetComponent<RectTransform>();
        return tree;
    }

    static GameManager.MatchSettings Settings(int level, int matchLength)
    {
        // Resets the singleton manager's scores and timer so a run starts from 0:0. matchLength is
        // the number of goals that wins the match: with 2, the second goal ends it.
        GameManager gman = SingletonBase<GameManager>.Instance;
        gman.matchLength = matchLength;
        gman.footballScore1 = 0;
        gman.footballScore2 = 0;
        gman.matchSettings.level = level;
        gman.matchSettings.demoMode = true;
        gman.matchSettings.timer = 0f;
        // MatchSettings is a reference type, because assigning a field of a method's return value
        // would not compile for a struct. So a caller's Settings(...).suddenDeathTime = 0f changes
        // the manager's own settings.
        return gman.matchSettings;
    }

    [Fact]
    public void AGoalCountsOnceARoundAndTheMatchIsWonAtMatchLength()
    {
        World.NewRun();
        // Level 7, two goals to win, and no sudden-death countdown.
        Settings(7, 2).suddenDeathTime = 0f;
        Collider2D ball;
        FootballGoal goal = FootballGame(7, out ball);
        var scored = new List<string>();
        var states = new List<GameStateEvent>();
        BaseScene.DoOnPlayerScored onScored = (p, s, won) => scored.Add(p + ":" + s + ":" + won);
        BaseScene.DoOnGameStateChanged onState = e => states.Add(e);
        BaseScene.PlayerScored += onScored;
        BaseScene.GameStateChanged += onState;
        try
        {
            World.Frames(2);
            // Two trigger messages in the same frame must count as one goal.
            Call(goal, "OnTriggerEnter2D", ball);
            Call(goal, "OnTriggerEnter2D", ball);
            World.Frames(2);
            // Each entry is player:score:won, so "1:1:False" is player 1 at one goal, match not
            // yet won.
            Assert.Equal(new[] { "1:1:False" }, scored);
            Assert.Equal(1, SingletonBase<GameManager>.Instance.footballScore1);

            // 150 frames, 2.5 s at the 1/60 s frame step, pass before the next goal so the new
            // round has begun.
            World.Frames(150);
            Call(goal, "OnTriggerEnter2D", ball);
            World.Frames(2);
            // The second goal reaches matchLength 2, so it is reported as won, and the last state
            // change is GameEnded.
            Assert.Equal(new[] { "1:1:False", "1:2:True" }, scored);
            Assert.Equal(GameStateEvent.GameEnded, states[states.Count - 1]);
        }
        finally
        {
            BaseScene.PlayerScored -= onScored;
            BaseScene.GameStateChanged -= onState;
        }
    }

    [Fact]
    public void APlayedMissionIsDoneOnlyAfterAMatchThatReachedItsTemplatesScore()
    {
        World.NewRun();
        // The mission's template in the manager's list: one goal to win, within two seconds.
        var template = ScriptableObject.CreateInstance<SportsMissionTemplate>();
        // The template is mission 9 on level "7". Its settings are a score of "1_0", a time limit
        // of "2" seconds in which player 1 must win, and the car scales "1.5_0.8".
        World.Set(template, "_missionID", 9);
        World.Set(template, "level", "7");
        var score = new SportsMissionSetting();
        World.Set(score, "MissionSettingParameter", "1_0");
        var time = new SportsMissionSetting();
        World.Set(time, "MissionSettingType", SportsMissionSettingType.EndAfterTime_PlayerToWin);
        World.Set(time, "MissionSettingParameter", "2");
        // The cars' scales, written with a decimal point whatever the device's language.
        var scale = new SportsMissionSetting();
        World.Set(scale, "MissionSettingType", SportsMissionSettingType.ScaleP1_P2);
        World.Set(scale, "MissionSettingParameter", "1.5_0.8");
        World.Set(template, "missionSettings", new[] { score, time, scale });
        World.Set(NewSportsMissionManager.Instance, "SportsMissions", new List<SportsMissionTemplate> { template });
        FootballGoal goal = null;
        Collider2D ball = null;
        // Loading the "Game" scene from the menu runs this handler, which builds the football
        // objects there, so goal and ball are filled only once play starts.
        UnityEngine.Events.UnityAction<Scene, LoadSceneMode> buildGame = (scene, mode) => { if (scene.name == "Game") goal = FootballGame(7, out ball); };
        SceneManager.sceneLoaded += buildGame;
        // The menu names the tree it opens, under which the nodes' states are kept.
        GameManager.Instance.activeTree = "Football";
        SportsTree tree = MissionTree(9);
        System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // Under fr-FR the decimal separator is a comma. The p1Scale assert checks that "1.5" is
        // still read as 1.5 and not misparsed.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");
        try
        {
            // First a match with no goal, then one with a goal. Only the second should finish the
            // mission.
            foreach (bool scores in new[] { false, true })
            {
                tree.Show(null);
                tree.OnClickNode(tree.Root);
                tree.OnClickPlay();
                World.Frames(5);
                Assert.Equal(1.5f, GameManager.Instance.matchSettings.p1Scale);
                if (scores) Call(goal, "OnTriggerEnter2D", ball);
                // 130 frames, about 2.17 s, run past the 2 s limit so the match ends.
                World.Frames(130);

                // Back in the menu, a new copy of the tree resolves the mission just played.
                tree = MissionTree(9);
                // A fresh tree stands for the menu returning. It resolves the played mission from
                // GameManager.missionThatWasPlayed.
                tree.TryToFinishMission(GameManager.Instance.missionThatWasPlayed);
                // With no goal the node stays Unlocked. With the template's one goal it becomes
                // Done.
                Assert.Equal(scores ? TreeNodeDataObject.NodeStateEnum.Done : TreeNodeDataObject.NodeStateEnum.Unlocked, tree.Root.Status);
            }
        }
        finally
        {
            SceneManager.sceneLoaded -= buildGame;
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AHelmetHitLosesTheRoundForItsPlayerAndTwoHitsAtOnceAreADraw()
    {
        World.NewRun();
        // Level 3, five points to win, no sudden death.
        Settings(3, 5).suddenDeathTime = 0f;
        NewArena(3);
        new GameObject(Loader.SCENE_MANAGER_NAME).AddComponent<BaseScene>();
        // Each car as its prefab holds it: the helmet a body of its own under the car's root.
        var helmets = new HelmetBehaviour[2];
        for (int player = 1; player <= 2; player++)
        {
            var car = new GameObject("Car" + player).AddComponent<CarBehavior>();
            car.SetPlayer(player);
            var helmet = new GameObject("Helmet", typeof(Rigidbody2D), typeof(CircleCollider2D)) { tag = "Helmet" };
            helmet.transform.SetParent(car.transform);
            helmets[player - 1] = helmet.AddComponent<HelmetBehaviour>();
        }
        var ground = new Collision2D { collider = new GameObject("Ground") { tag = "Ground" }.AddComponent<BoxCollider2D>() };
        var scored = new List<string>();
        BaseScene.DoOnPlayerScored onScored = (p, s, won) => scored.Add(p + ":" + s + ":" + won);
        BaseScene.PlayerScored += onScored;
        try
        {
            World.Frames(2);
            // Both helmets hit the ground within the same frames, so neither player scores: a
            // draw.
            Call(helmets[0], "OnCollisionEnter2D", ground);
            Call(helmets[1], "OnCollisionEnter2D", ground);
            World.Frames(2);
            Assert.Empty(scored);

            World.Frames(150);
            // Only player 1's helmet hits, so player 2 gets the point: "2:1:False", one of five.
            Call(helmets[0], "OnCollisionEnter2D", ground);
            World.Frames(2);
            Assert.Equal(new[] { "2:1:False" }, scored);
        }
        finally
        {
            BaseScene.PlayerScored -= onScored;
        }
    }

    [Fact]
    public void TheArenasHazardComesOnWhenTheSuddenDeathCountdownRunsOutAfterItsDelay()
    {
        World.NewRun();
        // A 3 s countdown, then the cows hazard after a further 1 s delay.
        Settings(4, 5).suddenDeathTime = 3f;
        new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
        Arena arena = NewArena(4, Utils.SuddenDeathType.Cows);
        arena.suddenDeathDelays = new[] { new Arena.SuddenDeathDelay { suddenDeathType = Utils.SuddenDeathType.Cows, delay = 1f } };
        new GameObject(Loader.SCENE_MANAGER_NAME).AddComponent<BaseScene>();
        var ticks = new List<int>();
        BaseScene.DoOnTimerTick onTick = t => ticks.Add(t);
        BaseScene.SuddenDeathTimerTick += onTick;
        try
        {
            // 182 frames at 1/60 s are about 3.03 s, just past the countdown. The ticks are 3, 2
            // and 1, then -1 when it runs out.
            World.Frames(182);
            var cows = arena.GetComponent<SuddenDeathCows>();
            // active is private, so it is read by reflection.
            FieldInfo active = typeof(SuddenDeathCows).GetField("active", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.Equal(new[] { 3, 2, 1, -1 }, ticks);
            Assert.False((bool)active.GetValue(cows));

            // Another 60 frames cover the hazard's 1 s delay, after which the cows are active.
            World.Frames(60);
            Assert.True((bool)active.GetValue(cows));
        }
        finally
        {
            BaseScene.SuddenDeathTimerTick -= onTick;
        }
    }

    [Fact]
    public void ASyncedTransformsSpawnStateWrittenOnTheHostReadsBackOnAClient()
    {
        World.NewRun();
        var manager = new GameObject("Network").AddComponent<NetworkManager>();
        // A running host lets SyncTransform write its state on the host side.
        manager.StartHost();
        try
        {
            var host = new GameObject("Ball");
            host.AddComponent<NetworkIdentity>();
            Rigidbody2D body = host.AddComponent<Rigidbody2D>();
            host.transform.position = new Vector3(10f, 20f, 0f);
            body.velocity = new Vector2(1f, -2f);
            body.angularVelocity = 90f;
            var sync = host.AddComponent<SyncTransform>();
            sync.playerNumber = 2;
            sync.NetworkoriginalRotation = 45f;
            // One frame lets the new components start before their state is written.
            World.Frames(1);

            var writer = new NetworkWriter();
            // The second argument true asks for the initial, spawn-time state. OnSerialize returns
            // true when it wrote something.
            Assert.True(sync.OnSerialize(writer, true));

            var client = new GameObject("Ball").AddComponent<SyncTransform>();
            // A fresh object on the "client" reads the host's bytes. The state lands in
            // playerNumber, originalRotation and a single entry of startTransformList.
            client.OnDeserialize(new NetworkReader(writer.ToArray()), true);
            Assert.Equal(2, client.playerNumber);
            Assert.Equal(45f, client.originalRotation);
            TransformInfo info = Assert.Single(client.startTransformList);
            Assert.Equal(new Vector2(10f, 20f), info.position);
            // The 2D velocity comes back as a Vector3 with z set to 0.
            Assert.Equal(new Vector3(1f, -2f, 0f), info.velocity);
            Assert.Equal(90f, info.angularVelocity);
        }
        finally
        {
            // Stops the host even when an assert fails, so the next test does not start with one
            // running.
            manager.StopHost();
        }
    }
}
