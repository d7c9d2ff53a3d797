using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// The base routine only waits one frame, so subclasses override it to animate for
/// _animationLength.
/// </summary>
public abstract class AnimationScriptable : ScriptableObject
{
    [SerializeField] protected float _animationLength;
    public float AnimationLength
    {
        get { return _animationLength; }
    }

    /// <summary>
    /// Puts the transform where the animation has it at state (0 the start, 1 the end) without
    /// playing it; the base has nothing to put.
    /// </summary>
    public virtual void SetAnimationState(Transform transform, float state)
    {
    }

    virtual public IEnumerator AnimationRoutine(Transform transform, float delay = 0, System.Action OnAnimationStart = null, System.Action OnAnimationStep = null, System.Action OnAnimationComplete = null)
    {
        yield return null;
    }
}
