/*
 * Maps named attachment points on a car to Transforms and tracks the part objects spawned under
 * them, grouped by skin group. A loader turns the anchor list into a name-to-Transform lookup and
 * parents new parts there. It registers each part with AddPart and calls RemoveParts for every
 * group before dressing the car again, which destroys the recorded objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarSkinAnchors : MonoBehaviour
{
    [System.Serializable]
    public class SkinAnchor
    {
        public string AnchorName;
        public Transform AnchorPoint;

        public SkinAnchor(string name, Transform anchor)
        {
            AnchorName = name;
            AnchorPoint = anchor;
        }
    }

    /// <summary>
    /// Seven named slots whose Transforms start empty and are set in the inspector; an unset one
    /// stays null in the lookup.
    /// </summary>
    [SerializeField]
    private List<SkinAnchor> anchors = new List<SkinAnchor>()
    {
        new SkinAnchor("Helmet", null),
        new SkinAnchor("CarBody", null),
        new SkinAnchor("DriverTorso", null),
        new SkinAnchor("JumpEffect", null),
        new SkinAnchor("Trail", null),
        new SkinAnchor("TyreFront", null),
        new SkinAnchor("TyreBack", null)
    };

    public List<SkinAnchor> Anchors
    {
        get { return anchors; }
        set { anchors = value; }
    }

    /// <summary>
    /// Anchor names must be unique, because Dictionary.Add throws on a repeated key.
    /// </summary>
    public Dictionary<string, Transform> GetAnchorsAsDictionary()
    {
        Dictionary<string, Transform> dict = new Dictionary<string, Transform>();
        foreach (SkinAnchor anchor in anchors)
        {
            dict.Add(anchor.AnchorName, anchor.AnchorPoint);
        }
        return dict;
    }

    /// <summary>
    /// Not serialized, so it holds only parts registered at runtime and starts empty after every
    /// load.
    /// </summary>
    private Dictionary<SkinGroups, List<Transform>> AddedParts = new Dictionary<SkinGroups, List<Transform>>();

    public void AddPart(SkinGroups g, Transform part)
    {
        if(!AddedParts.ContainsKey(g))
        {
            AddedParts.Add(g, new List<Transform>());
        }

        AddedParts[g].Add(part);
    }

    public void RemoveParts(SkinGroups g)
    {
        if(AddedParts.ContainsKey(g))
        {
            for (int i = 0; i < AddedParts[g].Count; i++)
            {
                // Unity's Destroy takes effect after the current update, and the list is cleared
                // at once so a later AddPart starts fresh.
                Destroy(AddedParts[g][i].gameObject);
            }

            AddedParts[g].Clear();
        }
    }
}
