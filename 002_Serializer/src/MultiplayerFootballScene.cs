/*
 * Adapts the football scene for a networked match in which the server builds and spawns the cars
 * and the ball while clients follow. On the server, Start waits for players, restarts the round
 * and pauses. The SpawnCars coroutine then creates one car per player, tells clients to prepare,
 * and waits until every client reports readyForCars; only then does it spawn the cars and unpause.
 * Cars that leave the bounds are destroyed on the network and respawned once their spawn area is
 * clear. Clients destroy their local ball copies, swap red and blue sprites, flip the background
 * and apply scoring locally instead of running the base goal logic.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class MultiplayerFootballScene : FootballScene
{
    /// <summary>
    /// Set externally; when true, Retry first waits until every player reports readyToPlay, then
    /// clears the flag.
    /// </summary>
    public bool WaitForPlayers { get; set; }

    protected override void Start()
    {
        Initialize();

        if (NetworkServer.active)
        {
            StartCoroutine(WaitForClientsAndRestartRound());
        }
    }

    /// <summary>
    /// RestartRound starts SpawnCars, which runs until its first yield before Pause is reached, so
    /// Pause takes effect before SpawnCars can call Unpause.
    /// </summary>
    private IEnumerator WaitForClientsAndRestartRound()
    {
        yield return MyNetworkManager.WaitForPlayersToInitialize();
        RestartRound();

        Pause();
    }

    public override void Retry()
    {
        // Stops any pending ball explosion and ball hiding started by the goal logic before the
        // round is retried.
        if (_explodeWithDelayRoutine != null)
        {
            StopCoroutine(_explodeWithDelayRoutine);
        }
        if (_hideBallWithDelayRoutine != null)
        {
            StopCoroutine(_hideBallWithDelayRoutine);
        }
        StartCoroutine(WaitForPlayersAndRetry());
    }

    private IEnumerator WaitForPlayersAndRetry()
    {
        if (WaitForPlayers)
        {
            bool clientsReadyToPlay = false;
            // Polled once per frame; the loop exits when no player has readyToPlay set to false.
            while (!clientsReadyToPlay)
            {
                yield return null;
                clientsReadyToPlay = !MyNetworkManager.Players.Where(x => !x.readyToPlay).Any();
            }
            WaitForPlayers = false;
        }
        base.Retry();
    }

    public void ClientLoadNewLevel()
    {
        RestartRound();
    }

    /// <summary>
    /// Server only. Player 1 gets SpawnPositionP1 and every other player SpawnPositionP2; all cars
    /// use car id 0 and a random helmet id from 940 to 965, since the integer Range excludes its
    /// upper bound.
    /// </summary>
    private IEnumerator SpawnCars()
    {
        var clientsPreparedForCars = false;
        var players = MyNetworkManager.Players;
        var cars = new List<CarBehavior>();
        var helmets = new List<int>();

        for (int i = 0; i < players.Count; i++)
        {
            int playerNumber = i + 1;
            int carId = 0;
            int helmetId = Random.Range(940, 966);
            Vector3 spawnPosition;
            if (playerNumber == 1)
            {
                spawnPosition = mapScript.SpawnPositionP1;
            }
            else
            {
                spawnPosition = mapScript.SpawnPositionP2;
            }
            CarBehavior playerCar = initializeCar(carId, helmetId, playerNumber, spawnPosition);
            cars.Add(playerCar);
            helmets.Add(helmetId);
        }

        // Reads cars[0], cars[1], helmets[0] and helmets[1], so it needs at least two players.
        MyNetworkManager.ClientPlayers.ForEach(x => x.CallRpcPrepareClientForRound(mapScript.id, false, cars[0].id, cars[1].id, helmets[0], helmets[1], false));

        while (!clientsPreparedForCars)
        {
            yield return null;
            clientsPreparedForCars = !MyNetworkManager.ClientPlayers.Where(x => !x.readyForCars).Any();
        }

        // Clears the flags so the next round waits for fresh confirmations.
        MyNetworkManager.Players.ForEach(x => x.readyForCars = false);

        // Network spawning happens only after every client has confirmed it is prepared.
        cars.ForEach(x => NetworkServer.Spawn(x.gameObject));

        Unpause();
    }

    /// <summary>
    /// Adds the networking components and registers the car under an asset id parsed from Car plus
    /// the player number; this must happen before NetworkServer.Spawn, which needs the
    /// NetworkIdentity.
    /// </summary>
    private CarBehavior initializeCar(int carID, int helmetID, int playerNumber, Vector3 spawnPosition)
    {
        var playerCar = LoadCar(carID, helmetID, playerNumber, false, spawnPosition, MyNetworkManager.Players[playerNumber - 1]);
        GameObject carObject = playerCar.gameObject;

        // do the multiplayer setup
        NetworkIdentity networkID = carObject.AddComponent <NetworkIdentity >();
        networkID.localPlayerAuthority = true;
        AdvancedSyncTransform sync = carObject.AddComponent<AdvancedSyncTransform>();
        ClientScene.RegisterPrefab(carObject, NetworkHash128.Parse("Car" + playerNumber));
        sync.playerNumber = playerNumber;

        return playerCar;
    }

    /// <summary>
    /// Only the server acts. TryToSpawn runs synchronously up to its first yield, so it reads the
    /// car's player number before RemoveCar destroys the car.
    /// </summary>
    public override void CarOutOfBounds(Transform car)
    {
        if (NetworkServer.active)
        {
            StartCoroutine(TryToSpawn(car));
            RemoveCar(car.gameObject, 0.0f);
        }
    }

    /// <summary>
    /// The delay argument is not used; the car is removed from the list, reported, and destroyed on
    /// all clients immediately.
    /// </summary>
    protected override void RemoveCar(GameObject car, float delay)
    {
        CarBehavior carBehavior = car.GetComponent<CarBehavior>();
        cars.Remove(carBehavior);
        OnCarRemoved(carBehavior);

        NetworkServer.Destroy(car);
    }

    /// <summary>
    /// Returns the level id it was given rather than the base method's result.
    /// </summary>
    protected override int LoadLevel(int levelId)
    {
        base.LoadLevel(levelId);

        // Collected into an array before the loop, which then modifies and destroys the objects it
        // visits.
        var allTransforms = mapScript.GetComponentsInChildren<Transform>();
        foreach (Transform child in allTransforms)
        {
            NetworkTag networkTag = child.GetComponent<NetworkTag>();
            if(networkTag != null)
            {
                if (networkTag.Tag == NetworkTag.eTag.Football.ToString())
                {
                    // The server turns the ball into a networked object synced with its original z
                    // rotation; clients destroy their local copy, since the server spawns the
                    // networked one.
                    if (NetworkServer.active)
                    {
                        AdvancedSyncTransform sync = child.gameObject.AddComponent<AdvancedSyncTransform>();
                        sync.NetworkoriginalRotation = child.transform.rotation.eulerAngles.z;
                        child.gameObject.AddComponent<NetworkIdentity>();
                        ClientScene.RegisterPrefab(child.gameObject, NetworkHash128.Parse(networkTag.Tag));
                        NetworkServer.Spawn(child.gameObject);
                    }
                    else
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            SpriteRenderer sr = child.GetComponent<SpriteRenderer>();

            // Clients swap each sprite whose name contains blue for the matching red one and vice
            // versa, and flip it horizontally; nothing changes if the asset manager returns no
            // sprite for the new name.
            if (!NetworkServer.active && sr != null)
            {
                var newSpriteName = string.Empty;
                Sprite sprite = null;

                if (sr.sprite.name.Contains("blue"))
                {
                    newSpriteName = sr.sprite.name.Replace("blue", "red");
                    sprite = AssetManager.Instance.GetSprite(newSpriteName);
                }
                else if (sr.sprite.name.Contains("red"))
                {
                    newSpriteName = sr.sprite.name.Replace("red", "blue");
                    sprite = AssetManager.Instance.GetSprite(newSpriteName);
                }

                if (sprite != null)
                {
                    sr.sprite = sprite;
                    sr.flipX = !sr.flipX;
                }
            }
        }

        return levelId;
    }

    /// <summary>
    /// On clients this only resets the round; the cars come from the server's spawns.
    /// </summary>
    protected override void RestartRound()
    {
        RestartRoundWithoutSpawning();
        HandleFootballSoundReset();

        if (NetworkServer.active)
        {
            StartCoroutine(SpawnCars());
        }
    }

    /// <summary>
    /// Checks player 1's flag first, so only one goal is handled per call. Example: with
    /// matchLength 5 and footballScore1 at 5, the game ends before OnPlayerScored reports
    /// matchEnded as true.
    /// </summary>
    protected override void HandleHits()
    {
        if (_p1Goal)
        {
            bool matchEnded = false;
            if (SingletonBase<GameManager>.Instance.footballScore1 >= SingletonBase<GameManager>.Instance.matchLength)
            {
                matchEnded = true;
                EndGame();
            }

            OnPlayerScored(1, SingletonBase<GameManager>.Instance.footballScore1, matchEnded);

            _p1Goal = false;
        }
        else if (_p2Goal)
        {
            bool matchEnded = false;
            if (SingletonBase<GameManager>.Instance.footballScore2 >= SingletonBase<GameManager>.Instance.matchLength)
            {
                matchEnded = true;
                EndGame();
            }

            OnPlayerScored(2, SingletonBase<GameManager>.Instance.footballScore2, matchEnded);

            _p2Goal = false;
        }
    }

    private IEnumerator TryToSpawn(Transform car)
    {
        // Bit mask of the Cars, Helmets, FloatingVehicle and Football layers, used to test whether
        // the spawn area is occupied.
        var leftSide = 1 << LayerMask.NameToLayer("Cars") | 1 << LayerMask.NameToLayer("Helmets") | 1 << LayerMask.NameToLayer("FloatingVehicle") | 1 << LayerMask.NameToLayer("Football");
        var p1Car = _gman.matchSettings.p1Car;
        var p2Car = _gman.matchSettings.p2Car;
        var p1Helmet = _gman.matchSettings.p1Helmet;
        var p2Helmet = _gman.matchSettings.p2Helmet;

        int fallenPlayer = car.GetComponent<CarBehavior>().GetPlayer();
        Vector3 spawnPosition;
        if (fallenPlayer == 1) {
            spawnPosition = mapScript.SpawnPositionP1;
        } else {
            spawnPosition = mapScript.SpawnPositionP2;
        }

        // Re-checks every 0.3 unscaled seconds, so the wait also proceeds while the time scale is
        // zero, until no collider on those layers lies within 30 units of the spawn point.
        while (Physics2D.OverlapCircleAll(spawnPosition, 30.0f, leftSide).Length > 0)
        {
            yield return StartCoroutine(CoroutineUtils.WaitForUnscaledSeconds(0.3f));
        }

        CarBehavior tmp = null;

        // Respawned cars use the car and helmet from the match settings, unlike the first spawn in
        // SpawnCars.
        if (fallenPlayer == 1)
        {
            tmp = initializeCar(p1Car, p1Helmet, 1, spawnPosition);
        }
        else
        {
            tmp = initializeCar(p2Car, p2Helmet, 2, spawnPosition);
        }

        NetworkServer.Spawn(tmp.gameObject);
    }

    protected override ArenaBackground LoadLevelBackground(Arena arena)
    {
        ArenaBackground result = base.LoadLevelBackground(arena);
        // Only clients get the flipped background, matching the sprite swap done on clients in
        // LoadLevel.
        if (!NetworkServer.active)
        {
            result = MultiplayerUtilities.FlipBackground(result);
        }
        return result;
    }

    public override void GoalScored(int player)
    {
        // A client that is not also the server updates the scores, goal flags, score counter and
        // sounds itself; the server and host go through the base logic.
        if (!NetworkServer.active && NetworkClient.active)
        {
            if (player == 1)
            {
                SingletonBase<GameManager>.Instance.footballScore1++;
            }
            else if (player == 2)
            {
                SingletonBase<GameManager>.Instance.footballScore2++;
            }

            if (player == 1)
            { _p1Goal = true; }
            else if (player == 2)
            { _p2Goal = true; }

            _scoreCounter.ScoreForPlayer(player);

            _explodeWithDelayRoutine = StartCoroutine(ExplodeBallWithDelay(0.3f));

            PlayGoalSoundEffects();
        }
        else
        { base.GoalScored(player); }
    }

    /* no interstitials in multiplayer games */
    protected override void ShowInterstitial()
    {
    }
}
