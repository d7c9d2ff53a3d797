/*
 * Chooses whether a camera target is added or removed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public enum PC2DAddOrRemoveCameraTarget
{
    Add,
    Remove,
}
