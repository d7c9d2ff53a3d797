/*
 * Runs tweens as coroutines on a singleton. Animate records a new id as active and starts a
 * coroutine that, on each frame step, passes the curve value at elapsed/time to the caller's
 * setter. StopAnimation only removes the id; the coroutine notices on its next step, skips the
 * final value and reports a cancellation to the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DDAnimator : SingletonBase<DDAnimator>
{
  
    private long animationId = 0;

    private List<long> animations = new List<long>();
    public long Animate(Object objectToAnimate, float time, AnimationCurve curve, DDAnimation animation, DDAnimationEvent animationEvent = null)
    {
        // Ids start at 1 and only increase, so a stopped id is never reused.
        animationId++;
        animations.Add(animationId);
        StartCoroutine(AnimateNow(animationId, objectToAnimate, curve, time, animation, animationEvent));
        return animationId;
    }

    public void StopAnimation(long id)
    {
        animations.Remove(id);
    }

    IEnumerator AnimateNow(long id , Object objectToAnimate, AnimationCurve curve, float time, DDAnimation animation, DDAnimationEvent animationEvent)
    {
        float t = 0;
        while (t < time && animations.Contains(id))
        {
            // With time 0 the loop never runs and only the final curve(1) value is applied.
            animation(objectToAnimate, curve.Evaluate(t / (time)));
            t += Time.deltaTime;
            yield return null;
        }
        // Applies curve(1) as the exact end value, since the last loop step usually stops short of
        // it.
        if (animations.Contains(id))
        {
            animation(objectToAnimate, curve.Evaluate(1));
        }
        if (animationEvent != null)
        {
            if (!animations.Contains(id))
            {
                animationEvent(AnimationEventType.AnimationCancelled);
            }
            else
            {
                animationEvent(AnimationEventType.AnimationFinished);
            }
        }
		// Removing the id after completion keeps the active list from growing.
		animations.Remove(id);
        yield break;
    }

    public enum AnimationEventType
    {
        AnimationFinished, AnimationCancelled
    }
    public delegate void DDAnimation(Object ob, float val);
    public delegate void DDAnimationEvent(AnimationEventType type);
}
