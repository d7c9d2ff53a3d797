/*
 * Plays an AnimationScriptable on this element's transform in an endless loop.
 * EnableIAPShopElement restarts the loop from the beginning, and DisableIAPShopElement stops it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedIAPShopElement : IapShopElement
{
    [SerializeField] private AnimationScriptable _animation;
    /// <summary>
    /// Holds the running loop, so a second enable stops the previous loop before starting another.
    /// </summary>
    IEnumerator _animationRoutine;
    public override void EnableIAPShopElement()
    {
        if(!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }
        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);

        _animationRoutine = AnimationRoutine();

        StartCoroutine(_animationRoutine);
    }
    public override void DisableIAPShopElement()
    {
        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);
    }
    
    IEnumerator AnimationRoutine()
    {
        while (true)
        {
            yield return StartCoroutine(_animation.AnimationRoutine(transform, 0, null, null, null));
        }
    }


}
