/*
 * Each time the object is enabled, scales it along the curve over half a second.
 */
using UnityEngine;

public class AnimateOnEnable : MonoBehaviour
{

    [SerializeField]
    private AnimationCurve Scaling;

    void OnEnable()
    {
        QuareNex.SimpleTransformScaling(this.transform, 0.5f, Scaling);
    }
}
