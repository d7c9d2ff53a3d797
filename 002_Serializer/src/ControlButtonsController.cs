/*
 * Turns presses and releases of two on-screen buttons into one player's virtual horizontal axis in
 * CrossPlatformInputManager. OnEnable picks the axis name from InputSettings, and the button
 * handlers then set that axis negative, positive or zero.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ControlButtonsController : MonoBehaviour
{
    [SerializeField]
    private InputSettings _inputSettings;

    [SerializeField]
    private PlayerType _player;

    /// <summary>
    /// Tracks which buttons are still held, so releasing one can fall back to the other.
    /// </summary>
    private Boolean _isLeftDown;
    private Boolean _isRightDown;

    private String _axisName = String.Empty; 
  
    private void OnEnable()
    {
        // Enum value 0 takes the player one axis name; any other value takes player two's.
        _axisName = (int)_player == 0 ? 
            _inputSettings.P1HorizontalAxisName : 
            _inputSettings.P2HorizontalAxisName;
    }
		
    public void OnLeftControlButtonDown() {
        _isLeftDown = true;
        CrossPlatformInputManager.SetAxisNegative(_axisName);
}

    /// <summary>
    /// Holding left then right sets the axis positive; releasing left keeps it positive, while
    /// releasing right instead returns it to negative.
    /// </summary>
    public void OnLeftControlButtonUp() {
        _isLeftDown = false;
        if (_isRightDown) {
            CrossPlatformInputManager.SetAxisPositive(_axisName);
        } else {
            CrossPlatformInputManager.SetAxisZero(_axisName);
        }
    }

    public void OnRightControlButtonDown() {
        _isRightDown = true;
        CrossPlatformInputManager.SetAxisPositive(_axisName);
    }

    public void OnRightControlButtonUp() {
        _isRightDown = false;
        if (_isLeftDown) {
            CrossPlatformInputManager.SetAxisNegative(_axisName);
        } else {
            CrossPlatformInputManager.SetAxisZero(_axisName);
        }
    }
		
}
