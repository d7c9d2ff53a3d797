/*
 * Asset holding the fade settings that HidableElement reads: a target value, a duration and an
 * easing curve. Code reads them only through the getters, and their values are set in the
 * Inspector.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AnimationVariables", menuName = "Data/Animation/Animation Variables Asset")]
public class AnimationVariablesScriptableObject : ScriptableObject
{
    [SerializeField]
    private float _endValue;
    [SerializeField]
    private float _animationDuration;
    [SerializeField]
    private AnimationCurve _animationEasing;

    public float EndValue
    {
        get
        {
            return _endValue;
        }
    }

    public float AnimationDuration
    {
        get
        {
            return _animationDuration;
        }
    }

    public AnimationCurve AnimationEasing
    {
        get
        {
            return _animationEasing;
        }
    }
}
