/*
 * Wraps DDAnimator with ready-made setters. Each public helper passes a per-frame setter to
 * StartAnimation, which defaults a missing curve to linear 0 to 1. Each helper returns an id that
 * can be passed to StopAnimation.
 */
using UnityEngine;
using UnityEngine.UI;

public static class QuareNex
{

    private static long StartAnimation(DDAnimator.DDAnimation animationToDo, Object animateThis, float time = 0.0f, AnimationCurve curve = null, DDAnimator.DDAnimationEvent callback = null)
    {
        if(curve==null)
        {
            curve = AnimationCurve.Linear(0,0,1,1);
        }
        return DDAnimator.Instance.Animate(animateThis,time,curve,animationToDo,callback);
    }

    //Id should be return from other functions
    public static void StopAnimation(long id)
    {
        DDAnimator.Instance.StopAnimation(id);
    }
    public static long SimpleTransformScaling(Transform animateThis, float time = 0.0f, AnimationCurve curve = null, DDAnimator.DDAnimationEvent callback = null)
    {
        return StartAnimation(SimpleTransformScalingAnimation, animateThis, time, curve,callback);
    }
    private static void SimpleTransformScalingAnimation(Object transform, float curveValue)
    {
        // Sets a uniform scale equal to the curve value; for example, 0.5 gives (0.5, 0.5, 0.5).
        if (transform != null)
        {
            (transform as Transform).localScale = new Vector3(curveValue, curveValue, curveValue);
        }
    }

    public static long SimpleRectSizing(Transform animateThis, float time = 0.0f, AnimationCurve curve = null, DDAnimator.DDAnimationEvent callback = null)
    {
        return StartAnimation(SimpleRectSizingAnimation, animateThis, time, curve, callback);
    }
    private static void SimpleRectSizingAnimation(Object transform, float curveValue)
    {
        if (transform != null)
        {
            // Only the height changes, to the raw curve value, so the curve must be given in size
            // units.
            Vector2 size = ((transform as RectTransform).sizeDelta);
            size.y = curveValue;
            (transform as RectTransform).sizeDelta = size;

        }
    }

    public static long SimpleImageFadeIn(Image animateThis, float time = 0.0f, AnimationCurve curve = null, DDAnimator.DDAnimationEvent callback = null)
    {
        return StartAnimation(SimpleImageFadeInAnimation, animateThis, time, curve, callback);
    }
    public static long SimpleImageFadeOut(Image animateThis, float time = 0.0f, AnimationCurve curve = null, DDAnimator.DDAnimationEvent callback = null)
    {
        // The default curve runs from 1 to 0 and reuses the fade-in setter, so the direction comes
        // only from the curve; a supplied curve is used as given.
        AnimationCurve curveTemp = AnimationCurve.Linear(0, 1, 1, 0);
        if (curve == null)
        {
            curve = curveTemp;
        }
		return StartAnimation(SimpleImageFadeInAnimation, animateThis, time, curve, callback);
    }
    private static void SimpleImageFadeInAnimation(Object image, float curveValue)
    {
        if (image != null)
        {
            Image img = (image as Image);
            Color maincolor = img.color;
            maincolor.a = curveValue;
            img.color = maincolor;
            // Alpha at or below 0 deactivates the object, and any other value activates it. With
            // the default fade-in curve, the first step at t=0 gives 0 and deactivates the object,
            // and the next positive step shows it again.
            if(maincolor.a<=0)
            {
                img.gameObject.SetActive(false);
            }
            else
            {
                img.gameObject.SetActive(true);
            }
        }
    }
}
