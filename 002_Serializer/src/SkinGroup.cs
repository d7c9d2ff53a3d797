/*
 * An asset that ties one character to named skin groups, each listing the part keys it covers. A
 * new asset starts with three preset groups: Helmet, Car and Effects.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "SkinGroup", menuName = "Skins/SkinGroup")]
public class SkinGroup : ScriptableObject {

    /// <summary>
    /// Pairs a SkinGroups value with its part key strings; the constructor keeps the list it is
    /// given, not a copy.
    /// </summary>
    [Serializable]
    public class SkinGroupType
    {
        public SkinGroups groupType;
        public List<string> partKeys;

        public SkinGroupType (SkinGroups t,  List<string> keys)
        {
            groupType = t;
            partKeys = keys;
        }
    }

    #region Private Serialized Fields

    [SerializeField]
    private CarID character;

    [SerializeField]
    List<SkinGroupType> skinGroupTypes = new List<SkinGroupType>()
    {
        new SkinGroupType (SkinGroups.Helmet, new List<string>(){ "Helmet", "DriverTorso"}),
        new SkinGroupType (SkinGroups.Car, new List<string>(){ "CarBody"}),
        new SkinGroupType (SkinGroups.Effects, new List<string>(){ "JumpEffect", "TyreFront", "TyreBack"})
    };

    #endregion

    #region Properties

    public CarID Character { get { return character; } } 
    public List<SkinGroupType> SkinGroupTypes { get { return skinGroupTypes; } }

    #endregion

}
