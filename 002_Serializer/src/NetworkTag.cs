/*
 * Marks a scene object with one of a fixed set of enum values, set in the inspector or through
 * SetTag; Tag returns the value's name, which the football scene compares and parses into a
 * network asset id.
 */
using UnityEngine;

public class NetworkTag : MonoBehaviour
{
    [SerializeField]
    private eTag networkTag;

    public string Tag
    {
        get
        {
            return networkTag.ToString();
        }
    }

    public void SetTag(eTag tag)
    {
        networkTag = tag;
    }

    public enum eTag
    {
        GirderTinyFront,
        GirderSmallFront,
        GirderSmallFrontHinged,
        GirderMediumFront,
        Windmill,
        CowBody,
        CowLeg,
        CowHead,
        CowBody2,
        CowLeg2,
        CowHead2,
        IcebergSmallSnow,
        IcebergBigSnow,
        IcebergRampRight,
        IcebergRampLeft,
        IceRaftRegular,
        GraveStoneSkull,
        GraveStoneTall,
        GraveStoneHeavyCross,
        GraveStoneStoneCross,
        SaucerWindow,
        Football,
        Coconut,
        DinosaurEgg
    }
}
