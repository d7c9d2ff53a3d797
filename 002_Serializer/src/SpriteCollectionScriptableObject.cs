/*
 * Asset type storing a single serialized sprite collection.
 */
using UnityEngine;

public class SpriteCollectionScriptableObject : ScriptableObject {
    [SerializeField] public SpriteCollection spriteCollection;
}
