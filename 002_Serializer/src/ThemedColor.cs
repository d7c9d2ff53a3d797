/*
 * Serializable pairing of a themed colour slot with its colour value.
 */
using System;
using UnityEngine;

[Serializable]
public class ThemedColor
{
    public ThemeDataScriptableObject.ThemedColors ColorType;
    public Color Color;

    public ThemedColor(ThemeDataScriptableObject.ThemedColors type, Color color)
    {
        ColorType = type;
        Color = color;
    }
}
