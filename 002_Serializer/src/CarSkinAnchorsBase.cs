/*
 * Abstract MonoBehaviour base that holds six Transform anchor points for a car skin, assigned in
 * the Unity inspector and exposed through read-only properties.
 */
using UnityEngine;

public abstract class CarSkinAnchorsBase :
    MonoBehaviour
{
    /// <summary>
    /// The fields stay private but serialized so the editor can set them, while code can read each
    /// anchor through its property but never reassign it.
    /// </summary>
    [SerializeField]
    Transform helmetAnchor;
    [SerializeField]
    Transform torsoAnchor;
    [SerializeField]
    Transform carAnchor;
    [SerializeField]
    Transform tyreFrontAnchor;
    [SerializeField]
    Transform tyreBackAnchor;
    [SerializeField]
    Transform jumpEffectAnchor;

    public Transform HelmetAnchor
    {
        get
        {
            return helmetAnchor;
        }
    }

    public Transform TorsoAnchor
    {
        get
        {
            return torsoAnchor;
        }
    }

    public Transform CarAnchor
    {
        get
        {
            return carAnchor;
        }
    }

    public Transform TyreFrontAnchor
    {
        get
        {
            return tyreFrontAnchor;
        }
    }

    public Transform TyreBackAnchor
    {
        get
        {
            return tyreBackAnchor;
        }
    }

    public Transform JumpEffectAnchor
    {
        get
        {
            return jumpEffectAnchor;
        }
    }
}
