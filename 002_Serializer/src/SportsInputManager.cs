/*
 * Polls cross-platform input once per frame and re-publishes it as static C# events for two
 * players and a pause button. The component hooks UpdateManager.OnUpdate while enabled and unhooks
 * it when disabled, so events only fire from an enabled instance. OnUpdate reads axis and button
 * names from the serialized InputSettings asset, queries CrossPlatformInputManager with them, and
 * invokes the matching event. Because the events are static, listeners subscribe without a
 * reference to the instance, and their subscriptions stay in place across instances.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class SportsInputManager : SingletonBase<SportsInputManager> {
    [SerializeField]
    private InputSettings _inputSettings;

    public delegate void DoOnInputHorizontalEvent(float h);

    /// <summary>
    /// The static events start with an empty handler, so the delegate already holds one entry
    /// before anything subscribes.
    /// </summary>
    public static event DoOnInputHorizontalEvent OnP1Horizontal = (h) => { };
    public static event DoOnInputHorizontalEvent OnP1HorizontalRaw = (h) => { };

    public static event DoOnInputHorizontalEvent OnP2Horizontal = (h) => { };
    public static event DoOnInputHorizontalEvent OnP2HorizontalRaw = (h) => { };

    public delegate void DoOnInputButtonPressedEvent(bool isPressed);

    /// <summary>
    /// Raised with true only on the frame the button goes down and with false only on the frame it
    /// comes up, not on every frame it is held.
    /// </summary>
    public static event DoOnInputButtonPressedEvent OnP1JumpButtonPressed = (isPressed) => { };
    public static event DoOnInputButtonPressedEvent OnP2JumpButtonPressed = (isPressed) => { };

    public delegate void DoOnInputButtonEvent();

    public static event DoOnInputButtonEvent OnP1JumpButtonDown = () => { };
    public static event DoOnInputButtonEvent OnP1JumpButtonUp = () => { };

    public static event DoOnInputButtonEvent OnP2JumpButtonDown = () => { };
    public static event DoOnInputButtonEvent OnP2JumpButtonUp = () => { };

    public static event DoOnInputButtonEvent OnPauseButtonDown = () => { };
    public static event DoOnInputButtonEvent OnPauseButtonUp = () => { };

    private void OnEnable() {
        SubscribeToUpdateEvents(true);
    }

    private void OnDisable() {
        SubscribeToUpdateEvents(false);
    }
    private void SubscribeToUpdateEvents(bool subscribe) {
        // Removing first makes the call idempotent: removing an absent handler does nothing, so an
        // extra OnEnable cannot attach OnUpdate twice.
        UpdateManager.OnUpdate -= OnUpdate;

        if (subscribe) {
            UpdateManager.OnUpdate += OnUpdate;
        }
    }
    
    /// <summary>
    /// Each frame all player 1 events are raised before any player 2 event, and Down and Up come
    /// before the pressed-state calls; the pause button comes last.
    /// </summary>
    private void OnUpdate() {
        
        if (OnP1Horizontal != null) {
            // GetAxis gives the axis value with the input manager's smoothing, while the Raw
            // variant below reads it without smoothing.
            var h = CrossPlatformInputManager.GetAxis(_inputSettings.P1HorizontalAxisName);
            
            OnP1Horizontal.Invoke(h);
        }
        
        if (OnP1HorizontalRaw != null) {
            var h = CrossPlatformInputManager.GetAxisRaw(_inputSettings.P1HorizontalAxisName);
            
            OnP1HorizontalRaw.Invoke(h);
        }
        
        if (OnP1JumpButtonDown != null && CrossPlatformInputManager.GetButtonDown(_inputSettings.P1JumpButtonName)) {
            OnP1JumpButtonDown.Invoke();
        }
        
        if (OnP1JumpButtonUp != null && CrossPlatformInputManager.GetButtonUp(_inputSettings.P1JumpButtonName)) {
            OnP1JumpButtonUp.Invoke();
        }

        // GetButtonDown is queried again here rather than reused, so one down frame raises both
        // OnP1JumpButtonDown and this call with true.
        if (OnP1JumpButtonPressed != null && CrossPlatformInputManager.GetButtonDown(_inputSettings.P1JumpButtonName)) {
            OnP1JumpButtonPressed.Invoke(true);
        }

        if (OnP1JumpButtonPressed != null && CrossPlatformInputManager.GetButtonUp(_inputSettings.P1JumpButtonName)) {
            OnP1JumpButtonPressed.Invoke(false);
        }

        if (OnP2Horizontal != null) {
            var h = CrossPlatformInputManager.GetAxis(_inputSettings.P2HorizontalAxisName);
            
            OnP2Horizontal.Invoke(h);
        }

        if (OnP2HorizontalRaw != null) {
            var h = CrossPlatformInputManager.GetAxisRaw(_inputSettings.P2HorizontalAxisName);
            
            OnP2HorizontalRaw.Invoke(h);
        }
        
        if (OnP2JumpButtonDown != null && CrossPlatformInputManager.GetButtonDown(_inputSettings.P2JumpButtonName)) {
            OnP2JumpButtonDown.Invoke();
        }
        
        if (OnP2JumpButtonUp != null && CrossPlatformInputManager.GetButtonUp(_inputSettings.P2JumpButtonName)) {
            OnP2JumpButtonUp.Invoke();
        }
        
        if (OnP2JumpButtonPressed != null && CrossPlatformInputManager.GetButtonDown(_inputSettings.P2JumpButtonName)) {
            OnP2JumpButtonPressed.Invoke(true);
        }

        if (OnP2JumpButtonPressed != null && CrossPlatformInputManager.GetButtonUp(_inputSettings.P2JumpButtonName)) {
            OnP2JumpButtonPressed.Invoke(false);
        }

        // Pause has Down and Up events only, with no pressed-state event.
        if (OnPauseButtonDown != null && CrossPlatformInputManager.GetButtonDown(_inputSettings.PauseButtonName)) {
            OnPauseButtonDown.Invoke();
        }

        if (OnPauseButtonUp != null && CrossPlatformInputManager.GetButtonUp(_inputSettings.PauseButtonName)) {
            OnPauseButtonUp.Invoke();
        }
    }
}
