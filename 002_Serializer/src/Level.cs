/*
 * Component on a level prefab that exposes references assigned in the inspector: the level's data,
 * each player's goal and spawn point, and the ball's spawn point. LevelLoader returns it after
 * instantiating the prefab, and the practice scene reads the goals and the ball spawn position
 * from it.
 */
using UnityEngine;

public class Level : MonoBehaviour
{
    #region Public Properties
    public LevelData LevelData
    {
        get
        {
            return _levelData;
        }
    }

    public Transform P1Goal
    {
        get
        {
            return _p1Goal;
        }
    }

    public Transform P2Goal
    {
        get
        {
            return _p2Goal;
        }
    }

    public Transform P1SpawnLocation
    {
        get
        {
            return _p1SpawnLocation;
        }
    }

    public Transform P2SpawnLocation
    {
        get
        {
            return _p2SpawnLocation;
        }
    }

    public Transform BallSpawnLocation
    {
        get
        {
            return _ballSpawnLocation;
        }
    }
    #endregion

    #region Private Serialized Fields
    /// <summary>
    /// No field is assigned in code, so a reference left empty on the prefab reads as null through
    /// its property.
    /// </summary>
    [SerializeField]
    private LevelData _levelData;

    [SerializeField]
    private Transform _p1Goal;

    [SerializeField]
    private Transform _p2Goal;

    [SerializeField]
    private Transform _p1SpawnLocation;

    [SerializeField]
    private Transform _p2SpawnLocation;

    [SerializeField]
    private Transform _ballSpawnLocation;
    #endregion
}
