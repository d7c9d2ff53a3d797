/*
 * Plays an optional "in" animation on this transform, either started at once or returned as a
 * routine for the caller to run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Class for applying animations to elements through code
public class AnimatedDialogItemElement : MonoBehaviour
{
    [SerializeField]
    protected AnimationScriptable _inAnimation;

    public void Show()
    {
        if (_inAnimation != null)
            StartCoroutine(_inAnimation.AnimationRoutine(transform));
    }

    public IEnumerator GetShowRoutine()
    {
        // Returns null when no animation is set, so callers must check before yielding it.
        if (_inAnimation != null)
            return _inAnimation.AnimationRoutine(transform);
        else
            return null;
    }
}
