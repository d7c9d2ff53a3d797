/*
 * Builds a name-to-sprite lookup from the inspector-assigned sprite array when the singleton
 * wakes, then serves sprites by name.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetManager : SingletonBase<AssetManager>
{
    public Sprite[] spriteReferences;

    private Dictionary<string, Sprite> spritesDictionary;

    protected override void OnAwake ()
    {
        Sprite[] tmpList = spriteReferences;

        // add items to dictionary
        spritesDictionary = new Dictionary<string, Sprite>(tmpList.Length);
        // Each sprite is keyed by its name. On a duplicate name the first sprite stays, an error
        // is logged and Debug.Break pauses the editor.
        for (int i = 0; i < tmpList.Length; i++)
        {
            if (!spritesDictionary.ContainsKey(tmpList[i].name))
                spritesDictionary.Add(tmpList[i].name, tmpList[i]);
            else
            {
                Debug.LogError("ERROR!: dictionary already has entry for " + tmpList[i].name);
                Debug.Break();
            }
        }
    }
     
    public Sprite GetSprite(string spriteName, bool mayReturnNull = false)
    {
        // if sprite doesn't exist
        if (mayReturnNull && !spritesDictionary.ContainsKey(spriteName))
            return null;

        // With mayReturnNull false, an unknown name makes the dictionary indexer throw
        // KeyNotFoundException.
        return spritesDictionary[spriteName];
    }

}
