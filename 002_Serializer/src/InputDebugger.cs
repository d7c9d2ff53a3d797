/*
 * Writes player-input events from SportsInputManager's static events to the console, per player
 * and per event group, as chosen by serialized flags. It subscribes on enable and unsubscribes on
 * disable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InputDebugger : MonoBehaviour
{
    /// <summary>
    /// The flags are read only at subscription time, so changing them while the component is
    /// enabled takes effect only after it is disabled and enabled again.
    /// </summary>
    [SerializeField] private bool _debugP1HorizontalEvents = true;
    [SerializeField] private bool _debugP1JumpEvents = true;
    [SerializeField] private bool _debugP2HorizontalEvents = true;
    [SerializeField] private bool _debugP2HJumpEvents = true;

    private void OnEnable()
    {
        SubscribeToInputEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToInputEvents(false);
    }

    private void SubscribeToInputEvents(bool subscribe)
    {
        // All eight handlers are removed first, whatever the flags. A resubscribe then never
        // stacks duplicates, and a disable clears every handler even if the flags changed since
        // subscribing. Static events would otherwise keep this component referenced after it is
        // destroyed.
        SportsInputManager.OnP1Horizontal -= OnP1Horizontal;
        SportsInputManager.OnP1HorizontalRaw -= OnP1HorizontalRaw;
        SportsInputManager.OnP1JumpButtonDown -= OnP1JumpButtonDown;
        SportsInputManager.OnP1JumpButtonUp -= OnP1JumpButtonUp;

        SportsInputManager.OnP2Horizontal -= OnP2Horizontal;
        SportsInputManager.OnP2HorizontalRaw -= OnP2HorizontalRaw;
        SportsInputManager.OnP2JumpButtonDown -= OnP2JumpButtonDown;
        SportsInputManager.OnP2JumpButtonUp -= OnP2JumpButtonUp;

        if (subscribe)
        {
            // Each flag controls a pair of events: the smoothed and raw horizontal axis, or the
            // jump press and release.
            if (_debugP1HorizontalEvents)
            {
                SportsInputManager.OnP1Horizontal += OnP1Horizontal;
                SportsInputManager.OnP1HorizontalRaw += OnP1HorizontalRaw;
            }
            if (_debugP1JumpEvents)
            {
                SportsInputManager.OnP1JumpButtonDown += OnP1JumpButtonDown;
                SportsInputManager.OnP1JumpButtonUp += OnP1JumpButtonUp;
            }
            if (_debugP2HorizontalEvents)
            {
                SportsInputManager.OnP2Horizontal += OnP2Horizontal;
                SportsInputManager.OnP2HorizontalRaw += OnP2HorizontalRaw;
            }
            if (_debugP2HJumpEvents)
            {
                SportsInputManager.OnP2JumpButtonDown += OnP2JumpButtonDown;
                SportsInputManager.OnP2JumpButtonUp += OnP2JumpButtonUp;
            }
        }
    }

    /// <summary>
    /// h is the axis value passed by the event.
    /// </summary>
    private void OnP1Horizontal(float h)
    {
        Debug.Log("p1 horizontal event: " + h);
    }

    private void OnP1HorizontalRaw(float h)
    {
        Debug.Log("p1 horizontal raw event: " + h);
    }

    private void OnP1JumpButtonDown()
    {
        Debug.Log("p1 jump button down event");
    }

    private void OnP1JumpButtonUp()
    {
        Debug.Log("p1 jump button up event");
    }

    private void OnP2Horizontal(float h)
    {
        Debug.Log("p2 horizontal event: " + h);
    }

    private void OnP2HorizontalRaw(float h)
    {
        Debug.Log("p2 horizontal event: " + h);
    }

    private void OnP2JumpButtonDown()
    {
        Debug.Log("p2 jump button down");
    }

    private void OnP2JumpButtonUp()
    {
        Debug.Log("p2 jump button up");
    }
}
