using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The match of the older stack (scene "Game", on the object named Loader.SCENE_MANAGER_NAME):
/// loads the arena of GameManager.matchSettings, spawns the cars, runs the rounds, the mission timer
/// and the sudden-death countdown, and tells the HUD, the AI and the effects through its static
/// events. This base plays the helmet-hit rules (King of the Hill): a car whose helmet is hit loses
/// the round; FootballScene plays goals instead.
/// </summary>
public class BaseScene : MonoBehaviour
{
    public delegate void DoOnCarEvent(CarBehavior car);
    public delegate void DoOnPlayerScored(int player, int score, bool won);
    public delegate void DoOnGameStateChanged(GameStateEvent gameStateEvent);
    public delegate void DoOnTimerTick(int secondsLeft);

    public static event DoOnCarEvent CarAdded = delegate { };
    public static event DoOnCarEvent CarRemoved = delegate { };
    /// <summary>A player won a round: the player, the new score, whether the match is won.</summary>
    public static event DoOnPlayerScored PlayerScored = delegate { };
    public static event DoOnGameStateChanged GameStateChanged = delegate { };
    /// <summary>Whole seconds to sudden death; -1 when it starts, -2 two seconds later.</summary>
    public static event DoOnTimerTick SuddenDeathTimerTick = delegate { };
    /// <summary>Whole seconds left of a mission's time limit; below 0 when it has run out.</summary>
    public static event DoOnTimerTick MissionTimerTick = delegate { };

    /// <summary>The arena being played.</summary>
    public Arena mapScript;
    public ParticleSystem helmetHitEffect;
    public List<CarBehavior> cars = new List<CarBehavior>();
    public Vector3 CameraVelocity;
    /// <summary>Seconds between the end of a round and the next.</summary>
    public float roundRestartDelay = 2f;
    /// <summary>Records each match for the replay: the RecordingManager's, taken when the scene wakes.</summary>
    public IVideoRecorder videoRecorder;

    protected GameManager _gman;
    protected Camera _levelCamera;
    protected float _cameraHeight;
    protected float _originalFixedDeltaTime;
    protected GameObject _bgScreenObj;
    protected BgScreen _bgScreenScript;
    protected bool _helmet1Hit;
    protected bool _helmet2Hit;
    protected List<GameObject> _aiHelmetsHit = new List<GameObject>();

    /// <summary>True from the start of a round until it is decided.</summary>
    protected bool _roundRunning;
    protected bool _gameOver;
    protected float _suddenDeathTimer;
    protected bool _suddenDeathCounting;
    protected float _missionTimer;
    protected bool _missionTimerRunning;
    private Coroutine _restartRoutine;
    private int _lastSuddenDeathTick;
    private int _lastMissionTick;

    public bool RoundRunning
    {
        get { return _roundRunning; }
    }

    protected virtual void Awake()
    {
        _gman = SingletonBase<GameManager>.Instance;
        _originalFixedDeltaTime = Utils.GlobalConstants.FixedDeltaTime;
        videoRecorder = SingletonBase<RecordingManager>.Instance.VideoRecorder;
    }

    protected virtual void Start()
    {
        GameObject cameraObject = GameObject.FindGameObjectWithTag("MainCamera");
        if (cameraObject != null)
        {
            _levelCamera = cameraObject.GetComponent<Camera>();
        }
        _gameOver = false;
        RestartRound();
        RaiseGameStateChanged(GameStateEvent.GameStarted);
        if (videoRecorder != null)
        {
            videoRecorder.StartRecording();
        }
    }

    protected virtual void Update()
    {
        HandleHits();
        _helmet1Hit = false;
        _helmet2Hit = false;
        _aiHelmetsHit.Clear();

        // On a LAN client the host keeps the time and sends the sudden-death start.
        if (NetworkClient.active && !NetworkServer.active)
        {
            return;
        }
        UpdateSuddenDeath(Time.deltaTime);
        UpdateMissionTimer(Time.deltaTime);
    }

    #region Cars

