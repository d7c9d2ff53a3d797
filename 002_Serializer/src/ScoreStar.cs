/*
 * Animates a star on each Goal.OnGoalEvent. For the player other than the one reported, it uses
 * that player's star sprite, pops the star from zero to full scale at its origin, holds it, then
 * shrinks it while moving it to that player's star position. Start records the star's size and
 * scale as the baseline for every animation and hides the star. A new goal stops the running
 * animation and restarts from the reset state. Timing uses unscaled time, so a changed time scale
 * does not slow it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScoreStar : MonoBehaviour
{
    [SerializeField] private Image _starImage = null;

    [SerializeField] private Sprite _p1Star = null;
    [SerializeField] private Sprite _p2Star = null;

    [SerializeField] private float _inDuration;
    [SerializeField] private AnimationCurve _inEasing = null;

    [SerializeField] private float _idleDuration = 0.25f;

    [SerializeField] private float _outDuration;
    [SerializeField] private AnimationCurve _outScaleEasing = null;
    [SerializeField] private AnimationCurve _outMoveEasing = null;

    [SerializeField] private RectTransform _p1StarPosition = null;
    [SerializeField] private RectTransform _p2StarPosition = null;


    private float _origScale = 0;
    private Vector2 _origPos = Vector2.zero;
    private Vector2 _origSize;

    private IEnumerator _scoreStarRoutine = null;

    void OnEnable()
    {
        SubscribeToGoalEvents(true);
    }

    void OnDisable()
    {
        SubscribeToGoalEvents(false);
    }

    void Start()
    {
        // The origin is fixed at anchored position zero, so every animation starts there rather
        // than at the position set in the editor.
        _origPos = Vector2.zero;
        _origSize = _starImage.rectTransform.sizeDelta;
        _origScale = _starImage.transform.localScale.x;

        _starImage.transform.localScale = new Vector3(0,0,0);
    }

    private void SubscribeToGoalEvents(bool subscribe)
    {
        Goal.OnGoalEvent -= OnGoalEvent;

        if(subscribe)
        {
            Goal.OnGoalEvent += OnGoalEvent;
        }
    }
    
    private void OnGoalEvent(PlayerType player)
    {
        _starImage.sprite = player == PlayerType.Player1 ? _p2Star : _p1Star;

        // Only the latest goal's animation should run, so the previous one is stopped before the
        // reset below.
        if(_scoreStarRoutine != null)
        {
            StopCoroutine(_scoreStarRoutine);
        }

        _scoreStarRoutine = ScoreStarRoutine(player == PlayerType.Player1 ? _p2StarPosition.anchoredPosition : _p1StarPosition.anchoredPosition);
        StartCoroutine(_scoreStarRoutine);
    }

    private IEnumerator ScoreStarRoutine(Vector3 starPosition)
    {
        RectTransform starTransform = _starImage.rectTransform;

        starTransform.localScale = new Vector3(0,0,0);
        starTransform.anchoredPosition = _origPos;
        // Offsets are zeroed and then the recorded sizeDelta is reapplied, so the star has its
        // original size before each pop.
        starTransform.offsetMax = Vector2.zero;
        starTransform.offsetMin = Vector2.zero;
        starTransform.sizeDelta = _origSize;

        yield return StartCoroutine(ScaleRoutine(starTransform, 1, _inDuration, _inEasing));
        yield return new WaitForSeconds(_idleDuration);
        yield return StartCoroutine(ScaleAndMoveRoutine(starTransform, starPosition, 0, _outDuration, _outMoveEasing, _outScaleEasing));
    }

    private IEnumerator ScaleRoutine(Transform trans, float targetScale, float duration, AnimationCurve easing)
    {
        float time = 0;
        float progress = 0;

        // The curve output is added to the starting scale, from which delta is also taken;
        // with the reset to 0 and target 1, delta is 1.
        float startScale = trans.localScale.x;
        // Halfway through, a curve value of 0.5 gives scale 0.5; curve values above 1 overshoot
        // the target until the final snap.
        float delta = targetScale - startScale;

        while (progress < 1.0f)
        {
            time += Time.unscaledDeltaTime;
            progress = time / duration;
            // Clamping caps progress at exactly 1, which ends the loop; a zero duration gives
            // infinity, clamped to 1, and finishes in one frame.
            progress = Mathf.Clamp01(progress);

            trans.localScale = new Vector3(startScale + (delta * easing.Evaluate(progress)), 
                                            startScale + (delta * easing.Evaluate(progress)), 
                                            startScale + (delta * easing.Evaluate(progress)));

            yield return null;
        }

        trans.localScale = new Vector3(targetScale, targetScale, targetScale);
    }

    private IEnumerator ScaleAndMoveRoutine(RectTransform trans, Vector2 endPos, float targetScale, float duration, AnimationCurve moveEasing, AnimationCurve scaleEasing)
    {
        float time = 0f;
        float progress = 0f;
        progress = Mathf.Clamp01(progress);

        // Example: with _origScale 1 and target 0, delta is -1, so a scale curve value of 0.25
        // gives scale 0.75.
        float delta = targetScale - _origScale;


        Vector2 deltaMove = endPos - _origPos;

        while (progress < 1.0f)
        {
            time += Time.unscaledDeltaTime;
            progress = time / duration;


            trans.localScale = new Vector3(_origScale + (delta * scaleEasing.Evaluate(progress)), 
                                            _origScale + (delta * scaleEasing.Evaluate(progress)), 
                                            _origScale + (delta * scaleEasing.Evaluate(progress)));

            // The move curve scales the whole offset from _origPos: a value of 0.5 puts the star
            // halfway to endPos.
            trans.anchoredPosition = _origPos + (moveEasing.Evaluate(progress) * deltaMove);
            trans.offsetMax = Vector2.zero;
            trans.offsetMin = Vector2.zero;
            trans.sizeDelta = _origSize;

            Debug.Log("transform position " + trans.position);
            yield return null;
        }

        // After the loop the star sits exactly at endPos at the target scale, 0 here, so it stays
        // hidden until the next goal.
        trans.localScale = new Vector3(targetScale, targetScale, targetScale);
        trans.anchoredPosition = endPos;
        trans.offsetMax = Vector2.zero;
        trans.offsetMin = Vector2.zero;
        trans.sizeDelta = _origSize;
    }
}
