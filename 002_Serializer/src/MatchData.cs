/*
 * Serializable data types: a read-only pairing of a Rarity with an int, and a match configuration
 * asset that exposes the ball, target marker and respawn effect prefabs and the default level
 * through getters.
 */
using System;
using UnityEngine;

[Serializable]
public class RarityIntTuple
{
    [SerializeField] private Rarity _rarity;
    [SerializeField] private int _intValue;

    public Rarity Rarity
    {
        get { return _rarity; }
    }

    public int IntValue
    {
        get { return _intValue; }
    }

    /// <summary>
    /// The fields are private with getters only, so this constructor and Unity serialization are
    /// the ways the pair gets its values.
    /// </summary>
    public RarityIntTuple(Rarity rarity, int intValue)
    {
        this._rarity = rarity;
        this._intValue = intValue;
    }
}

[CreateAssetMenu(fileName = "MatchData", menuName = "GameData/MatchData")]
[Serializable]
public class MatchData : ScriptableObject
{
    [SerializeField]
    GameObject _ballPrefab;

    [SerializeField]
    GameObject _targetMarker;
    
    [SerializeField]
    GameObject _respawnEffectPrefab;
    
    [SerializeField]
    LevelData _defaultLevel;

    
    public LevelData DefaultLevel
    {
        get { return _defaultLevel; }
    }
    public GameObject BallPrefab
    {
        get { return _ballPrefab; }
    }

    public GameObject TargetMarker
    {
        get { return _targetMarker; }
    }
    
    public GameObject RespawnEffectPrefab
    {
        get { return _respawnEffectPrefab; }
    }

}