    public CarBehavior LoadCar(int carId, int helmetId, int player, bool aiOn, Vector3 position)
    {
        return LoadCar(carId, helmetId, player, aiOn, position, null);
    }

    /// <summary>
    /// Spawns a car of the catalogue (id 0: a random one) for player 1 (facing right) or 2 (facing
    /// left), with the player's upgrades or, with aiOn, the AI of the arena's sport. The helmet id
    /// (-1: the car's own) is kept in the match settings for respawns.
    /// </summary>
    public CarBehavior LoadCar(int carId, int helmetId, int player, bool aiOn, Vector3 position, Multiplayer owner)
    {
        if (StaticDataObjects.Cars == null)
        {
            StaticDataObjects.LoadCarData();
        }
        CarBehavior prefab = carId == 0 && StaticDataObjects.Cars.Length > 0
            ? StaticDataObjects.Cars[Random.Range(0, StaticDataObjects.Cars.Length)]
            : StaticDataObjects.Cars.FirstOrDefault(c => c.id == carId);
        if (prefab == null)
        {
            Debug.LogError("No car with id " + carId);
            return null;
        }

        GameObject carObject = Instantiate(prefab.gameObject, position, Quaternion.identity);
        if (player == 2)
        {
            Vector3 scale = carObject.transform.localScale;
            scale.x = -Mathf.Abs(scale.x);
            carObject.transform.localScale = scale;
        }

        CarBehavior car = carObject.GetComponent<CarBehavior>();
        car.networkOwner = owner;
        // The AI sorts the cars already there into opponents by player, so the player comes first.
        car.SetPlayer(player);
        ICarController controller = aiOn ? CreateAIController(carObject) : null;
        int levelKey = car.id - 1;
        if (aiOn)
        {
            car.Init(player, controller, car.maxDensityLevel / 2, car.maxVelocityLevel / 2, car.maxHandlingLevel / 2);
            controller.ControlsOn = true;
        }
        else
        {
            Serializer.PlayerDataObject data = _gman.PlayerData;
            car.Init(player, null, Level(data == null ? null : data.massLevels, levelKey), Level(data == null ? null : data.accelerationLevels, levelKey), Level(data == null ? null : data.handlingLevels, levelKey));
        }

        cars.Add(car);
        CarAdded(car);
        return car;
    }

    private static int Level(Dictionary<int, int> levels, int key)
    {
        int level;
        return levels != null && levels.TryGetValue(key, out level) ? level : 1;
    }

    /// <summary>The AI fitting the car and the sport: Secret Soccer cars, then by ball and arena theme.</summary>
    protected ICarController CreateAIController(GameObject carObject)
    {
        List<CarBehavior> opponents = new List<CarBehavior>(cars);
        Utils.LevelTheme theme = mapScript != null ? mapScript.theme : Utils.LevelTheme.Random;
        ScoreCounter scoreCounter = FindObjectOfType<ScoreCounter>();

        if (carObject.GetComponent<SecretSoccerCarBehaviour>() != null)
        {
            return new AISuperSoccerController(carObject, opponents, theme);
        }
        if (scoreCounter != null && scoreCounter.ball != null && scoreCounter.ball.GetComponent<Volleyball>() != null)
        {
            return new AIVolleyballController(carObject, opponents, theme);
        }
        switch (theme)
        {
            case Utils.LevelTheme.Football:
            case Utils.LevelTheme.Icehockey:
                return new AIFootballController(carObject, opponents, theme);
            case Utils.LevelTheme.Basketball:
            case Utils.LevelTheme.StreetBasketball:
                return new AIBasketballController(carObject, opponents, theme);
            case Utils.LevelTheme.AmericanFootball:
                return new AIAmericanFootballController(carObject, opponents, theme);
            case Utils.LevelTheme.Golf:
                return new AIGolfController(carObject, opponents, theme);
            default:
                return new AIController(carObject, opponents, theme);
        }
    }

    protected virtual void RemoveCar(GameObject car, float delay)
    {
        CarBehavior carBehavior = car.GetComponent<CarBehavior>();
        cars.Remove(carBehavior);
        OnCarRemoved(carBehavior);
        Destroy(car, delay);
    }

