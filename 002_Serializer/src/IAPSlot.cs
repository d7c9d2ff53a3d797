/*
 * Expands one shop slot from its layout anchors to fill its parent and collapses it back,
 * coordinating several groups of child elements around that tween. Start caches the child groups
 * and hides the animated and shop elements. After that, a click, OpenIAPSlot or CloseIAPSlot
 * replaces the single routine held in _animationRoutine. Opening shows toggled elements and plays
 * hidable elements out, then tweens the anchors and plays animated elements in. It then enables
 * shop elements and becomes the parent NewIAPShop's ActiveSlot. Closing runs roughly the reverse.
 * SetAnchorPoints records the rest anchors that both tweens start from or return to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeDex;

public partial class IAPSlot : MonoBehaviour
{
    /// <summary>
    /// Rest anchors saved by SetAnchorPoints, plus offsets added to the full-parent target. These
    /// offset fields are separate from the like-named SetAnchorPoints parameters, which only set
    /// the RectTransform.
    /// </summary>
    private Vector2 anchorMin, anchorMax, offsetMin, offsetMax;
    [SerializeField] private IAPPackID _iapPackID;
    [SerializeField] private int _slotID;
    [SerializeField] private bool _playInAnimationsParallel = true;
    [SerializeField] private bool _playOutAnimationsParallel = true;
    /// <summary>
    /// When true, a click may interrupt a running open or close. When false, clicks are ignored
    /// until _canInteract is restored at the end of a routine.
    /// </summary>
    [SerializeField] private bool _allowInteractionWhileAnimating = true;
    [SerializeField] private bool _canInteract = true;

    /// <summary>
    /// Seconds waited after starting each element, including the last. For example, three elements
    /// at 0.1 add 0.3 s before the final wait for completion.
    /// </summary>
    [SerializeField] private float _inDelayBetweenElements;
    [SerializeField] private float _outDelayBetweenElements;

    [SerializeField] private List<Text> prices;
    [SerializeField] private List<Button> interactions;

    [SerializeField] private AnimationCurve _inEasing;
    [SerializeField] private AnimationCurve _outEasing;
    [SerializeField] private float _inAnimationLength;
    [SerializeField] private float _outAnimationLength;

    /// <summary>
    /// The open or close routine now running; each entry point stops it before starting a new one.
    /// </summary>
    IEnumerator _animationRoutine;
    string slotDataInfo = string.Empty;

    [ReadOnlyInInspector]
    [SerializeField] private bool _isSlotActive;


    /// <summary>
    /// Child groups cached in Start. Animated and shop elements include inactive children, while
    /// hidable and toggled elements are only those active at that moment.
    /// </summary>
    AnimatedElement[] _uiElements;
    IapShopElement[] _iapShopElements;
    HidableIAPShopElement[] _hidableElements;
    ToggledElement[] _toggledElements;

    public IAPPackID IAPPackID => _iapPackID;

    public int SlotID
    {
        get { return _slotID; }
        set { _slotID = value; }
    }

    public List<Text> Prices => prices;

    public List<Button> Interactions => interactions;
    public string SlotDataInfo
    {
        get { return slotDataInfo; }
        set { slotDataInfo = value; }
    }

    public bool IsSlotActive
    {
        get { return _isSlotActive; }
        set { _isSlotActive = value; }
    }

    private void Start()
    {
        // The first Button found on this object or its children acts as the open/close toggle.
        GetComponentInChildren<Button>().onClick.AddListener(() => OnIAPPackOnClick());

        var canvas = GetComponent<Canvas>();

        // Its own sorting order lets an open slot draw above its siblings: 5 at rest, 10 while
        // open.
        canvas.overrideSorting = true;
        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 5;

        _uiElements = GetComponentsInChildren<AnimatedElement>(true);
        for (int i = 0; i < _uiElements.Length; i++)
        {
            _uiElements[i].gameObject.SetActive(false);
        }

        _iapShopElements = GetComponentsInChildren<IapShopElement>(true);
        for (int i = 0; i < _iapShopElements.Length; i++)
        {
            _iapShopElements[i].gameObject.SetActive(false);
        }

        _hidableElements = GetComponentsInChildren<HidableIAPShopElement>();

        _toggledElements = GetComponentsInChildren<ToggledElement>();

        CloseToggledElements();
    }

    /// <summary>
    /// The anchors are copied into fields after being applied, because the open and close tweens
    /// interpolate from and back to them.
    /// </summary>
    public void SetAnchorPoints(AnchorPoints anchorPoints, Vector2 offsetMin, Vector2 offsetMax)
    {
        var rect = GetComponent<RectTransform>();

        rect.anchorMax = new Vector2(anchorPoints._maxX, anchorPoints._maxY);
        rect.anchorMin = new Vector2(anchorPoints._minX, anchorPoints._minY);

        anchorMax = rect.anchorMax;
        anchorMin = rect.anchorMin;

        rect.offsetMin = offsetMin;
        rect.offsetMax = offsetMax;
    }

    public void OpenIAPSlot()
    {
        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);

        _animationRoutine = OpenSlotRoutine();

        StartCoroutine(_animationRoutine);
    }
    public void CloseIAPSlot()
    {
        if (_animationRoutine != null)
            StopCoroutine(_animationRoutine);

        _animationRoutine = CloseSlotRoutine();

        StartCoroutine(_animationRoutine);
    }
    /// <summary>
    /// Both branches toggle the same way: an active slot closes and an inactive one opens. The
    /// second branch only does so while _canInteract is true.
    /// </summary>
    void OnIAPPackOnClick()
    {
        if (_allowInteractionWhileAnimating)
        {
            if (_animationRoutine != null)
                StopCoroutine(_animationRoutine);

            _animationRoutine = _isSlotActive ? CloseSlotRoutine() : OpenSlotRoutine();
            StartCoroutine(_animationRoutine);
        }
        else
        {
            if (_canInteract)
            {
                if (_animationRoutine != null)
                    StopCoroutine(_animationRoutine);

                _animationRoutine = _isSlotActive ? CloseSlotRoutine() : OpenSlotRoutine();
                StartCoroutine(_animationRoutine);
            }
        }
    }

    IEnumerator OpenSlotRoutine()
    {
        // _canInteract stays false until the whole open sequence finishes, which blocks clicks
        // when interaction during animation is disallowed.
        _canInteract = false;
        _isSlotActive = true;

        OpenToggledElements();
        // Hidable elements play out in the background; the anchor tween does not wait for them.
        StartCoroutine(CloseHidableElements());

        GetComponent<Canvas>().sortingOrder = 10;

        var startAnchorMin = Vector2.zero + offsetMin;
        var startAnchorMax = Vector2.one + offsetMax;
        var rect = GetComponent<RectTransform>();

        // Distance from the rest anchors to the full-parent target. For example, rest anchorMin
        // (0.5, 0.5) with zero offsetMin gives (-0.5, -0.5), so at ease 0.5 anchorMin is (0.25,
        // 0.25).
        var anchorMinToGo = startAnchorMin - anchorMin;
        var anchorMaxToGo = startAnchorMax - anchorMax;

        bool poll = true;
        var current = 0.0f;
        var ratio = 0.0f;
        var ease = 0.0f;
        while (poll)
        {
            current += Time.deltaTime;

            // Progress is elapsed time over _inAnimationLength, clamped to 0..1. For example, 0.5
            // s at 60 fps takes about 30 frames. A length of 0 divides to infinity, clamps to 1
            // and finishes in one frame.
            ratio = current / _inAnimationLength;
            ratio = Mathf.Clamp(ratio, 0, 1);

            ease = _inEasing.Evaluate(ratio);

            rect.anchorMax = anchorMax + anchorMaxToGo * ease;

            rect.anchorMin = anchorMin + anchorMinToGo * ease;

            if (ratio >= 1)
                poll = false;

            yield return null;
        }

        // Shop elements are enabled and the slot becomes ActiveSlot only after every in animation
        // completes.
        yield return StartCoroutine(OpenAnimatedElements());

        SetIAPShopElementsActive(true);
        GetComponentInParent<NewIAPShop>().ActiveSlot = this;
        _canInteract = true;
    }
    /// <summary>
    /// Returns a fresh close iterator without storing it in _animationRoutine, so later open or
    /// close calls cannot stop it.
    /// </summary>
    public IEnumerator GetCloseSlotRoutine()
    {
        return CloseSlotRoutine();
    }
    IEnumerator CloseSlotRoutine()
    {
        _canInteract = false;
        _isSlotActive = false;
        SetIAPShopElementsActive(false);

        // In parallel mode the elements' out animations overlap the anchor tween; otherwise the
        // tween waits for all of them.
        if (_playOutAnimationsParallel)
        {
            StartCoroutine(CloseAnimatedElements());
        }
        else
        {
            yield return StartCoroutine(CloseAnimatedElements());
        }

        var startAnchorMin = anchorMin;
        var startAnchorMax = anchorMax;
        var rect = GetComponent<RectTransform>();

        // The close tween starts from the full-parent anchors (0,0)-(1,1) and subtracts this
        // distance. With zero offsets and rest anchorMax (0.5, 1), anchorMaxToGo is (0.5, 0), and
        // ease 1 gives back (0.5, 1).
        var anchorMinToGo = Vector2.zero + offsetMin - startAnchorMin;
        var anchorMaxToGo = Vector2.one + offsetMax - startAnchorMax;

        bool poll = true;
        var current = 0.0f;
        var ratio = 0.0f;
        var ease = 0.0f;
        while (poll)
        {
            current += Time.deltaTime;

            ratio = current / _outAnimationLength;
            ratio = Mathf.Clamp(ratio, 0, 1);

            ease = _outEasing.Evaluate(ratio);

            rect.anchorMax = new Vector2(1, 1) - anchorMaxToGo * ease;

            rect.anchorMin = new Vector2(0, 0) - anchorMinToGo * ease;

            if (ratio >= 1)
                poll = false;

            yield return null;
        }

        // Hidable elements return in the background while the slot drops back to sorting order 5
        // and clears itself as the shop's ActiveSlot.
        StartCoroutine(OpenHidableElements());
        GetComponent<Canvas>().sortingOrder = 5;
        GetComponentInParent<NewIAPShop>().ActiveSlot = null;

        CloseToggledElements();

        _canInteract = true;
    }

    /// <summary>
    /// In parallel mode all in animations start together, and a completion counter ends the final
    /// wait once it reaches the element count. In sequential mode each animation is awaited in turn
    /// and poll starts false, so the final wait is skipped.
    /// </summary>
    IEnumerator OpenAnimatedElements()
    {

        int completedAnimations = 0;
        bool poll = _playInAnimationsParallel;


        for (int i = 0; i < _uiElements.Length; i++)
        {
            _uiElements[i].gameObject.SetActive(true);
            if (_playInAnimationsParallel)
            {
                StartCoroutine(
                    _uiElements[i].GetInAnimation(0,
                        null,
                        null,

                        () =>
                        {
                            completedAnimations++;
                            if (completedAnimations >= _uiElements.Length)
                            {
                                poll = false;
                            }
                        }
                    )
               );
            }
            else
            {
                yield return StartCoroutine(
                _uiElements[i].GetInAnimation(0,
                    null,
                    null,
                    null
                    )
                );
            }
            if (_inDelayBetweenElements > 0)
            {
                yield return new WaitForSeconds(_inDelayBetweenElements);
            }
        }

        while (poll)
        {
            yield return null;
        }

    }
    IEnumerator CloseAnimatedElements()
    {

        int completedAnimations = 0;
        bool poll = true;

        for (int i = 0; i < _uiElements.Length; i++)
        {
            // Activates each element so it can play out even if hidden. The lambda captures the
            // local element, not i, because the shared loop variable would equal the array length
            // by the time callbacks run.
            _uiElements[i].gameObject.SetActive(true);
           var element = _uiElements[i];
            StartCoroutine(
                _uiElements[i].GetOutAnimation(0,
                    null,
                    null,

                    () =>
                    {
                        completedAnimations++;
                        if (completedAnimations >= _uiElements.Length)
                        {
                            poll = false;
                        }
                        element.gameObject.SetActive(false);
                    }
                )
           );
            if (_outDelayBetweenElements > 0)
            {
                yield return new WaitForSeconds(_outDelayBetweenElements);
            }
        }

        while (poll)
        {
            yield return null;
        }

    }

    /// <summary>
    /// Starts each cached hidable element's in animation, spaced by the delay, and waits until
    /// every completion callback has counted in.
    /// </summary>
    IEnumerator OpenHidableElements()
    {
        int completedAnimations = 0;
        bool poll = true;

        for (int i = 0; i < _hidableElements.Length; i++)
        {
            _hidableElements[i].gameObject.SetActive(true);
            StartCoroutine(
                _hidableElements[i].GetInAnimation(
                    null,
                    null,

                    () =>
                    {
                        completedAnimations++;
                        if (completedAnimations >= _hidableElements.Length)
                        {
                            poll = false;
                        }
                    }
                )
            );
            if (_inDelayBetweenElements > 0)
            {
                yield return new WaitForSeconds(_inDelayBetweenElements);
            }
        }

        while (poll)
        {
            yield return null;
        }
    }
    IEnumerator CloseHidableElements()
    {
        int completedAnimations = 0;
        bool poll = true;

        for (int i = 0; i < _hidableElements.Length; i++)
        {
            _hidableElements[i].gameObject.SetActive(true);
            StartCoroutine(
                _hidableElements[i].GetOutAnimation(
                    null,
                    null,

                    () =>
                    {
                        completedAnimations++;
                        if (completedAnimations >= _hidableElements.Length)
                        {
                            poll = false;
                        }
                    }
                )
            );
            if (_inDelayBetweenElements > 0)
            {
                yield return new WaitForSeconds(_inDelayBetweenElements);
            }
        }

        while (poll)
        {
            yield return null;
        }
    }

    /// <summary>
    /// Toggled elements are on while the slot is open and off at rest, including once in Start.
    /// </summary>
    void OpenToggledElements()
    {
        for (int i = 0; i < _toggledElements.Length; i++)
        {
            _toggledElements[i].ToggleElement(true);
        }
    }
    void CloseToggledElements()
    {
        for (int i = 0; i < _toggledElements.Length; i++)
        {
            _toggledElements[i].ToggleElement(false);
        }
    }

    /// <summary>
    /// Passes the open or closed state to every shop element, for example starting or stopping
    /// AnimatedIAPShopElement loops.
    /// </summary>
    void SetIAPShopElementsActive(bool activate)
    {
        for (int i = 0; i < _iapShopElements.Length; i++)
        {
            if (activate)
            {
                _iapShopElements[i].EnableIAPShopElement();
            }
            else
            {
                _iapShopElements[i].DisableIAPShopElement();
            }
        }
    }
}
