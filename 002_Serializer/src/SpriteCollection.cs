/*
 * Serializable wrapper holding a sprite array so it can be embedded in assets.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteCollection
{
    public Sprite[] sprites;
}
