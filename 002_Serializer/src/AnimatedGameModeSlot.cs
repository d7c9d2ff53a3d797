/*
 * Loops an entrance animation on a game-mode slot while its button is interactable: after an
 * optional real-time delay it scales in, waits, fades out, then restarts from zero scale.
 * _animationRoutine holds the outer loop and _stepRoutine the running step, so both can be stopped
 * when the button becomes non-interactable. That leaves the slot static at full scale and opaque.
 */
using System.Collections;
using UnityEngine;

public class AnimatedGameModeSlot : DisablingButtonContent
{
    [SerializeField]
    private ScaleAnimationScriptable _inScaleAnimation;

    [SerializeField]
    private GraphicAlphaFadeAnimationScriptable _outFadeAnimation;


    [SerializeField]
    private float _startDelay;

    [SerializeField]
    private float _delayBetweenAnimations;

    [SerializeField]
    private float _delayBetweenLoops;

    private IEnumerator _animationRoutine;

    private Coroutine _stepRoutine;




    protected override void OnEnable()
    {
        base.OnEnable();
        RestartAnimation();
    }
    protected override void OnDisable()
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }
    }
    private void RestartAnimation()
    {
        // Each loop starts from zero scale and full opacity so the scale-in grows from nothing and
        // the previous fade is undone.
        transform.localScale = Vector3.zero;
        GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }
        if (_stepRoutine != null)
        {
            StopCoroutine(_stepRoutine);
        }

        _animationRoutine = AnimationRoutine();
        StartCoroutine(_animationRoutine);
    }
    protected override void OnButtonInteractable(bool isInteractable)
    {
        if (isInteractable)
        {
            RestartAnimation();
        }
        else
        {
            if (_animationRoutine != null)
            {
                StopCoroutine(_animationRoutine);
            }
            if (_stepRoutine != null)
            {
                StopCoroutine(_stepRoutine);
            }
            transform.localScale = new Vector3(1, 1, 1);
            GetComponent<UnityEngine.UI.Image>().color = new Color(1, 1, 1, 1);
        }
    }

    private IEnumerator AnimationRoutine()
    {
        if (_startDelay > 0)
        {
            // WaitForSecondsRealtime ignores Time.timeScale, so the delays also run while the game
            // is paused.
            yield return new WaitForSecondsRealtime(_startDelay);
        }


        _stepRoutine = StartCoroutine(_inScaleAnimation.AnimationRoutine(transform, 0, null, null, null));
        yield return _stepRoutine;
        if (_delayBetweenAnimations > 0)
        {
            yield return new WaitForSecondsRealtime(_delayBetweenAnimations);
        }
        _stepRoutine = StartCoroutine(_outFadeAnimation.AnimationRoutine(transform, 0, null, null, null));
        yield return _stepRoutine;

        // Instead of a while loop, the routine ends by restarting itself, which stops this
        // enumerator and starts a fresh one.
        RestartAnimation();
    }
}
