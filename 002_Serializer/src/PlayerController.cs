/*
 * Turns horizontal and jump input from Player1 or Player2 into movement and jump calls on the
 * assigned car. OnEnable adds the handlers and OnDisable removes them. The Player setter removes
 * and re-adds them when the component is active. Car jump and power-shot value events are
 * subscribed alongside the input events.
 */
using UnityEngine;

/// <summary>
/// Routes one player's input events to a car; setting Player on an enabled controller moves its
/// subscription to that player's input.
/// </summary>
public class PlayerController : MonoBehaviour {
    #region Public Properties
    public Car CarToControl
    {
        get { return _carToControl; }
        set { _carToControl = value; }
    }

    public PlayerType Player
    {
        get { return _player; }
        set
        {
            // The active state is read before _player changes so the unsubscribe targets the old
            // player's events. Done after the change, it would leave the old handlers attached.
            bool subscribed = isActiveAndEnabled;
            if (subscribed) SubscribeToInput(false);
            _player = value;
            if (subscribed) SubscribeToInput(true);
        }
    }
    #endregion

    #region Private Methods
    private void OnEnable()
    {
        SubscribeToInput(true);
    }

    private void OnDisable()
    {
        SubscribeToInput(false);
    }

    /// <summary>
    /// Subscribes to the input of the current _player.
    /// </summary>
    private void SubscribeToInput(bool subscribe)
    {
        // A PlayerType value other than Player1 or Player2 matches no case and touches no input
        // event.
        switch (_player)
        {
            case PlayerType.Player1:
                // Removing before adding leaves at most one copy of each handler, because C#
                // delegates accept duplicates. With subscribe false, this removal is all that
                // happens.
                SportsInputManager.OnP1Horizontal -= OnHorizontal;
                SportsInputManager.OnP1JumpButtonDown -= OnJump;
                if (subscribe)
                {
                    SportsInputManager.OnP1Horizontal += OnHorizontal;
                    SportsInputManager.OnP1JumpButtonDown += OnJump;
                }
                break;
            case PlayerType.Player2:
                SportsInputManager.OnP2Horizontal -= OnHorizontal;
                SportsInputManager.OnP2JumpButtonDown -= OnJump;
                if (subscribe)
                {
                    SportsInputManager.OnP2Horizontal += OnHorizontal;
                    SportsInputManager.OnP2JumpButtonDown += OnJump;
                }
                break;
        }

        // These car events are not tied to a player, so they are handled once, outside the switch.
        Car.OnJumpValueChanged -= OnCarJumpValueChanged;
        if (subscribe)
        {
            Car.OnJumpValueChanged += OnCarJumpValueChanged;
        }

        Car.OnPowerShotChanged -= OnCarSuperShotValueChanged;
        if (subscribe)
        {
            Car.OnPowerShotChanged += OnCarSuperShotValueChanged;
        }
    }

    private void OnCarSuperShotValueChanged(Car sender, PlayerType type, float currentValue)
    {

    }

    private void OnCarJumpValueChanged(Car sender, PlayerType type, float currentValue)
    {
        
    }

    private void OnJump()
    {
        // Input can arrive before a car is assigned, and the null check drops it.
        if(_carToControl == null)
        {
            return;
        }
        _carToControl.Jump();
    }

    private void OnHorizontal(float h)
    {
        if(_carToControl == null)
        {
            return;
        }
        // Any negative value, such as -0.3, holds left and releases right. A positive value does
        // the reverse, and exactly 0 releases both, so the two flags are never set together.
        if (h < 0)
        {
            _carToControl.MoveLeft(true);
            _carToControl.MoveRight(false);
        } else if (h > 0)
        {
            _carToControl.MoveLeft(false);
            _carToControl.MoveRight(true);
        } else
        {
            _carToControl.MoveLeft(false);
            _carToControl.MoveRight(false);
        }
    }
    #endregion

    #region Private Fields
    private Car _carToControl;
    private PlayerType _player;
    #endregion
}
