/*
 * Fades in the alpha of an attached UI Image and/or SpriteRenderer by sampling AppearingCurve over
 * timeInSeconds. The fade starts from Start or OnEnable, depending on the two flags. A started
 * flag lets only the first fade run for the life of the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Appear : MonoBehaviour {
	public bool onStart = false;
	public bool onEnable = false;
	public float timeInSeconds;
	public AnimationCurve AppearingCurve;
    private bool started = false;
    private Image _img;
    private SpriteRenderer _spriteRenderer;

    void Start() {
        _img = GetComponent<Image>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
        if (onStart)
            StartCoroutine(AppearNow());
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on first activation a fade begun here finds no
        // cached renderers on its first frame and only sets alpha from the next frame on.
        if(onEnable)StartCoroutine( AppearNow() );
    }
    IEnumerator AppearNow()
    {
        // Any later call exits at once, for example Start's call when both onStart and onEnable
        // are set, or a re-enable.
        if (started == false)
            started = true;
        else
            yield break;
        float time = 0;
        // With timeInSeconds = 2 the curve is sampled at time / 2, moving from 0 toward 1. Scaled
        // deltaTime is used, so the fade halts while time scale is zero.
        while (time <= timeInSeconds)
        {
            if (_img != null)
            {
                Color tmpColor = _img.color;
                tmpColor.a = AppearingCurve.Evaluate(time / timeInSeconds);
                _img.color = tmpColor;
            }

            if (_spriteRenderer != null)
            {
                Color tmpColor = _spriteRenderer.color;
                tmpColor.a = AppearingCurve.Evaluate(time / timeInSeconds);
                _spriteRenderer.color = tmpColor;
            }
            
            time += Time.deltaTime;
            yield return null;
        }
    }
}
