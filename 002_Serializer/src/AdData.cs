/*
 * Holds advertising and booster tuning values as a ScriptableObject asset that the editor creates
 * under GameData/AdData. Each value is a private serialized field with a default that new assets
 * start with, and a get-only property. Other code can read the values but cannot change them at
 * runtime.
 */
using System;
using UnityEngine;

[System.Serializable]
[CreateAssetMenu(fileName = "AdData", menuName = "GameData/AdData")]
public class AdData : ScriptableObject
{
    // Required Values
    [SerializeField]
    private string _id = "default";

    public string Id
    {
        get { return _id; }
    }

    [SerializeField]
    private int _boosterCooldown = 30;

    public int BoosterCooldown
    {
        get
        {
            return _boosterCooldown;
        }
    }

    [SerializeField]
    private int _boosterDuration = 10;

    public int BoosterDuration
    {
        get { return _boosterDuration; }
    }

    [SerializeField]
    private float _pointBoosterMultiplier = 1.25f;

    public float PointBoosterMultiplier
    {
        get { return _pointBoosterMultiplier; }
    }

    [SerializeField]
    private int _energyBoosterCost = 7;

    public int EnergyBoosterCost
    {
        get { return _energyBoosterCost; }
    }

    [SerializeField]
    private int _maxRematchCount = 1;

    /// <summary>
    /// How many rematches a rewarded ad may buy in one tournament.
    /// </summary>
    public int MaxRematchCount
    {
        get { return _maxRematchCount; }
    }
}
