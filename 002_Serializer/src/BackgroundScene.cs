/*
 * Runs a demo match with no human players. Start marks the shared GameManager's match settings as
 * a demo, finds the main camera, creates a BgScreen, restarts the round and loads two random cars
 * into spawnedCars. Update handles helmet hits, may spawn extra cars for whichever side has fewer,
 * switches which of the two cars the camera follows every five seconds, and replaces both cars
 * when either falls below -150. FixedUpdate eases the main camera's x toward one car while the
 * BgScreen follows the other. Index 0 is always the player 1 car and index 1 the player 2 car, and
 * the code reads both directly, so the list must keep exactly two entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundScene : BaseScene {
    public ParticleSystem menuHelmetHitEffect;
    public HelmetID[] sceneHelmets;
    public CarID[] sceneCars;
    public int bgLevelID = 1;
    public float cameraMoveTime = 0.3f;
    public Utils.GameMode gameMode = Utils.GameMode.Koth;
    public float dampTime = 0.5f; // Get how long it takes for the camera to follow the middle ground of the two cars.
    private float _cameraTargetPosition = 0f; // The height value we will move towards.
    private float _cameraStartPosition = 0f; // Height value we will start to move from.
    private float _originalCameraHeight = 0f;
    /// <summary>
    /// When this reaches zero, Update spawns a car and resets it to _spawnInterval, or to 1 when
    /// SpawnCar finds no free position.
    /// </summary>
    private float _spawnTimer = 3f;
    private float _spawnInterval = 3f;
    private float _noOpponentsLeftSpawnDelay = 1f;
    /// <summary>
    /// Seconds left before Update switches the followed car and resets this to 5.
    /// </summary>
    private float _cameraTimer = 0;
    /// <summary>
    /// True means the main camera tracks spawnedCars[0] and the BgScreen follows spawnedCars[1];
    /// false swaps them.
    /// </summary>
    private bool player1 = true;
    private List<CarBehavior> spawnedCars;
    protected override void Awake ()
    {
        base.Awake();
    }

    protected override void Start()
    {
        // Created first because Update and FixedUpdate index this list on every frame.
        spawnedCars = new List<CarBehavior>();
        _gman = SingletonBase<GameManager>.Instance;
        _gman.matchSettings.level = bgLevelID;
        _gman.matchSettings.gameMode = gameMode;
        _gman.matchSettings.demoMode = true;
        _gman.matchSettings.ballScale = 1f;
        _gman.matchSettings.timer = 0f;
        _originalFixedDeltaTime = Utils.GlobalConstants.FixedDeltaTime;
        helmetHitEffect = menuHelmetHitEffect;
        _levelCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        // For example, a level height of 1000 and an ortho height of 300 give 500 - 300 = 200.
        _originalCameraHeight = Utils.GlobalConstants.LevelHeightInPixels/2f - _levelCamera.GetComponent<CameraResizer>().TargetOrthoHeight();
        _cameraHeight = _originalCameraHeight;
        _cameraTargetPosition = _originalCameraHeight;
        _bgScreenObj = Instantiate(Resources.Load("Scene/BgScreen"), Vector3.zero, Quaternion.identity) as GameObject;
        _bgScreenScript = _bgScreenObj.transform.Find("BgScreenCamera").GetComponent<BgScreen>();
        RestartRound();
        int player1HelmetIndex = Random.Range(0, sceneHelmets.Length);
        int player1CarIndex = Random.Range(0, sceneCars.Length);
        int player2HelmetIndex = Random.Range(0, sceneHelmets.Length);
        int player2CarIndex = Random.Range(0, sceneCars.Length);
        spawnedCars.Add(LoadCar((int)sceneCars[player1CarIndex], -1, 1, true, mapScript.SpawnPositionP1));
        spawnedCars.Add(LoadCar((int)sceneCars[player2CarIndex], -1, 2, true, mapScript.SpawnPositionP2));
        // Delays the first switch of the followed car by five seconds.
        _cameraTimer = 5f;
    }

    /// <summary>
    /// Records a vertical move from the camera's current y to a target y. Setting _cameraTimer to 0
    /// also makes the next Update switch the followed car and restart its five-second count.
    /// </summary>
    public void MoveCamera (bool up)
    {
        if (up)
        {
            // With the numbers above, this gives 500 + 300 = 800, against 200 for the lower
            // position.
            _cameraTargetPosition = Utils.GlobalConstants.LevelHeightInPixels / 2f + _levelCamera.GetComponent<CameraResizer>().TargetOrthoHeight();
        }
        else
        {
            _cameraTargetPosition = _originalCameraHeight;
        }
        _cameraStartPosition = _levelCamera.transform.position.y;
        _cameraTimer = 0f;
    }

    protected override void Update()
    {
        
        // The hit flags are cleared right after HandleHits, so each hit is handled in only one
        // frame.
        HandleHits();
        _helmet1Hit = false;
        _helmet2Hit = false;
        _aiHelmetsHit.Clear();

        if (_spawnTimer <= 0)
        {
            _spawnTimer = _spawnInterval;
            int player1Cars = 0;
            int player2Cars = 0;
            // Cars whose player number is neither 1 nor 2 are not counted.
            foreach (CarBehavior carObj in cars)
            {
                if (carObj.GetPlayer() == 2) player2Cars++;
                else if (carObj.GetPlayer() == 1) player1Cars++;
            }
            // A tie spawns for player 1. For example, 2 against 2 spawns a player 1 car, and 3
            // against 2 spawns a player 2 car.
            if (player1Cars > player2Cars)
            {
                SpawnCar(2);
            }
            else
            {
                SpawnCar(1);
            }
        }

        if (_cameraTimer <= 0)
        {
            player1 = !player1;
            _cameraTimer = 5f;
        }
        _cameraTimer -= Time.deltaTime;
        // If either car falls below -150, both are removed and replaced.
        if (spawnedCars[1].Body.transform.position.y < -150f || spawnedCars[0].Body.transform.position.y < -150f)
        {
            RemoveCar(spawnedCars[0].gameObject, 1f);
            spawnedCars.RemoveAt(0);
            // The first RemoveAt shifts the old player 2 car to index 0, so this index-0 call
            // removes it.
            RemoveCar(spawnedCars[0].gameObject, 1f);
            spawnedCars.RemoveAt(0);
            
            int player1HelmetIndex = Random.Range(0, sceneHelmets.Length);
            int player1CarIndex = Random.Range(0, sceneCars.Length);
            int player2HelmetIndex = Random.Range(0, sceneHelmets.Length);
            int player2CarIndex = Random.Range(0, sceneCars.Length);
            // Adding player 1 before player 2 keeps the list order that FixedUpdate relies on.
            spawnedCars.Add(LoadCar((int)sceneCars[player1CarIndex], -1, 1, true, mapScript.SpawnPositionP1));
            spawnedCars.Add(LoadCar((int)sceneCars[player2CarIndex], -1, 2, true, mapScript.SpawnPositionP2));

        }
    }

    /// <summary>
    /// Takes each hit helmet's parent as its car. Other cars are removed one at a time. A hit on
    /// either of the two listed cars replaces both of them once, after the loop.
    /// </summary>
    protected override void HandleHits ()
    {
        // Hit an AI player
        if (_aiHelmetsHit.Count > 0)
        {
            bool pairHit = false;
            foreach (GameObject helmetHit in _aiHelmetsHit)
            {
                GameObject car = helmetHit.transform.parent.gameObject;
                if (spawnedCars.Exists(c => c.gameObject == car))
                {
                    pairHit = true;
                    continue;
                }
                RemoveCar(car, 1f);
            }
            if (pairHit)
            {
                // A pair car was hit; both pair cars are removed and replaced so the list stays at
                // two entries.
                RemoveCar(spawnedCars[0].gameObject, 1f);
                RemoveCar(spawnedCars[1].gameObject, 1f);
                spawnedCars.Clear();
                int player1CarIndex = Random.Range(0, sceneCars.Length);
                int player2CarIndex = Random.Range(0, sceneCars.Length);
                spawnedCars.Add(LoadCar((int)sceneCars[player1CarIndex], -1, 1, true, mapScript.SpawnPositionP1));
                spawnedCars.Add(LoadCar((int)sceneCars[player2CarIndex], -1, 2, true, mapScript.SpawnPositionP2));
            }
        }
    }

    void FixedUpdate () {

        Vector3 deltaPos = Vector3.zero;
        float targetX = 0;
        if (player1)
        {
            targetX = spawnedCars[0].Body.transform.position.x;
            _bgScreenScript.FollowTransform(spawnedCars[1].Body.transform);
        }
        else
        {
            targetX = spawnedCars[1].Body.transform.position.x;
            _bgScreenScript.FollowTransform(spawnedCars[0].Body.transform);
        }
        deltaPos.z = _levelCamera.transform.position.z;
        deltaPos.y = _levelCamera.transform.position.y;
        // The camera aims 150 units to the right of the tracked car. For example, a car at x 400
        // gives a target of 550. The y and z coordinates stay as they are.
        deltaPos.x = targetX + 150f;

        // Passing CameraVelocity by ref carries speed across calls, so the camera eases toward the
        // target over about dampTime seconds.
        _levelCamera.transform.position = Vector3.SmoothDamp(_levelCamera.transform.position, deltaPos, ref CameraVelocity, dampTime);
    }

    public override void Retry ()
    {
        RestartRound();
    }

    /// <summary>
    /// Loads one randomly chosen car type for both players at the map spawn points, without adding
    /// the cars to spawnedCars.
    /// </summary>
    public void LoadBGCars()
    {
        int player1HelmetIndex = Random.Range(0, sceneHelmets.Length);
        int player1CarIndex = Random.Range(0, sceneCars.Length);
        LoadCar((int)sceneCars[player1CarIndex], -1, 1, true, mapScript.SpawnPositionP1);
        LoadCar((int)sceneCars[player1CarIndex], -1, 2, true, mapScript.SpawnPositionP2);
    }

    /// <summary>
    /// Loads car type 0 for both players at the map spawn points.
    /// </summary>
    public void LoadRandomCars()
    {
        LoadCar(0,-1,1, true, mapScript.SpawnPositionP1);
        LoadCar(0,-1,2, true, mapScript.SpawnPositionP2);
    }

    /// <summary>
    /// Repeats Start's setup. The gameMode argument, not the field, goes into match settings, while
    /// the level still comes from bgLevelID.
    /// </summary>
    public void PlayBGScene (int arenaID, Utils.GameMode gameMode, HelmetID[] helmets, CarID[] cars)
    {
        _gman = SingletonBase<GameManager>.Instance;
        _gman.matchSettings.level = bgLevelID;
        _gman.matchSettings.gameMode = gameMode;
        _gman.matchSettings.demoMode = true;
        _originalFixedDeltaTime = Utils.GlobalConstants.FixedDeltaTime;
        helmetHitEffect = menuHelmetHitEffect;
        _levelCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        _originalCameraHeight = Utils.GlobalConstants.LevelHeightInPixels / 2f - _levelCamera.GetComponent<CameraResizer>().TargetOrthoHeight();
        _cameraHeight = _originalCameraHeight;
        _cameraTargetPosition = _originalCameraHeight;
        _bgScreenObj = Instantiate(Resources.Load("Scene/BgScreen"), Vector3.zero, Quaternion.identity) as GameObject;
        _bgScreenScript = _bgScreenObj.transform.Find("BgScreenCamera").GetComponent<BgScreen>();
        RestartRound();
        int player1HelmetIndex = Random.Range(0,sceneHelmets.Length);
        int player1CarIndex = Random.Range(0,sceneCars.Length);
        LoadCar((int)sceneCars[player1CarIndex], -1, 1, true, mapScript.SpawnPositionP1);
        LoadCar((int)sceneCars[player1CarIndex], -1, 2, true, mapScript.SpawnPositionP2);
    }

    private void SpawnCar (int player)
    {
        List<Vector3> validPositions = new List<Vector3>();
        // Bit mask that selects physics layer 9 only.
        int mask = 1 << 9;
        
        foreach (Vector3 pos in mapScript.GetFreeSpawnPositions ())
        {
            // A spawn position counts as valid only if no collider on that layer lies within 50
            // units of it.
            if (Physics2D.OverlapCircleAll(pos, 50f, mask).Length == 0)
            {
                validPositions.Add(pos);
            }
        }
        if (validPositions.Count == 0)
        {
            // Retries after 1 second instead of the full interval.
            _spawnTimer = 1f;
            return;
        }

        int spawnPosIndex = Random.Range(0, validPositions.Count);
        // Player numbers other than 1 or 2 spawn nothing.
        if (player == 1)
        {
            LoadCar(0, -1, 1, true, validPositions[spawnPosIndex]);
        }
        else if (player == 2)
        {
            LoadCar(0, -1, 2, true, validPositions[spawnPosIndex]);
        }
    }
}
