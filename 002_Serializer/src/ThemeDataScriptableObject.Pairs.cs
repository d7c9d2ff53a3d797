/*
 * Three serializable pair types each tie a ThemeDataScriptableObject enum value to an asset: a
 * sprite, a level graphic sprite or a GameObject. Their fields are public so the inspector and
 * Unity's serializer see them, and the constructors let code build pairs directly.
 */
using UnityEngine;

[System.Serializable]
public class ThemedSprite
{
    [SerializeField]
    public ThemeDataScriptableObject.ThemedSprites SpriteType;

    [SerializeField]
    public Sprite Sprite;

    /// <summary>
    /// The constructor copies both arguments as given, null included.
    /// </summary>
    public ThemedSprite(ThemeDataScriptableObject.ThemedSprites type, Sprite sprite)
    {
        SpriteType = type;
        Sprite = sprite;
    }
}

[System.Serializable]
public class ThemedLevelGraphic
{
    [SerializeField]
    public ThemeDataScriptableObject.ThemedLevelGraphics LevelGraphicType;

    [SerializeField]
    public Sprite LevelGraphic;

    public ThemedLevelGraphic(ThemeDataScriptableObject.ThemedLevelGraphics type, Sprite levelSprite)
    {
        LevelGraphicType = type;
        LevelGraphic = levelSprite;
    }
}

[System.Serializable]
public class ThemedGameObject
{
    [SerializeField]
    public ThemeDataScriptableObject.ThemedObjects ThemedObjectType;

    [SerializeField]
    public GameObject gameObject;

    public ThemedGameObject(ThemeDataScriptableObject.ThemedObjects type, GameObject go)
    {
        ThemedObjectType = type;
        gameObject = go;
    }
}
