using UnityEngine;

/// <summary>
/// Types of resources that car can spend
/// </summary>
public enum CarResourceType
{
    /// <summary>
    /// Resources a car spends during play.
    /// </summary>
    PowerShot,
    JumpEnergy
}
