/*
 * Holds one arena's inspector settings and, once Init runs, finds its spawn points among direct
 * children and adds one sudden-death hazard component per configured type to the same GameObject.
 * A scene drives the hazards through TryActivateSuddenDeath, which adds per-type delays to a
 * countdown and invokes each hazard once when the result reaches zero. Retract, Stop and Reset
 * forward to every hazard and clear the active list so hazards can fire again.
 * GetFreeSpawnPositions lets each hazard filter the spawn list in turn. Init must run before the
 * spawn properties, activation or free-position queries are used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

public class Arena : MonoBehaviour
{
    public int id = -1;
    public string nameKey = string.Empty;
    /// <summary>
    /// Each entry becomes one hazard component in Init, in array order, and TryActivateSuddenDeath
    /// checks the types in this same order.
    /// </summary>
    public SuddenDeathType[] suddenDeathTypes = new SuddenDeathType[1];
    public SuddenDeathWater.WaterType suddenDeathWaterType;
    public float minWaterHeight = GlobalConstants.DefaultMinWaterLevel;
    public float maxWaterHeight = GlobalConstants.DefaultMaxWaterLevel;
    public bool overrideSuddenDeathTime;
    public float suddenDeathTime = 10.0f;
    /// <summary>
    /// Optional per-type offsets added to the countdown; Init copies them into _suddenDeathDelays,
    /// and types without an entry use no delay.
    /// </summary>
    public SuddenDeathDelay[] suddenDeathDelays;
    public LevelTheme theme;
    public LevelType type;
    public GroundType groundType;
    public LevelMirroringType mirroringType;
    public bool allowedInKothMode = true;
    public bool allowedInMultiplayer;
    public UnlockedBy unlockedBy;
    public LevelCameraPosition cameraPosition;
    public bool allowSpawningAbovePlayer;
    public int aiMinDifficulty = 1;

    #region Positions

    /// <summary>
    /// Set by Init from the direct children named exactly Spawn1 and Spawn2; they stay null if no
    /// such child exists.
    /// </summary>
    private Transform _spawn1, _spawn2;
    /// <summary>
    /// Positions are copied at Init time in child order, so later movement of the spawn transforms
    /// is not reflected here, unlike SpawnPositionP1/P2, which read the live transform.
    /// </summary>
    private List<Vector3> _spawnPositions = new List<Vector3>();
    /// <summary>
    /// Overwritten by each direct child whose name starts with LightSpawn, so the last one in child
    /// order wins; it stays at the origin if there is none.
    /// </summary>
    private Vector3 _lightSpawnPosition = new Vector3(0.0f, 0.0f, 0.0f);

    /// <summary>
    /// Reads the live position of the Spawn1 child captured by Init; the private setter does
    /// nothing.
    /// </summary>
    public Vector3 SpawnPositionP1
    {
        get { return _spawn1.transform.position; }
        private set
        {
        }
    }

    public Vector3 SpawnPositionP2
    {
        get { return _spawn2.transform.position; }
        private set
        {
        }
    }

    #endregion

    #region embedded objects

    public GameObject lightPrefab;
    private GameObject lightObj;

    #endregion

    #region private stuff

    /// <summary>
    /// Built once by Init, one component per suddenDeathTypes entry, and null until then;
    /// ActivateSuddenDeath and GetFreeSpawnPositions check for that null.
    /// </summary>
    private ISuddenDeath[] _suddenDeaths;
    /// <summary>
    /// Types already invoked; cleared by Retract, Stop and Reset so they can be activated again.
    /// </summary>
    private List<SuddenDeathType> _activeSuddenDeaths = new List<SuddenDeathType>();

    private Dictionary<SuddenDeathType, float> _suddenDeathDelays = new Dictionary<SuddenDeathType, float>();

    /// <summary>
    /// Not cleared by any of the reset methods, so the alarm sounds at most once per Arena
    /// instance.
    /// </summary>
    private bool _suddenDeathAlarmPlayed;
    private BaseScene _baseScene;

    #endregion

    /// <summary>
    /// Call once per arena. Dictionary.Add throws on a second call, or when two delay entries share
    /// a type. Only direct children are scanned, and their order sets the order of the spawn list.
    /// Adds one hazard per entry of suddenDeathTypes.
    /// </summary>
    public void Init()
    {
        foreach (var s in suddenDeathDelays)
        {
            _suddenDeathDelays.Add(s.suddenDeathType, s.delay);
        }

        _baseScene = FindObjectOfType<BaseScene>();
        foreach (Transform t in transform)
        {
            // Exact names are tested before the Spawn prefix, since Spawn1 and Spawn2 also match
            // that prefix and would otherwise never be kept as the P1/P2 transforms.
            if (t.name.Equals("Spawn1"))
            {
                _spawn1 = t;
                _spawnPositions.Add(t.transform.position);
            }
            else if (t.name.Equals("Spawn2"))
            {
                _spawn2 = t;
                _spawnPositions.Add(t.transform.position);
            }
            else if (t.name.StartsWith("Spawn"))
            {
                _spawnPositions.Add(t.transform.position);
            }
            else if (t.name.StartsWith("LightSpawn"))
            {
                _lightSpawnPosition = t.position;
            }
        }

        // ToArray runs AddSuddenDeath immediately for every entry, so all hazard components exist
        // when Init returns; duplicate types add duplicate components.
        _suddenDeaths = suddenDeathTypes.Select(AddSuddenDeath).ToArray();
    }

    private void Awake()
    {
    }

    private void Start()
    {
    }

    public LevelTheme GetLevelType()
    {
        return theme;
    }

    /// <summary>
    /// Returns only the types activated by this call. Example: with a delay of 5 for Water and a
    /// timer of -3, the sum is 2 and Water waits; at a timer of -5 the sum reaches 0 and it fires,
    /// while a type without a delay fires as soon as the timer reaches 0.
    /// </summary>
    public List<SuddenDeathType> TryActivateSuddenDeath(float suddenDeathTimer)
    {
        var activatedSuddenDeaths = new List<SuddenDeathType>();
        // loop over all sudden deaths configured in the arena
        foreach (var type in suddenDeathTypes)
        {
            // if the sudden death is already active dont activate it again
            if (_activeSuddenDeaths.Contains(type)) continue;
            var currentTime = suddenDeathTimer;
            if (_suddenDeathDelays.ContainsKey(type))
            {
                // using the delay to caculate the right time on which the sudden death should be activated.
                float delay = 0.0f;
                _suddenDeathDelays.TryGetValue(type, out delay);
                currentTime += delay;
            }

            // if the currentTime is less then zero the sudden death should be activated
            if (currentTime <= 0.0f)
            {
                // play alarm only once
                if (!_suddenDeathAlarmPlayed)
                {
                    SingletonBase<AudioManager>.Instance.FXPlayOneShot("alarm3", 0.5f, 1, 0);
                    _suddenDeathAlarmPlayed = true;
                }

                ActivateSuddenDeath(type);
                activatedSuddenDeaths.Add(type);
            }
        }

        return activatedSuddenDeaths;
    }

    public void ActivateSuddenDeath(SuddenDeathType type)
    {
        // Does nothing before Init has built the hazard array. Only the first hazard whose type
        // matches is invoked; if none matches, the type is not marked active.
        if (_suddenDeaths == null) return;
        Debug.Log("Activate sudden death");
        foreach (var sudden in _suddenDeaths)
        {
            if (sudden.GetSuddenDeathType().Equals(type))
            {
                sudden.Invoke();
                _activeSuddenDeaths.Add(type);
                break;
            }
        }
    }

    /// <summary>
    /// This method, like StopSuddenDeath and ResetSuddenDeath, iterates the hazard array without a
    /// null check, so Init must have run.
    /// </summary>
    public void RetractSuddenDeath(bool fastRetract)
    {
        foreach (var sudden in _suddenDeaths)
        {
            sudden.Retract(fastRetract);
        }
        _activeSuddenDeaths.Clear();
    }

    public void StopSuddenDeath()
    {
        foreach (var sudden in _suddenDeaths)
        {
            sudden.Stop();
        }
        _activeSuddenDeaths.Clear();
    }

    public void ResetSuddenDeath()
    {
        foreach (var sudden in _suddenDeaths)
        {
            sudden.Reset();
        }
        _activeSuddenDeaths.Clear();
    }

    /// <summary>
    /// Starts from a copy so hazards cannot alter the stored list, then passes the result through
    /// each hazard in array order, each one receiving the previous hazard's output.
    /// </summary>
    public List<Vector3> GetFreeSpawnPositions()
    {
        var positions = new List<Vector3>(_spawnPositions);
        if(_suddenDeaths == null) return positions;
        foreach (var suddenDeath in _suddenDeaths)
        {
            positions = suddenDeath.GetFreeSpawnPositions(positions);
        }
        return positions;
    }

    /// <summary>
    /// Adds the component to the arena's own GameObject. StaticWater reuses the water hazard with
    /// isStatic set; unknown types log two errors and fall back to a plain water component.
    /// </summary>
    private ISuddenDeath AddSuddenDeath(SuddenDeathType type)
    {
        switch (type)
        {
            case SuddenDeathType.Water:
                return gameObject.AddComponent<SuddenDeathWater>();
            case SuddenDeathType.Asteroids:
                gameObject.AddComponent<SuddenDeathAsteroids>();
                return GetComponent<SuddenDeathAsteroids>();
            case SuddenDeathType.Spikes:
                gameObject.AddComponent<SuddenDeathSpikes>();
                return GetComponent<SuddenDeathSpikes>();
            case SuddenDeathType.StaticWater:
                var water = gameObject.AddComponent<SuddenDeathWater>();
                water.isStatic = true;
                return water;
            case SuddenDeathType.Volcano:
                gameObject.AddComponent<SuddenDeathVolcano>();
                return GetComponent<SuddenDeathVolcano>();
            case SuddenDeathType.Cows:
                gameObject.AddComponent<SuddenDeathCows>();
                return GetComponent<SuddenDeathCows>();
            default:
                Debug.LogError("Unsupported SuddenDeath Type: " + type);
                Debug.LogError("Adding water instead..");
                gameObject.AddComponent<SuddenDeathWater>();
                return GetComponent<SuddenDeathWater>();
        }
    }

    /// <summary>
    /// Expects a direct child named ForegroundClouds, and for the Icehockey theme also one named
    /// SnowFlake; both are deactivated, not destroyed.
    /// </summary>
    public void LightWeight()
    {
       var foreground = gameObject.transform.Find("ForegroundClouds").gameObject;
        foreground.SetActive(false);

        if (theme == LevelTheme.Icehockey)
        {
            var snowFlake = gameObject.transform.Find("SnowFlake").gameObject;
            snowFlake.SetActive(false);
        }
    }

    /// <summary>
    /// Vector3 is a struct, so the scale is changed on a copy and then assigned back; only the y
    /// scale changes, to 100.
    /// </summary>
    public void HeightenMotorsportsClouds()
    {
        if (theme == LevelTheme.MotorSports)
        {
            var pixelCloud = gameObject.transform.Find("ForegroundClouds").Find("PixelCloud");
            Vector3 localScale = pixelCloud.localScale;
            localScale.y = 100.0f;
            gameObject.transform.Find("ForegroundClouds").Find("PixelCloud").localScale = localScale;
        }
    }

    [Serializable]
    public class SuddenDeathDelay
    {
        public SuddenDeathType suddenDeathType;
        public float delay;
    }
}