    /// <summary>Stops the car's AI and tells the listeners.</summary>
    protected void OnCarRemoved(CarBehavior car)
    {
        if (car == null)
        {
            return;
        }
        if (car.controller != null)
        {
            car.controller.ControlsOn = false;
            car.controller.Destroy();
        }
        CarRemoved(car);
    }

    protected void RemoveAllCars()
    {
        foreach (CarBehavior car in cars.ToArray())
        {
            if (car != null)
            {
                RemoveCar(car.gameObject, 0f);
            }
        }
        cars.Clear();
    }

    /// <summary>A car that fell off or got stuck goes back to its player's spawn point.</summary>
    public virtual void CarOutOfBounds(Transform car)
    {
        CarBehavior carBehavior = car.GetComponent<CarBehavior>();
        if (carBehavior == null || mapScript == null)
        {
            return;
        }
        Vector3 spawn = carBehavior.GetPlayer() == 1 ? mapScript.SpawnPositionP1 : mapScript.SpawnPositionP2;
        CarOutOfBoundsWithNewSpawnPoint(car, spawn, Vector3.zero, false);
    }

    /// <summary>
    /// Puts the car (all its bodies, keeping their places on the car) at the spawn point with the
    /// given velocity, upright unless keepRotation.
    /// </summary>
    public void CarOutOfBoundsWithNewSpawnPoint(Transform car, Vector3 spawnPoint, Vector3 velocity, bool keepRotation)
    {
        if (car == null)
        {
            return;
        }
        car.position = spawnPoint;
        if (!keepRotation)
        {
            car.rotation = Quaternion.identity;
        }
        foreach (Rigidbody2D body in car.GetComponentsInChildren<Rigidbody2D>())
        {
            body.velocity = velocity;
            body.angularVelocity = 0f;
        }
    }

    #endregion

    #region Helmet hits

    /// <summary>
    /// A helmet was hit: an AI car's helmet in the backdrop, otherwise the helmet of player 1 or 2.
    /// Handled by HandleHits in the same frame.
    /// </summary>
    public void HelmetHit(GameObject helmet)
    {
        CarBehavior car = helmet.GetComponentInParent<CarBehavior>();
        if (car == null || !_roundRunning)
        {
            return;
        }
        if (helmetHitEffect != null)
        {
            helmetHitEffect.transform.position = helmet.transform.position;
            helmetHitEffect.Play();
        }
        if (car.controller != null && _gman.matchSettings.demoMode)
        {
            _aiHelmetsHit.Add(helmet);
        }
        else if (car.GetPlayer() == 1)
        {
            _helmet1Hit = true;
        }
        else
        {
            _helmet2Hit = true;
        }
    }

    /// <summary>
    /// King of the Hill: the player whose helmet was hit loses the round; both hit at once is a
    /// draw and the round is played again.
    /// </summary>
    protected virtual void HandleHits()
    {
        if (!_roundRunning)
        {
            return;
        }
        if (_helmet1Hit && _helmet2Hit)
        {
            _roundRunning = false;
            _restartRoutine = StartCoroutine(RestartRoundWithDelay());
        }
        else if (_helmet1Hit)
        {
            RoundWonBy(2);
        }
        else if (_helmet2Hit)
        {
            RoundWonBy(1);
        }
    }

    /// <summary>Counts the round for the player; the match ends when the score reaches matchLength.</summary>
    protected void RoundWonBy(int player)
    {
        _roundRunning = false;
        int score = player == 1 ? ++_gman.footballScore1 : ++_gman.footballScore2;
        bool matchEnded = _gman.matchLength > 0 && score >= _gman.matchLength;
        if (matchEnded)
        {
            EndGame();
        }
        OnPlayerScored(player, score, matchEnded);
    }

    #endregion

    #region Rounds

    /// <summary>Raises PlayerScored; a round that did not end the match is followed by the next.</summary>
    protected void OnPlayerScored(int player, int score, bool matchEnded)
    {
        PlayerScored(player, score, matchEnded);
        if (!matchEnded)
        {
            RaiseGameStateChanged(GameStateEvent.RoundEnded);
            _restartRoutine = StartCoroutine(RestartRoundWithDelay());
        }
    }

