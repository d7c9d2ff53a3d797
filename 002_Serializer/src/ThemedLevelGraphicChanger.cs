/*
 * On each LoadUI, sets this object's SpriteRenderer sprite to the theme's level graphic of the
 * chosen type.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class ThemedLevelGraphicChanger : ThemeUIChanger
{
    [SerializeField] private ThemeDataScriptableObject.ThemedLevelGraphics _graphicType;

    protected override void LoadUI()
    {
        GetComponent<SpriteRenderer>().sprite = SingletonBase<ThemeManager>.Instance.GetLevelGraphic(_graphicType);
    }
}
