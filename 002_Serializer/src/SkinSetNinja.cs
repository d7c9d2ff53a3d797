/*
 * Ninja skin asset that adds nine more SkinPart lists to the base slots, and can be created from
 * the editor's asset menu.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The attribute adds a Skins/Ninja entry to the asset creation menu and names new assets NinjaSkin
/// by default.
/// </summary>
[CreateAssetMenu(fileName = "NinjaSkin", menuName = "Skins/Ninja")]
public class SkinSetNinja : SkinSetBase
{
    [SerializeField]
    List<SkinPart> ninjaArm;
    [SerializeField]
    List<SkinPart> backSuspension;
    [SerializeField]
    List<SkinPart> ninjaLeg;
    [SerializeField]
    List<SkinPart> ninjaFoot;
    /// <summary>
    /// The scarf is split over five separate lists, numbered 1 to 5, and each one is set on its own
    /// in the inspector.
    /// </summary>
    [SerializeField]
    List<SkinPart> ninjaScarfPart1;
    [SerializeField]
    List<SkinPart> ninjaScarfPart2;
    [SerializeField]
    List<SkinPart> ninjaScarfPart3;
    [SerializeField]
    List<SkinPart> ninjaScarfPart4;
    [SerializeField]
    List<SkinPart> ninjaScarfPart5;

    /// <summary>
    /// Like the base getters, these return the serialized lists directly, so edits made through
    /// them act on the asset's own lists.
    /// </summary>
    public List<SkinPart> NinjaArm
    {
        get
        {
            return ninjaArm;
        }
    }

    public List<SkinPart> BackSuspension
    {
        get
        {
            return backSuspension;
        }
    }

    public List<SkinPart> NinjaLeg
    {
        get
        {
            return ninjaLeg;
        }
    }

    public List<SkinPart> NinjaFoot
    {
        get
        {
            return ninjaFoot;
        }
    }

    public List<SkinPart> NinjaScarfPart1
    {
        get
        {
            return ninjaScarfPart1;
        }
    }

    public List<SkinPart> NinjaScarfPart2
    {
        get
        {
            return ninjaScarfPart2;
        }
    }

    public List<SkinPart> NinjaScarfPart3
    {
        get
        {
            return ninjaScarfPart3;
        }
    }

    public List<SkinPart> NinjaScarfPart4
    {
        get
        {
            return ninjaScarfPart4;
        }
    }

    public List<SkinPart> NinjaScarfPart5
    {
        get
        {
            return ninjaScarfPart5;
        }
    }
}
