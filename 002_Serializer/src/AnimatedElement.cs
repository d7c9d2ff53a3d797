using System;
using System.Collections;
using UnityEngine;

// Class for applying animations to elements through code
public class AnimatedElement : MonoBehaviour
{
    [SerializeField]
    protected AnimationScriptable _inAnimation;

    [SerializeField]
    protected AnimationScriptable _outAnimation;

    [SerializeField]
    protected AnimationScriptable _idleAnimation;

    /// <summary>
    /// Holds the last routine handed out, so the next Get call can stop it before replacing it.
    /// </summary>
    private IEnumerator _animationRoutine;

    // Get the coroutine for the "in" animation of the element
    public IEnumerator GetInAnimation(float delay = 0f, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        // This only builds the routine and the caller must start it. It returns null when no in
        // animation is set.
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }

        if (_inAnimation != null)
        {
            _animationRoutine = _inAnimation.AnimationRoutine(transform, delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete);
        }

        return _animationRoutine;
    }

    public float GetAnimationLengthIN
    {
        get { return _inAnimation != null ? _inAnimation.AnimationLength : 0f; }
    }

    /// <summary>
    /// Plays the "in" animation; animationCompletedAction runs once it has finished, or at once
    /// when there is none.
    /// </summary>
    public void PlayInAnimation(float delay = 0f, Action animationCompletedAction = null)
    {
        StartCoroutine(PlayAnimationRoutine(GetInAnimation(delay), animationCompletedAction));
    }

    public void PlayOutAnimation(float delay = 0f, Action animationCompletedAction = null)
    {
        StartCoroutine(PlayAnimationRoutine(GetOutAnimation(delay), animationCompletedAction));
    }

    private IEnumerator PlayAnimationRoutine(IEnumerator animationRoutine, Action animationCompletedAction)
    {
        if (animationRoutine != null)
        {
            yield return StartCoroutine(animationRoutine);
        }
        if (animationCompletedAction != null)
        {
            animationCompletedAction();
        }
    }

    /// <summary>Stops what plays and puts the element at the given state of its "in" animation.</summary>
    public void SetInAnimationState(float state = 0f)
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }
        if (_inAnimation != null)
        {
            _inAnimation.SetAnimationState(transform, state);
        }
    }

    // Start playing the idle animation on repeat
    public void PlayIdleAnimation()
    {
        // The loop runs until the coroutine is stopped or this object is disabled.
        StartCoroutine(PlayIdleAnimationRoutine());
    }

    public IEnumerator PlayIdleAnimationRoutine()
    {
        while (true)
        {
            // Waits for one full idle cycle, then rebuilds it, because an iterator cannot be
            // replayed once finished.
            yield return StartCoroutine(GetIdleAnimation());
        }
    }

    // Get the coroutine for the "idle" animation of the element
    public IEnumerator GetIdleAnimation(float delay = 0f, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }

        if (_idleAnimation != null)
        {
            _animationRoutine = _idleAnimation.AnimationRoutine(transform, delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete);
        }

        return _animationRoutine;
    }

    // Get the coroutine for the "out" animation of the element
    public IEnumerator GetOutAnimation(float delay = 0f, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        // Stopping here cuts off an unfinished in or idle animation, so the out animation starts
        // from the current transform.
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }

        if (_outAnimation != null)
        {
            _animationRoutine = _outAnimation.AnimationRoutine(transform, delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete);
        }

        return _animationRoutine;
    }
}