    private IEnumerator RestartRoundWithDelay()
    {
        yield return new WaitForSecondsRealtime(roundRestartDelay);
        _restartRoutine = null;
        if (!_gameOver)
        {
            RestartRound();
        }
    }

    /// <summary>A new round: the arena reset and, unless in a backdrop demo, both players' cars.</summary>
    protected virtual void RestartRound()
    {
        RestartRoundWithoutSpawning();
        SpawnCars();
    }

    /// <summary>Both players' cars at their spawn positions, unless in a backdrop demo.</summary>
    protected void SpawnCars()
    {
        if (!_gman.matchSettings.demoMode)
        {
            GameManager.MatchSettings settings = _gman.matchSettings;
            LoadCar(settings.p1Car, settings.p1Helmet, 1, settings.p1AIOn, mapScript.SpawnPositionP1);
            LoadCar(settings.p2Car, settings.p2Helmet, 2, settings.p2AIOn, mapScript.SpawnPositionP2);
        }
    }

    /// <summary>
    /// Loads the match's arena if another is shown, removes the cars, resets sudden death and the
    /// timers and starts the round.
    /// </summary>
    protected virtual void RestartRoundWithoutSpawning()
    {
        if (mapScript == null || mapScript.id != _gman.matchSettings.level)
        {
            LoadLevel(_gman.matchSettings.level);
        }
        RemoveAllCars();
        if (mapScript != null)
        {
            mapScript.ResetSuddenDeath();
            _suddenDeathTimer = mapScript.overrideSuddenDeathTime ? mapScript.suddenDeathTime : _gman.matchSettings.suddenDeathTime;
        }
        _suddenDeathCounting = _suddenDeathTimer > 0f;
        _lastSuddenDeathTick = int.MaxValue;
        _missionTimerRunning = _gman.matchSettings.timer > 0f;
        if (_missionTimerRunning && _missionTimer <= 0f)
        {
            _missionTimer = _gman.matchSettings.timer;
            _lastMissionTick = int.MaxValue;
        }
        Time.timeScale = 1f;
        Time.fixedDeltaTime = _originalFixedDeltaTime;
        _roundRunning = true;
        RaiseGameStateChanged(GameStateEvent.RoundStarted);

        if (NetworkServer.active && _suddenDeathCounting)
        {
            foreach (Multiplayer player in MyNetworkManager.ClientPlayers)
            {
                player.CallRpcStartSuddenDeathTimer((int)Mathf.Ceil(_suddenDeathTimer));
            }
        }
    }

    /// <summary>
    /// Counts down to sudden death; at zero the arena's hazards come on (each after its own delay)
    /// and the balls of sudden death are launched.
    /// </summary>
    protected void UpdateSuddenDeath(float deltaTime)
    {
        if (!_roundRunning || !_suddenDeathCounting || mapScript == null)
        {
            return;
        }
        bool wasRunning = _suddenDeathTimer > 0f;
        _suddenDeathTimer -= deltaTime;

        int tick;
        if (_suddenDeathTimer > 0f)
        {
            tick = (int)Mathf.Ceil(_suddenDeathTimer);
        }
        else
        {
            tick = _suddenDeathTimer > -2f ? -1 : -2;
        }
        if (tick != _lastSuddenDeathTick && _lastSuddenDeathTick != -2)
        {
            _lastSuddenDeathTick = tick;
            SuddenDeathTimerTick(tick);
        }

        if (_suddenDeathTimer <= 0f)
        {
            if (wasRunning)
            {
                OnSuddenDeathStarted();
            }
            mapScript.TryActivateSuddenDeath(_suddenDeathTimer);
        }
    }

    protected virtual void OnSuddenDeathStarted()
    {
    }

