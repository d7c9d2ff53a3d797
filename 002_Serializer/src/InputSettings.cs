/*
 * Stores the input axis and button names for both players and for pause in a ScriptableObject
 * asset, created from the Settings menu. Each name is serialized so it can be edited per asset.
 * Each is exposed read-only, so components such as the action button can read names without
 * changing them.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "InputSettings", menuName = "Settings/Input Settings Asset")]
public class InputSettings : ScriptableObject
{
    /// <summary>
    /// These defaults apply only to newly created assets; an existing asset keeps its saved values.
    /// </summary>
    [SerializeField]
    string _p1HorizontalAxisName = "P1HorizontalAxis";
    public string P1HorizontalAxisName
    {
        get
        {
            return _p1HorizontalAxisName;
        }
    }

    [SerializeField]
    string _p1JumpButtonName = "P1JumpButton";
    public string P1JumpButtonName
    {
        get
        {
            return _p1JumpButtonName;
        }
    }

    [SerializeField]
    string _p2HorizontalAxisName = "P2HorizontalAxis";
    public string P2HorizontalAxisName
    {
        get
        {
            return _p2HorizontalAxisName;
        }
    }

    [SerializeField]
    string _p2JumpButtonName = "P2JumpButton";
    public string P2JumpButtonName
    {
        get
        {
            return _p2JumpButtonName;
        }
    }

    [SerializeField]
    string _pauseButtonName = "PauseButton";
    public string PauseButtonName
    {
        get
        {
            return _pauseButtonName;
        }
    }


}
