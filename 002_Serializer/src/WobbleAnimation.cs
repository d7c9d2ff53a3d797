/*
 * Animates the object's x and y scale from AnimationCurves in a coroutine started in Start. An
 * intro pair of curves plays once over raw seconds up to startY's last key, then the looping pair
 * repeats over a 10-second period sampled at normalized 0-1 time, with z scale left unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WobbleAnimation : MonoBehaviour
{
    [SerializeField]
    private AnimationCurve startY;
    [SerializeField]
    private AnimationCurve startX;

    [SerializeField] 
    private AnimationCurve loopingY;
    [SerializeField]
    private AnimationCurve loopingX;

    bool wobble;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Wobble());
    }

    IEnumerator Wobble()
    {
        float time = 0;
        // startY needs at least one key, or this index throws.
        float animCurveTime = startY.keys[startY.keys.Length - 1].time;
        bool startingWobble = true;
        wobble = true;
        while(wobble)
        {
            Vector3 scale = transform.localScale;

            if(startingWobble)
            {
                scale.y = startY.Evaluate(time);
                scale.x = startX.Evaluate(time);
            }
            else
            {
                // For example, 5 seconds into the loop samples the looping curves at 0.5.
                scale.y = loopingY.Evaluate(time / animCurveTime);
                scale.x = loopingX.Evaluate(time / animCurveTime);
            }

            // The frame that reaches the end still uses the intro curves; later frames restart
            // time at 0 in the loop phase.
            if(time >= animCurveTime)
            {
                animCurveTime = 10;
                startingWobble = false;
                time = 0;
            }
            time += Time.deltaTime;

            transform.localScale = scale;
            yield return null;
        }
    }
}
