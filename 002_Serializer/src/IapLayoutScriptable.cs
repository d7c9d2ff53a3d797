/*
 * Asset holding an array of AnchorPoints, the type IAPSlot.SetAnchorPoints applies to a
 * RectTransform.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "iapLayout.asset", menuName = "Data/Iap Layout Asset")]
public class IapLayoutScriptable : ScriptableObject
{
    [SerializeField] AnchorPoints[] _anchorPoints;

    public AnchorPoints[] AnchorPoints => _anchorPoints;
}
