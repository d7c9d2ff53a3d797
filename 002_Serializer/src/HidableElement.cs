/*
 * Shows, hides and fades a UI element through a CanvasGroup alpha, with the fade-in and fade-out
 * settings taken from two AnimationVariablesScriptableObject assets. ShowElement and HideElement
 * set alpha at once, EnableElement and DisableElement toggle the GameObject, and the animate
 * methods run a coroutine that eases alpha from its current value to the asset's end value.
 */
using UnityEngine;
using System.Collections;

public class HidableElement : MonoBehaviour
{
    [SerializeField]
    private AnimationVariablesScriptableObject _inAnimationVariables;
    [SerializeField]
    private AnimationVariablesScriptableObject _outAnimationVariables;

    private IEnumerator _animationRoutine;

    public void EnableElement()
    {
        gameObject.SetActive(true);
    }

    public void DisableElement()
    {
        gameObject.SetActive(false);
    }

    public void ShowElement()
    {
        GetCanvasGroupComonent().alpha = 1.0f;
    }

    public void HideElement()
    {
        GetCanvasGroupComonent().alpha = 0.0f;
    }

    public void AnimateElementIN() 
    {
        AnimateElement(_inAnimationVariables.AnimationDuration,
                       _inAnimationVariables.EndValue,
                       _inAnimationVariables.AnimationEasing);
    }

    public void AnimateElementOUT() 
    {
        AnimateElement(_outAnimationVariables.AnimationDuration,
                        _outAnimationVariables.EndValue,
                        _outAnimationVariables.AnimationEasing);
    }

    private void AnimateElement(float animationDuration, float endValue, AnimationCurve easing)
    {
        // Only one fade runs at a time: a new request stops the old one, and the alpha it reached
        // becomes the new start value.
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }
        _animationRoutine = AnimationRoutine(animationDuration,
                                             endValue,
                                             easing);
        StartCoroutine(_animationRoutine);
    }

    private CanvasGroup GetCanvasGroupComonent()
    {
        // Searches this object and its children, and adds a CanvasGroup to this object only if
        // none exists, so later calls find it.
        CanvasGroup canvasGroup = GetComponentInChildren<CanvasGroup>();
        if (canvasGroup == null)
            canvasGroup = gameObject.AddComponent<CanvasGroup>();

        return canvasGroup;
    }

    private IEnumerator AnimationRoutine(float animationDuration, float endValue, AnimationCurve easing)
    {
        CanvasGroup canvasGroup = GetCanvasGroupComonent();
        float startValue = canvasGroup.alpha;

        float delta = startValue - endValue;
        float time = 0f;
        float progress = 0f;

        while (progress < 1f)
        {
            time += Time.deltaTime;
            progress = Mathf.Clamp01(time / animationDuration);
            // Alpha moves from start toward end by the curve's value: with start 0, end 1 (delta
            // -1) and a curve giving 0.5 halfway, alpha is 0.5 at half the duration.
            canvasGroup.alpha = startValue - easing.Evaluate(progress) * delta;
            yield return null;
        }

        // Snaps to the exact end value even if the curve does not reach 1 at progress 1.
        canvasGroup.alpha = endValue;
    }
}
