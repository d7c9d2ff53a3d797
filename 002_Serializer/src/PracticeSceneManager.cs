/*
 * Runs the practice scene. Start creates the background, one player-1 car under the controller and
 * the default level. OnEnable registers for practice events, screen transitions and goals. Each
 * goal or finished screen transition starts a coroutine that retires the balls this instance
 * created, waits 1.5 real seconds, then spawns a new ball at the level's ball spawn point and adds
 * it to the camera targets. A goal is also re-sent as a practice event, and receiving that event
 * resets the opposite player's power shot. Static lists of balls and goals are pruned of destroyed
 * entries when read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class PracticeSceneManager : MonoBehaviour, ILorvaRelObserver
{
    #region Private Serialized Fields
    [SerializeField]
    private LevelData _defaultLevel;

    [SerializeField]
    private LevelLoader _levelLoader;

    [SerializeField]
    private CarLoader _carLoader;

    [SerializeField]
    private PlayerController _playerController;

    [SerializeField]
    private GameObject _ballPrefab;

    [SerializeField]
    private GameObject _targetMarker;

    [SerializeField]
    private GameObject _respawnEffectPrefab;
    #endregion

    #region Public Properties
    public static List<Rigidbody2D> ActiveBalls
    {
        get
        {
            // The loop walks backward so RemoveAt does not shift entries not yet checked. A
            // destroyed Unity object compares equal to null, so destroyed balls are dropped before
            // the list is returned.
            if(activeBalls != null)
            {
                for (int i = activeBalls.Count - 1; i >= 0; i--)
                {
                    if (activeBalls[i] == null)
                    {
                        activeBalls.RemoveAt(i);
                    }
                }
            }
            else
            {
                return null;
            }
            return activeBalls;
        }
    }

    public static List<Transform> ActiveP1Goals
    {
        get
        {
            // Pruned the same way as ActiveBalls.
            if (activeP1Goals != null)
            {
                for (int i = activeP1Goals.Count - 1; i >= 0; i--)
                {
                    if (activeP1Goals[i] == null)
                    {
                        activeP1Goals.RemoveAt(i);
                    }
                }
            }
            else
            {
                return null;
            }
            return activeP1Goals;
        }
    }

    public static List<Transform> ActiveP2Goals
    {
        get
        {
            // Pruned the same way as ActiveBalls.
            if (activeP2Goals != null)
            {
                for (int i = activeP2Goals.Count - 1; i >= 0; i--)
                {
                    if (activeP2Goals[i] == null)
                    {
                        activeP2Goals.RemoveAt(i);
                    }
                }
            }
            else
            {
                return null;
            }
            return activeP2Goals;
        }
    }

    private Level ActiveLevel
    {
        get
        {
            if (loadedLevels != null)
            {
                // The first loaded level counts as the active one. Before Init runs, the list is
                // null and this returns null.
                return loadedLevels[0];
            }
            return null;
        }
    }
    #endregion

    // Use this for initialization
    void Start () {
        Instantiate(Resources.Load("Scene/ArenaBackgroundPractice"), Vector3.zero, Quaternion.identity);
        Init();
    }

    private void OnEnable()
    {
        // Each registration here is matched by a RemoveObserver in OnDisable, so a disabled
        // manager receives none of these events.
        DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.GoalP1);
        DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.GoalP2);
        DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.LoadCar);
        DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.LoadLevel);
        DDSportsEventManager.AddObserver(this, DDSportsPracticeEvents.DrawTargetMarker);
        LorvaRelManager<DDSportsEventManager>.AddObserver(this, DDMenuTransitionEvents.ScreenTransitionEnded);
        SubscribeToUpdateEvents(true);
    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.GoalP1);
        DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.GoalP2);
        DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.LoadCar);
        DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.LoadLevel);
        DDSportsEventManager.RemoveObserver(this, DDSportsPracticeEvents.DrawTargetMarker);
        LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, DDMenuTransitionEvents.ScreenTransitionEnded);
        SubscribeToUpdateEvents(false);
    }

    private void SubscribeToUpdateEvents(bool subscribe)
    {
        // Removing before adding keeps a single handler even if OnEnable runs more than once.
        Goal.OnGoalEvent -= OnGoalEvent;
        if (subscribe)
        {
            Goal.OnGoalEvent += OnGoalEvent;
        }
    }

    private void OnGoalEvent(PlayerType player)
    {
        // A goal by either side respawns the ball. A Player2 goal also starts slow motion with the
        // value 0.8 before being re-sent.
        StartCoroutine(RespawnBall());
        if(player == PlayerType.Player2)
        {
            SingletonBase<GameManager>.Instance.StartSloMo(0.8f);
            DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP2, null);
        }
        else
        {
            DDSportsEventManager.AddSportsEvent(DDSportsPracticeEvents.GoalP1, null);
        }
    }

    public void Init()
    {
        // Init builds new car and level lists, replacing any from an earlier call.
        loadedCars = new List<Car>();
        loadedCars.Add(_carLoader.LoadCar(CarID.formula, 1, false));
        // Count - 1 refers to the car just added, which is index 0 here.
        SingletonBase<SkinManager>.Instance.RemoveAllDefaultRenderers(loadedCars[loadedCars.Count - 1].transform);
        loadedCars[loadedCars.Count - 1].Init();
        // The car becomes a camera target. RespawnBall adds each new ball the same way.
        Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(loadedCars[loadedCars.Count - 1].transform, 1f, 1f, 0f, default(Vector2));
        _playerController.CarToControl = loadedCars[loadedCars.Count - 1];
        // Player is set after CarToControl. If the controller is enabled, the setter moves its
        // input handlers to Player1's events.
        _playerController.Player = PlayerType.Player1;

        loadedLevels = new List<Level>();
        loadedLevels.Add(_levelLoader.LoadLevel(_defaultLevel.Id));
        // The level's goals go into the static lists that ActiveP1Goals and ActiveP2Goals return.
        activeP1Goals.Add(loadedLevels[0].P1Goal);
        activeP2Goals.Add(loadedLevels[0].P2Goal);
    }

    public void EventHappened(LorvaRel se)
    {
        // Events arrive by name, so each branch compares against an enum value's ToString. A P1
        // goal resets P2's power shot, and a P2 goal resets P1's.
        if(se.EventName == DDSportsPracticeEvents.GoalP1.ToString())
        {
            DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP2, null);
        }
        else if(se.EventName == DDSportsPracticeEvents.GoalP2.ToString())
        {
            DDSportsEventManager.AddSportsEvent(DDSportsGameplayEvents.ResetPowerShotP1, null);
        }
        else if(se.EventName == DDSportsPracticeEvents.LoadCar.ToString())
        {

        }
        else if (se.EventName == DDSportsPracticeEvents.LoadLevel.ToString())
        {
            
        }
        else if(se.EventName == DDSportsPracticeEvents.DrawTargetMarker.ToString())
        {
            // Markers appear only in debug builds. EventObject must hold a boxed Vector3,
            // otherwise the unboxing cast throws.
            if (Debug.isDebugBuild)
            {
                Instantiate(_targetMarker).transform.position = (Vector3)se.EventObject;
            }
        }
        else if (se.EventName == DDMenuTransitionEvents.ScreenTransitionEnded.ToString())
        {
            // A finished screen transition respawns the ball through the same coroutine used after
            // goals.
            StartCoroutine(RespawnBall());
        }
    }

    public string ObserverId()
    {
        return "PracticeSceneManager";
    }

    /// <summary>
    /// Being static, these lists are shared by every instance and outlive this object. They start
    /// empty rather than null.
    /// </summary>
    private static List<Rigidbody2D> activeBalls = new List<Rigidbody2D>();
    private static List<Transform> activeP1Goals = new List<Transform>();
    private static List<Transform> activeP2Goals = new List<Transform>();

    private IEnumerator RespawnBall()
    {
        if (createdBalls == null)
        {
            createdBalls = new List<Rigidbody2D>();
        }
        // Balls are retired from the front until none remain. KillBall only schedules their
        // destruction, so they vanish 0.5 s later.
        while (createdBalls.Count > 0)
        {
            KillBall(createdBalls[0].gameObject);
            createdBalls.RemoveAt(0);
        }

        if (activeBalls == null)
        {
            activeBalls = new List<Rigidbody2D>();
        }
        // The list is cleared at once, so ActiveBalls is empty for the whole wait.
        activeBalls.Clear();

        // WaitForSecondsRealtime ignores Time.timeScale, so the wait is 1.5 real seconds at any
        // time scale.
        yield return new WaitForSecondsRealtime(1.5f);

        // The new ball goes into both lists: createdBalls for the next cleanup and activeBalls for
        // other code to query.
        createdBalls.Add(Instantiate(_ballPrefab, ActiveLevel.BallSpawnLocation.position, Quaternion.identity).GetComponent<Rigidbody2D>());
        activeBalls.Add(createdBalls[createdBalls.Count - 1]);
        Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(createdBalls[createdBalls.Count - 1].transform, 1f, 1f, 0f, default(Vector2));
        // The respawn effect plays at the same spawn point.
        RespawnEffect(ActiveLevel.BallSpawnLocation.position);
    }

    private void RespawnEffect(Vector3 position)
    {
        GameObject g = Instantiate(_respawnEffectPrefab);
        g.transform.position = position;
    }

    private void KillBall(GameObject ball)
    {
        // The tag is cleared immediately. The object is destroyed 0.5 s later by DestroyAfterTime,
        // which shows the respawn prefab as its death effect.
        ball.tag = "Untagged";
        ball.AddComponent<DestroyAfterTime>().SetTime(0.5f).SetDeathEffect(_respawnEffectPrefab);
    }

    #region Private Fields
    /// <summary>
    /// Balls spawned by this instance. They are kept apart from the static activeBalls, which are
    /// cleared before the wait.
    /// </summary>
    private List<Rigidbody2D> createdBalls;
    private List<Car> loadedCars;
    private List<Level> loadedLevels;
    #endregion
}
