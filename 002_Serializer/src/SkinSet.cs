/*
 * An asset describing one character's skin set: its id, the character, its unlock type and named
 * groups of SkinPart assets. GetSkinPartsAsDictionary turns these groups into a lookup by part
 * name.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "SkinSet", menuName = "Skins/SkinSet")]
public class SkinSet : ScriptableObject
{
    [Serializable]
    public class SkinPartGroup
    {
        public string PartName;
        public List<SkinPart> Parts;
    }

    #region Private Serialized Fields

    [SerializeField]
    string id;

    [SerializeField]
    CarID character;

    [SerializeField]
    SkinUnlockType _skinUnlockType;

    [SerializeField]
    List<SkinPartGroup> skinParts;

    #endregion

    #region Properties

    public string Id { get { return id; } }

    public CarID Character { get { return character; } }

    public SkinUnlockType SkinUnlockType { get { return _skinUnlockType; } }

    public List<SkinPartGroup> SkinParts { get { return skinParts; } }

    #endregion

    /// <summary>
    /// Maps each PartName to its existing Parts list. Dictionary.Add throws on a duplicate or null
    /// PartName, and a null skinParts list throws when the loop starts.
    /// </summary>
    public Dictionary<string, List<SkinPart>> GetSkinPartsAsDictionary()
    {
        Dictionary<string, List<SkinPart>> result = new Dictionary<string, List<SkinPart>>();
        foreach (SkinPartGroup skinPartGroup in skinParts)
        {
            result.Add(skinPartGroup.PartName, skinPartGroup.Parts);
        }
        return result;
    }

}
