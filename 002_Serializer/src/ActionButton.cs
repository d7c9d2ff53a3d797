/*
 * Connects UI button callbacks to the cross-platform input layer. Start looks up a virtual button
 * name in the shared InputSettings asset, based on the serialized button type. The down and up
 * handlers then send presses under that name. Until Start runs, they send an empty name.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class ActionButton : MonoBehaviour
{
    [SerializeField]
    InputSettings _inputSettings;

    [SerializeField]
    ActionButtonType _actionButtonType;

    string _buttonName = string.Empty;

    enum ActionButtonType
    {
        P1Jump,
        P2Jump
    }

    void Start()
    {
        switch (_actionButtonType)
        {
            case ActionButtonType.P1Jump:
                _buttonName = _inputSettings.P1JumpButtonName;
                break;
            case ActionButtonType.P2Jump:
                _buttonName = _inputSettings.P2JumpButtonName;
                break;
            default:
                // Reached for an enum value that has no case here; the name then stays empty.
                Debug.LogError("couldn't find button name for action button type: " + _actionButtonType.ToString());
                break;
        }
    }

    public void OnActionButtonDown()
    {
        CrossPlatformInputManager.SetButtonDown(_buttonName);
    }

    public void OnActionButtonUp()
    {
        CrossPlatformInputManager.SetButtonUp(_buttonName);
    }
}
