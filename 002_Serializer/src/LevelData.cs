using UnityEngine;

/// <summary>
/// Asset holding a level id; LevelLoader turns that id into a prefab name.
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
    #endregion

    #region Private Serialized Fields
    [SerializeField]
    private LevelID _levelId;
    #endregion
}
