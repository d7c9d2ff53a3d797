/*
 * Abstract ScriptableObject asset base that stores an id and a list of SkinPart entries for each
 * of six slots, filled in the editor and read through getters.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class SkinSetBase :
    ScriptableObject
{
    [SerializeField]
    string id;
    [SerializeField]
    List<SkinPart> helmet;
    [SerializeField]
    List<SkinPart> torso;
    [SerializeField]
    List<SkinPart> car;
    [SerializeField]
    List<SkinPart> tyreFront;
    [SerializeField]
    List<SkinPart> tyreBack;
    [SerializeField]
    List<SkinPart> jumpEffect;

    public string Id
    {
        get
        {
            return this.id;
        }
    }

    /// <summary>
    /// Each getter hands back the stored list itself, so a caller that adds or removes entries
    /// changes the asset's own data, not a copy.
    /// </summary>
    public List<SkinPart> Helmet
    {
        get
        {
            return helmet;
        }
    }

    public List<SkinPart> Torso
    {
        get
        {
            return torso;
        }
    }

    public List<SkinPart> Car
    {
        get
        {
            return car;
        }
    }

    public List<SkinPart> TyreFront
    {
        get
        {
            return tyreFront;
        }
    }

    public List<SkinPart> TyreBack
    {
        get
        {
            return tyreBack;
        }
    }

    public List<SkinPart> JumpEffect
    {
        get
        {
            return jumpEffect;
        }
    }
}
