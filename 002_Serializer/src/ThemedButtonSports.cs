/*
 * Serializable pairing of a themed button type with its up and down sprites.
 */
using System;
using UnityEngine;

[Serializable]
public class ThemedButtonSports
{
    public ThemeDataScriptableObject.ThemedButtons ButtonType;
    public Sprite Up;
    public Sprite Down;

    public ThemedButtonSports(ThemeDataScriptableObject.ThemedButtons type, Sprite up, Sprite down)
    {
        ButtonType = type;
        Up = up;
        Down = down;
    }
}
