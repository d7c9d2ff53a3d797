/*
 * A full-screen transition overlay. TransitionIn and TransitionOut activate the object and start
 * the coroutine returned by GetTransitionInRoutine or GetTransitionOutRoutine. Each of those stops
 * the routine held in _animationRoutine before replacing it. TransitionRoutine plays each
 * element's animation with its own delay, waits until all of them report back, and deactivates the
 * object after the direction-0 pass. Start runs TransitionIn only if InitIsDone was called
 * earlier.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class TransitionScreen : MonoBehaviour
{

    #region Serialized Fields

    [SerializeField]
    private Text _tipLabel;

    [SerializeField]
    private string[] _tips;

    [SerializeField]
    private TransitionElements[] _transitionElements;

    #endregion

    #region Serialize Structs

    /// <summary>
    /// InDelay is used when the overlay is being shown (direction 1), and OutDelay when it is being
    /// hidden (direction 0).
    /// </summary>
    [Serializable]
    private struct TransitionElements
    {
        public AnimatedElement AnimatedElement;
        public float InDelay;
        public float OutDelay;
    }

    #endregion

    #region Private Fields

    private IEnumerator _animationRoutine;

    #endregion

    /// <summary>
    /// Read only in Start, so calling InitIsDone after Start has run does not trigger a transition
    /// on its own.
    /// </summary>
    private bool initDone = false;

    void Start()
    {
        if (initDone == true)
        {
            TransitionIn();
        }
    }

    public void InitIsDone()
    {
        initDone = true;
    }

    public void DoTransitionIn()
    {
        TransitionIn();
    }

    public void TransitionIn(Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        StartCoroutine(GetTransitionInRoutine(OnAnimationStart, OnAnimationStep, OnAnimationComplete));
    }

    public void TransitionOut(Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        StartCoroutine(GetTransitionOutRoutine(OnAnimationStart, OnAnimationStep, OnAnimationComplete));
    }

    /// <summary>
    /// Direction 0 plays the element out-animations and then hides the overlay. The enumerator must
    /// be started by the caller, as TransitionIn does.
    /// </summary>
    public IEnumerator GetTransitionInRoutine(Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);

        _animationRoutine = TransitionRoutine(0f, 0f, OnAnimationStart, OnAnimationStep, OnAnimationComplete);

        return _animationRoutine;
    }

    public IEnumerator GetTransitionOutRoutine(Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        // Entering or leaving the "CommercialBreak" scene shows the "to_be_continued" text.
        // Otherwise a random key from _tips is used; an empty _tips array makes Range return 0 and
        // the index throws.
        if (SceneController.Instance.NextScene == "CommercialBreak" || SceneController.Instance.CurrentScene == "CommercialBreak")
        {
            _tipLabel.text = LocalizationManager.Instance.GetString("to_be_continued");

        } 
        else 
        {
            _tipLabel.text = LocalizationManager.Instance.GetString(_tips[UnityEngine.Random.Range(0, _tips.Length)]);

        }
        
        if (!gameObject.activeInHierarchy)
            gameObject.SetActive(true);

        // StopCoroutine ends only the outer routine; element animations it has already started
        // keep running.
        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);

        _animationRoutine = TransitionRoutine(1f, 0f, OnAnimationStart, OnAnimationStep, OnAnimationComplete);

        return _animationRoutine;
    }

    #region Animation Routines

    /// <summary>
    /// Only 0f and 1f are passed here; any value above 0.1 takes the show path.
    /// </summary>
    private IEnumerator TransitionRoutine(float transitionDirection, float delay = 0f, Action OnAnimationStart = null, Action OnAnimationStep = null, Action OnAnimationComplete = null)
    {
        int finishedElements = 0;
        // With no elements, run starts false, so the wait loop is skipped; the hiding path still
        // waits 0.25 s first.
        bool run = _transitionElements.Length > 0;

        if (transitionDirection > 0.1)
        {
            for (int i = 0; i < _transitionElements.Length; ++i)
            {
                StartCoroutine(_transitionElements[i].AnimatedElement.GetInAnimation(_transitionElements[i].InDelay, null, null, () =>
                {
                    // Every element callback shares this counter, and the last one to finish
                    // clears run.
                    ++finishedElements;
                    if (finishedElements >= _transitionElements.Length)
                    {
                        run = false;
                    }
                }));
            }
        }
        else
        {
            // Uses real time, so the wait also passes when Time.timeScale is 0. Elements are then
            // hidden in reverse array order.
            yield return new WaitForSecondsRealtime(0.25f);
            for (int i = _transitionElements.Length - 1; i >= 0; --i)
            {
                StartCoroutine(_transitionElements[i].AnimatedElement.GetOutAnimation(_transitionElements[i].OutDelay, null, null, () =>
                {
                    ++finishedElements;
                    if (finishedElements >= _transitionElements.Length)
                    {
                        run = false;
                    }
                }));
            }
        }

        while (run)
        {
            yield return null;
        }

        // We disable the canvas object after transitioning, otherwise it might block interaction with the UI
        if (transitionDirection < 0.1f)
        {
            this.gameObject.SetActive(false);
        }
    }

    #endregion
}
