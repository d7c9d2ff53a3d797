using UnityEngine;

/// <summary>
/// Quick and dirty component that locks the scale of the game object that has this component
/// to be the same as that of the target transform assigned up until enabling this component
/// </summary>
public class ScaleLocker : MonoBehaviour
{
    [SerializeField] private Transform targetScaleToLockOnEnable;

    /// <summary>
    /// Copies the target's local scale every frame while enabled. With no target, the object's own
    /// scale is left alone.
    /// </summary>
    void Update()
    {
        if (targetScaleToLockOnEnable != null)
        {
            transform.localScale = targetScaleToLockOnEnable.localScale;
        }
    }
}