    /// <summary>A mission's time limit; when it runs out the mission (and the match) ends.</summary>
    protected void UpdateMissionTimer(float deltaTime)
    {
        if (!_missionTimerRunning || _gameOver)
        {
            return;
        }
        _missionTimer -= deltaTime;
        int tick = _missionTimer >= 0f ? (int)Mathf.Ceil(_missionTimer) : -1;
        if (tick != _lastMissionTick)
        {
            _lastMissionTick = tick;
            MissionTimerTick(tick);
        }
        if (_missionTimer < 0f)
        {
            _missionTimerRunning = false;
            _roundRunning = false;
            RaiseGameStateChanged(GameStateEvent.MissionEnded);
            EndGame();
        }
    }

    /// <summary>
    /// Loads the arena with the id from StaticDataObjects.Levels, or takes the one the scene
    /// already holds, and sets it up.
    /// </summary>
    protected virtual int LoadLevel(int levelId)
    {
        if (mapScript != null && mapScript.id == levelId)
        {
            return levelId;
        }
        Arena arena = FindObjectsOfType<Arena>().FirstOrDefault(a => a.id == levelId);
        if (arena == null)
        {
            if (StaticDataObjects.Levels == null)
            {
                StaticDataObjects.LoadLevelData();
            }
            Arena prefab = StaticDataObjects.Levels.FirstOrDefault(a => a != null && a.id == levelId);
            if (prefab == null)
            {
                Debug.LogError("No level with id " + levelId);
                return levelId;
            }
            arena = Instantiate(prefab.gameObject).GetComponent<Arena>();
        }
        if (mapScript != null && mapScript != arena)
        {
            Destroy(mapScript.gameObject);
        }
        mapScript = arena;
        mapScript.Init();
        LoadLevelBackground(mapScript);
        return levelId;
    }

    /// <summary>The arena's background, a child of the arena (made empty if it has none).</summary>
    protected virtual ArenaBackground LoadLevelBackground(Arena arena)
    {
        ArenaBackground background = arena.GetComponentInChildren<ArenaBackground>();
        if (background == null)
        {
            GameObject go = new GameObject("Background");
            go.transform.SetParent(arena.transform, false);
            background = go.AddComponent<ArenaBackground>();
        }
        return background;
    }

    /// <summary>The match is over: sudden death stops, the game-over screen shows.</summary>
    protected virtual void EndGame()
    {
        _gameOver = true;
        _roundRunning = false;
        _suddenDeathCounting = false;
        if (mapScript != null)
        {
            mapScript.StopSuddenDeath();
        }
        if (videoRecorder != null)
        {
            videoRecorder.StopRecording();
        }
        // A mission being played keeps the score player 1 reached, for its tree to resolve.
        if (_gman.missionThatWasPlayed != null)
        {
            foreach (Serializer.Mission.EndCondition condition in _gman.missionThatWasPlayed.endConditions)
            {
                condition.amount = _gman.footballScore1;
            }
        }
        RaiseGameStateChanged(GameStateEvent.GameEnded);
        GameUI ui = FindObjectOfType<GameUI>();
        if (ui != null)
        {
            ui.ShowGameOver();
        }
        ShowInterstitial();
    }

    /// <summary>The tree has no interstitial ad call in this version; multiplayer shows none either.</summary>
    protected virtual void ShowInterstitial()
    {
    }

    /// <summary>A new match in the same arena: the scores cleared, a new round.</summary>
    public virtual void Retry()
    {
        if (_restartRoutine != null)
        {
            StopCoroutine(_restartRoutine);
            _restartRoutine = null;
        }
        _gman.footballScore1 = 0;
        _gman.footballScore2 = 0;
        _gameOver = false;
        _missionTimer = 0f;
        RestartRound();
        RaiseGameStateChanged(GameStateEvent.GameStarted);
        if (videoRecorder != null)
        {
            videoRecorder.StartRecording();
        }
    }

    /// <summary>Plays the recording of the match just played.</summary>
    public void PlayReplay()
    {
        if (videoRecorder != null && videoRecorder.IsSupported())
        {
            videoRecorder.PlayLastRecording();
        }
    }

    protected static void RaiseGameStateChanged(GameStateEvent gameStateEvent)
    {
        GameStateChanged(gameStateEvent);
    }

    #endregion
}
