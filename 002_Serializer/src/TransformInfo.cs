using UnityEngine;

/// <summary>
/// The synced state of one rigid body of a networked object: what SyncTransform.MySyncList sends
/// per item, in this order.
/// </summary>
public struct TransformInfo
{
    public Vector2 position;
    public Vector3 velocity;
    public float rotation;
    public float angularVelocity;
}
