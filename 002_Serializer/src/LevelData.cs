using UnityEngine;

/// <summary>
/// Asset holding a level id and its background; LevelLoader turns the id into a prefab name.
/// </summary>
[System.Serializable]
[CreateAssetMenu(fileName = "LevelData", menuName = "GameData/Gameplay/LevelData")]
public class LevelData : ScriptableObject
{
    #region Public Properties
    public LevelID Id
    {
        get
        {
            return _levelId;
        }
    }

    /// <summary>
    /// Name of the background prefab under Resources/Scene that is shown behind the level.
    /// </summary>
    public string BackgroundName
    {
        get
        {
            return _backgroundName;
        }
    }
    #endregion

    #region Private Serialized Fields
    [SerializeField]
    private LevelID _levelId;

    [SerializeField]
    private string _backgroundName;
    #endregion
}
