/*
 * Base scene component that subclasses extend for preview scenes. It keeps static lists of balls
 * and goals that any code can read, and it removes destroyed entries from those lists whenever
 * they are read. It also drives the AI controllers each frame. Unity calls OnEnable before Start,
 * so the per-frame subscription to UpdateManager already exists when Init runs, and OnDisable
 * removes it again. Subclasses override Init, OnUpdate, EventHappened and the AI start and stop
 * hooks.
 */
using System.Collections.Generic;

using UnityEngine.Assertions;
using UnityEngine.Timeline;
using UnityEngine;

/// <summary>
/// Scene for preview non-gameplay versions of games.
/// </summary>
public class BasicScene : MonoBehaviour, ILorvaRelObserver {
    [SerializeField]
    protected MatchData _matchData;

    [SerializeField]
    protected LevelLoader _levelLoader;

    [SerializeField]
    protected CarLoader _carLoader;

    [SerializeField]
    protected PlayerController _player1Controller;

    [SerializeField]
    protected PlayerController _player2Controller;

    /// <summary>
    /// AI controllers that OnUpdate drives each frame; OnUpdate drops any entry whose CarToControl
    /// is null.
    /// </summary>
    protected List<SuperSoccerAIController> _aiControllers = new List<SuperSoccerAIController>();

    /// <summary>
    /// These lists are static, so every BasicScene instance and any other class share them, and
    /// they outlive any single scene instance.
    /// </summary>
    protected static List<Rigidbody2D> activeBalls = new List<Rigidbody2D>();
    protected static List<Transform> activeP1Goals = new List<Transform>();
    protected static List<Transform> activeP2Goals = new List<Transform>();
    protected static List<Rigidbody2D> createdBalls;
    protected static List<Car> loadedCars;

    protected static List<Level> loadedLevels;

    /// <summary>
    /// Returns the shared ball list after removing entries that Unity reports as null, which
    /// includes destroyed objects. It walks backwards so that RemoveAt does not shift items that
    /// are still to be checked. The same list object is returned, so callers see and can change the
    /// shared state.
    /// </summary>
    public static List<Rigidbody2D> ActiveBalls {
        get {
            if (activeBalls != null) {
                for (int i = activeBalls.Count - 1; i >= 0; i--) {
                    if (activeBalls[i] == null) {
                        activeBalls.RemoveAt(i);
                    }
                }
            }
            else {
                return null;
            }
            return activeBalls;
        }
    }

    /// <summary>
    /// Prunes the first player's goals the same way ActiveBalls prunes balls.
    /// </summary>
    public static List<Transform> ActiveP1Goals {
        get {
            if (activeP1Goals != null) {
                for (int i = activeP1Goals.Count - 1; i >= 0; i--) {
                    if (activeP1Goals[i] == null) {
                        activeP1Goals.RemoveAt(i);
                    }
                }
            }
            else {
                return null;
            }
            return activeP1Goals;
        }
    }

    /// <summary>
    /// Prunes the second player's goals the same way ActiveBalls prunes balls.
    /// </summary>
    public static List<Transform> ActiveP2Goals {
        get {
            if (activeP2Goals != null) {
                for (int i = activeP2Goals.Count - 1; i >= 0; i--) {
                    if (activeP2Goals[i] == null) {
                        activeP2Goals.RemoveAt(i);
                    }
                }
            }
            else {
                return null;
            }
            return activeP2Goals;
        }
    }

    public static List<Car> ActiveCars { get { return loadedCars; } }
    /// <summary>
    /// Null when no levels are loaded; otherwise the first loaded level, so an empty list throws on
    /// indexing.
    /// </summary>
    protected Level ActiveLevel => loadedLevels == null ? null : loadedLevels[0];

    #region ACTIVATION/DEACTIVATION
    // Use this for initialization
    private void Start() {
        Init();
    }
    protected virtual void OnEnable() {
            SubscribeToUpdateEvents(true);
    }
    protected virtual void OnDisable() {
            SubscribeToUpdateEvents(false);
    }
    #endregion ACTIVATION/DEACTIVATION

    protected virtual void Init() {

    }
    #region EVENTS
    public virtual void EventHappened(LorvaRel se) {

    }
    #endregion EVENTS

    #region SUBSCRIPTIONS
    /// <summary>
    /// Removing the handler before adding it keeps at most one OnUpdate handler registered, even if
    /// OnEnable runs twice. With subscribe set to false it only removes the handler, and removing a
    /// handler that is not registered is harmless.
    /// </summary>
    protected virtual void SubscribeToUpdateEvents(bool subscribe) {
        UpdateManager.OnUpdateDeltaTime -= OnUpdate;
        if (subscribe) {
            UpdateManager.OnUpdateDeltaTime += OnUpdate;
        }
    }
    #endregion SUBSCRIPTIONS

    /// <summary>
    /// Iterates backwards so that removing a controller with no car does not make the loop skip the
    /// next one. Every remaining controller receives the same delta time.
    /// </summary>
    protected virtual void OnUpdate(float time) {
        if (_aiControllers.Count > 0) {
            for (int i = _aiControllers.Count - 1; i >= 0; i--) {
                if (_aiControllers[i].CarToControl != null) {
                    _aiControllers[i].OnUpdate(time);
                }
                else {
                    _aiControllers.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Only sets AIControlsOn; controllers already dropped by OnUpdate are not touched.
    /// </summary>
    protected virtual void StartAI() {
        foreach (SuperSoccerAIController controller in _aiControllers) {
            controller.AIControlsOn = true;
        }
    }

    protected virtual void StopAI() {
        foreach (SuperSoccerAIController controller in _aiControllers) {
            controller.AIControlsOn = false;
        }
    }
    #region STRING KEYS
	/// <summary>
	/// Key that identifies this observer to the event system.
	/// </summary>
	public virtual string ObserverId() {
		return "BasicScene";
	}
    #endregion STRING KEYS
}
