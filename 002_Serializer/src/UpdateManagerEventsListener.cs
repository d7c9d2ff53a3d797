using UnityEngine;

/// <summary>
/// Quick and dirty component to only forward Unity lifecycle events to
/// other components that need it as it saves all the Update calls from being
/// generated.
/// 
/// If new components are added to the game object that has this component
/// we need to make sure that we disable and then re-enable. This is either because
/// it was manually added in the inspector during the edit phase of development or
/// because we add it during run time dynamically via code.
/// 
/// An explanation of why this kind of listener is needed can be read here:
/// https://forum.unity.com/threads/how-expensive-are-update-methods.858444/#post-6824272
/// 
/// Pretty much says that the cost is small but scales badly as the number of update events
/// increase in a scene.
/// </summary>
public class UpdateManagerEventsListener : MonoBehaviour
{
    [SerializeField] private bool _listenOnUpdateEvent = false;
    [SerializeField] private bool _listenOnLateUpdateEvent = false;
    [SerializeField] private bool _listenOnUpdateDeltaTimeEvent = false;
    [SerializeField] private bool _listenOnLateUpdateDeltaTimeEvent = false;

    /// <summary>
    /// Filled from this object's components on the first enable and kept after that.
    /// </summary>
    private IUpdateEventsListener[] _cachedListeners;

    private void OnEnable()
    {
        if (_cachedListeners == null)
        {
            GetUpdateManagerEventsListeners();
        }

        SubscribeToUpdateManagerEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToUpdateManagerEvents(false);
    }

    /// <summary>
    /// GetComponents returns an empty array when nothing matches. The error is only logged, and the
    /// empty array stays cached, so no lookup is retried.
    /// </summary>
    private void GetUpdateManagerEventsListeners()
    {
        _cachedListeners = GetComponents<IUpdateEventsListener>();

        if (_cachedListeners == null || _cachedListeners.Length < 1)
        {
            Debug.LogError("no update manager event listeners found on " + this.gameObject.name);
        }
    }

    /// <summary>
    /// Always unsubscribes first, so each handler is attached at most once however often OnEnable
    /// runs. Only events flagged in the inspector are touched.
    /// </summary>
    private void SubscribeToUpdateManagerEvents(bool subscribe)
    {
        if (_listenOnUpdateEvent)
        {
            UpdateManager.OnUpdate -= OnUpdate;

            if (subscribe)
            {
                UpdateManager.OnUpdate += OnUpdate;
            }
        }

        if (_listenOnLateUpdateEvent)
        {
            UpdateManager.OnLateUpdate -= OnLateUpdate;

            if (subscribe)
            {
                UpdateManager.OnLateUpdate += OnLateUpdate;
            }
        }

        if (_listenOnUpdateDeltaTimeEvent)
        {
            UpdateManager.OnUpdateDeltaTime -= OnUpdateDeltaTime;

            if (subscribe)
            {
                UpdateManager.OnUpdateDeltaTime += OnUpdateDeltaTime;
            }
        }

        if (_listenOnLateUpdateDeltaTimeEvent)
        {
            UpdateManager.OnLateUpdateDeltaTime -= OnLateUpdateDeltaTime;

            if (subscribe)
            {
                UpdateManager.OnLateUpdateDeltaTime += OnLateUpdateDeltaTime;
            }
        }
    }

    /// <summary>
    /// Only this forwarder checks for null; the others rely on OnEnable having filled the cache.
    /// Listeners are called in GetComponents order.
    /// </summary>
    private void OnUpdate()
    {
        if (_cachedListeners != null)
        {
            for (int i = 0; i < _cachedListeners.Length; i++)
            {
                _cachedListeners[i].OnUpdate();
            }
        }
    }

    private void OnLateUpdate()
    {
        for (int i = 0; i < _cachedListeners.Length; i++)
        {
            _cachedListeners[i].OnLateUpdate();
        }
    }

    private void OnUpdateDeltaTime(float deltaTime)
    {
        for (int i = 0; i < _cachedListeners.Length; i++)
        {
            _cachedListeners[i].OnUpdateDeltaTime(deltaTime);
        }
    }

    private void OnLateUpdateDeltaTime(float deltaTime)
    {
        for (int i = 0; i < _cachedListeners.Length; i++)
        {
            _cachedListeners[i].OnLateUpdateDeltaTime(deltaTime);
        }
    }
}
