using UnityEngine;

/// <summary>
/// Fits the level's width to the screen: the camera's orthographic height follows the screen's
/// aspect.
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraResizer : MonoBehaviour
{
    void Awake()
    {
        GetComponent<Camera>().orthographicSize = TargetOrthoHeight();
    }

    /// <summary>Half the height the camera shows when the whole level width fits the screen.</summary>
    public float TargetOrthoHeight()
    {
        return Utils.GlobalConstants.LevelWidthInPixels / 2f / GetComponent<Camera>().aspect;
    }
}
