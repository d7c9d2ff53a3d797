/*
 * Hands out in, out and idle animation iterators for an element that a slot hides while open and
 * shows again once closed. Each getter first stops the iterator it last handed out. It then
 * returns a new one for the matching AnimationScriptable, or null when that animation is unset.
 * The caller starts the returned iterator, as IAPSlot does with its own StartCoroutine.
 * PlayIdleAnimation repeats the idle animation with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HidableIAPShopElement : MonoBehaviour
{
    [SerializeField] protected AnimationScriptable _inAnimation;
    [SerializeField] protected AnimationScriptable _outAnimation;
    [SerializeField] protected AnimationScriptable _idleAnimation;

    /// <summary>
    /// Last iterator returned by any getter; it is what the next getter call tries to stop.
    /// </summary>
    IEnumerator _animationRoutine;

    public IEnumerator GetInAnimation(System.Action OnAnimationStart = null, System.Action OnAnimationStep = null, System.Action OnAnimationComplete = null)
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }
        if (_inAnimation != null)
            _animationRoutine = _inAnimation.AnimationRoutine(transform, 0, OnAnimationStart, OnAnimationStep, OnAnimationComplete);

        return _animationRoutine;
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            PlayIdleAnimation();
        }
    }

    public void PlayIdleAnimation()
    {
        StartCoroutine(PlayIdleAnimationRoutine());
    }
    /// <summary>
    /// Each pass asks GetIdleAnimation for a fresh iterator and waits for it to finish before
    /// starting the next, so the idle animation repeats until this coroutine is stopped.
    /// </summary>
    public IEnumerator PlayIdleAnimationRoutine()
    {
        while (true)
        {
            yield return StartCoroutine(GetIdleAnimation());
        }
    }

    public IEnumerator GetIdleAnimation(System.Action OnAnimationStart = null, System.Action OnAnimationStep = null, System.Action OnAnimationComplete = null)
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }
        if (_idleAnimation != null)
            _animationRoutine = _idleAnimation.AnimationRoutine(transform, 0, OnAnimationStart, OnAnimationStep, OnAnimationComplete);

        return _animationRoutine;
    }

    public IEnumerator GetOutAnimation(System.Action OnAnimationStart = null, System.Action OnAnimationStep = null, System.Action OnAnimationComplete = null)
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
            _animationRoutine = null;
        }
        
        if (_outAnimation != null)
            _animationRoutine = _outAnimation.AnimationRoutine(transform, 0, OnAnimationStart, OnAnimationStep, OnAnimationComplete);

        return _animationRoutine;
    }
}
