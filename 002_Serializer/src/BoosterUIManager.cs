/*
 * Slides a booster panel in and out from the side of the screen. The panel shows a clone of the
 * prefab that matches the active booster or, failing that, the next booster that can be offered.
 * Init measures the container once, parks it offscreen, picks the booster from BoosterManager,
 * starts the per-frame timer coroutine and subscribes to booster events, and OnDisable
 * unsubscribes. Show and Hide run coroutines that share the showing flag, and each animation
 * checks it so that a newer state change cuts an older animation short. UpdateTimer writes the
 * countdown text every frame and shrinks the clone's mask in proportion to the booster time left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DorveVel;
using UnityEngine.Events;

public class BoosterUIManager : MonoBehaviour, ILorvaRelObserver
{
    /// <summary>
    /// Templates searched by BoosterType in Show; the match is cloned into BoosterContainer rather
    /// than used directly.
    /// </summary>
    [SerializeField]
    private List<BoosterUI> BoosterUIs;
    /// <summary>
    /// Shows the countdown while a booster has time left, otherwise the localized "booster" title.
    /// </summary>
    [SerializeField]
    private Text BoosterTitleOrTimer;
    [SerializeField]
    private RectTransform BoosterContainer;
    /// <summary>
    /// Evaluated over 0..1 of the show time and scaled by 2 * width; a curve rising from 0 to 1
    /// slides the container from minX back to startX.
    /// </summary>
    [SerializeField]
    private AnimationCurve PopinAnimation;
    [SerializeField]
    private AnimationCurve PopOutAnimation;
    [SerializeField]
    private Text ShowHideButtonText;
    [SerializeField]
    private GameObject BoosterAvailableEffect;
    [SerializeField]
    private SoundButton BoosterShowHide;
    /// <summary>
    /// Layout values fixed on the first Init: startX is the on-screen x and minX = startX + 2 *
    /// width is the offscreen x, e.g. startX 100 and width 50 give minX 200.
    /// </summary>
    float startX;
    float width;
    float maxX;
    float minX;
    /// <summary>
    /// Set only when a show animation completes and cleared when a hide animation completes or Init
    /// runs.
    /// </summary>
    bool showing = false;
    bool init = false;
    Boosters CurrentBooster;
    BoosterUI CurrentBoosterUI;
    /// <summary>
    /// Full height of the clone's mask, read once per clone by UpdateTimer; -1 means not yet
    /// measured, and Show resets it.
    /// </summary>
    float maskMaxHeight = -1;
    /// <summary>
    /// Limits the booster popup to a single showing, since only the first Init clears it.
    /// </summary>
    bool ShownPopup = false;
    int secondsToEnd;
    /// <summary>
    /// Working position shared by Init and both animations; only x changes, y comes from Init.
    /// </summary>
    Vector2 aPos = Vector2.zero;

    public void Init()
    {
        BoosterAvailableEffect.SetActive(false);
        // The guard keeps the first measurement, because later calls may find the container
        // already moved and re-reading it would shift the rest position.
        if (!init)
        {
            startX = BoosterContainer.anchoredPosition.x;
            width = BoosterContainer.rect.width;
            minX = startX + 2 * width;
            maxX = startX;
            ShownPopup = false;
        }

        BoosterShowHide.interactable = true;

        init = true;        
        // Parks the container offscreen at minX, so every show slides in from the same point.
        aPos = BoosterContainer.anchoredPosition;
        aPos.x = startX + 2 * width;
        showing = false;
        BoosterContainer.anchoredPosition = aPos;
        BoosterContainer.gameObject.SetActive(true);
        CurrentBooster = SingletonBase<BoosterManager>.Instance.GetActiveBooster();
        
        // With no running booster, the next possible one is offered with the highlight effect, or
        // the toggle is disabled when there is none; Show(None) then deactivates the container.
        if (CurrentBooster == Boosters.None)
        {
            CurrentBooster = SingletonBase<BoosterManager>.Instance.GetNextPossibleBooster();
            if(CurrentBooster != Boosters.None)
            {
                BoosterAvailableEffect.SetActive(true);
            }
            else
            {
                BoosterShowHide.interactable = false;
            }
            Show(CurrentBooster, 1);
        }
        else
        {
            // A running booster is shown after 1 s and hidden after a 3 s wait; the show finishes
            // at about 1.5 s, so the hide finds showing set and slides it out.
            Show(CurrentBooster, 1);
            Hide(3);
        }
        StartCoroutine(UpdateTimer());
        // These subscriptions are removed in OnDisable, so events stop after a disable until Init
        // runs again.
        DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterActivated);
        DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterEnded);
        DDSportsEventManager.AddObserver(this, DDSportsAdEvents.BoosterAvailable);

    }

    private void OnDisable()
    {
        DDSportsEventManager.RemoveObserver(this, DDSportsAdEvents.BoosterActivated);
        DDSportsEventManager.RemoveObserver(this, DDSportsAdEvents.BoosterEnded);
        DDSportsEventManager.RemoveObserver(this, DDSportsAdEvents.BoosterAvailable);
    }

    public void Show(Boosters booster, float delay)
    {
        // None hides the container at once and leaves the current clone and CurrentBooster
        // unchanged.
        if(booster == Boosters.None)
        {
            BoosterContainer.gameObject.SetActive(false);
            return;
        }
        BoosterContainer.gameObject.SetActive(true);

        
        CurrentBooster = booster;
        BoosterUI findForBooster = null;

        // Only one clone exists at a time; the previous one is destroyed before the new one is
        // made.
        if (CurrentBoosterUI != null)
        {
            Destroy(CurrentBoosterUI.gameObject);
        }

        foreach(BoosterUI ui in BoosterUIs)
        {
            if(ui.BoosterType == booster)
            {
                // The clone copies the template's local position, scale and offsets so it sits
                // where the template sits; its Init flag says whether an active booster still has
                // time left.
                CurrentBoosterUI = GameObject.Instantiate(ui.gameObject).GetComponent<BoosterUI>();
                CurrentBoosterUI.transform.SetParent(BoosterContainer.transform);
                CurrentBoosterUI.transform.localPosition = ui.transform.localPosition;
                CurrentBoosterUI.transform.localScale = ui.transform.localScale;
                CurrentBoosterUI.GetComponent<RectTransform>().offsetMax = ui.GetComponent<RectTransform>().offsetMax;
                CurrentBoosterUI.GetComponent<RectTransform>().offsetMin = ui.GetComponent<RectTransform>().offsetMin;
                CurrentBoosterUI.gameObject.SetActive(true);
                CurrentBoosterUI.Init(SingletonBase<BoosterManager>.Instance.SecondsToActiveBoosterEnd() > 0);
                // Forces UpdateTimer to measure the new clone's mask.
                maskMaxHeight = -1;
            }
        }
        // The slide starts after delay seconds, lasts 0.5 s, and does nothing if the panel is
        // already showing.
        StartCoroutine(AnimateShow(0.5f, delay));
    }

    /// <summary>
    /// Slides out over 0.5 s after waiting time seconds; coroutines need an active GameObject, so
    /// an inactive one is left as it is.
    /// </summary>
    public void Hide(float time)
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(AnimateHide(0.5f, time));
        }
    }

    /// <summary>
    /// Quicker variant used by the toggle and the booster-ended event: 0.25 s with no wait.
    /// </summary>
    public void Hide()
    {
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(AnimateHide(0.25f, -1f));
        }
    }

    IEnumerator AnimateShow(float t, float waitBefore)
    {
        if(waitBefore > 0)
        {
            yield return new WaitForSeconds(waitBefore);
        }
        if (showing)
        {
            yield break;
        }

        float time = 0;
        float v = BoosterContainer.anchoredPosition.x;
        if (showing)
        {
            yield break;
        }

        ShowHideButtonText.text = SingletonBase<LocalizationManager>.Instance.GetString("hide_booster");
        time = 0;
        float duration = Time.deltaTime;
        float numFrames = t;
        // Each frame x = minX - curve(time / t) * 2 * width, e.g. minX 200, width 50 and a curve
        // value of 0.5 give x = 150; the loop quits if another show completes meanwhile.
        while(time < t)
        {
            if (showing)
            {
                yield break;
            }
            v = minX - PopinAnimation.Evaluate(time / t) * 2 * width;
            time += Time.deltaTime;
            aPos.x = v;
            BoosterContainer.anchoredPosition = aPos;
            yield return null;
        }

        showing = true;
        // The popup appears only after a completed show, for a booster BoosterManager says should
        // announce itself, and only if none was shown before.
        if (SingletonBase<BoosterManager>.Instance.ShouldShowBoosterPopup(CurrentBooster) && !ShownPopup)
        {
            SingletonBase<BoosterManager>.Instance.ShowBoosterPopup(CurrentBooster);
            ShownPopup = true;
        }
    }

    IEnumerator AnimateHide(float t, float wait)
    {
        float time = 0;
        float v = BoosterContainer.anchoredPosition.x;

        if (wait > 0)
        {
            yield return new WaitForSeconds(wait);
        }
        // A hide that fires before the panel finished showing, or after another hide, ends here
        // without moving it.
        if (!showing)
        {
            yield break;
        }

        ShowHideButtonText.text = SingletonBase<LocalizationManager>.Instance.GetString("show_booster");

        time = 0;
        v = BoosterContainer.anchoredPosition.x;
        float duration = Time.deltaTime;
        float numFrames = t;
        while (time < t)
        {
            if (!showing)
            {
                yield break;
            }
            // Same mapping as the show slide but with PopOutAnimation; a curve falling from 1 to 0
            // moves x from startX to minX.
            v = minX - PopOutAnimation.Evaluate(time / t) * 2 * width;
            time += Time.deltaTime;
            aPos.x = v;
            BoosterContainer.anchoredPosition = aPos;
            yield return null;
        }

        // Completion destroys the clone and clears CurrentBooster, so the next Show must rebuild
        // it.
        showing = false;
        if (CurrentBoosterUI != null)
        {
            Destroy(CurrentBoosterUI.gameObject);            
        }
        CurrentBoosterUI = null;
        CurrentBooster = Boosters.None;

    }

    /// <summary>
    /// Instant removal without animation; showing is left as it was.
    /// </summary>
    public void HideCompletely()
    {
        BoosterContainer.gameObject.SetActive(false);
        if (CurrentBoosterUI != null)
        {
            Destroy(CurrentBoosterUI.gameObject);
        }
        CurrentBoosterUI = null;
        CurrentBooster = Boosters.None;
    }

    /// <summary>
    /// Runs every frame from its start in Init and never ends on its own.
    /// </summary>
    IEnumerator UpdateTimer()
    {
        while (true)
        {
            // Measured lazily because the clone may not exist yet when the coroutine starts.
            if (maskMaxHeight < 0 && CurrentBoosterUI != null && CurrentBoosterUI.Mask != null)
            {
                maskMaxHeight = CurrentBoosterUI.Mask.rect.height;
            }
            secondsToEnd = SingletonBase<BoosterManager>.Instance.SecondsToActiveBoosterEnd();
            if (secondsToEnd > 0)
            {
                BoosterTitleOrTimer.text = secondsToEnd.ToSimpleTimeString();
                if (CurrentBoosterUI != null && CurrentBoosterUI.Mask != null)
                {
                    int secondsLeft = SingletonBase<BoosterManager>.Instance.SecondsToActiveBoosterEnd();
                    int maxSeconds = SingletonBase<BoosterManager>.Instance.GetActiveBoosterMaxTimeInSeconds();
                    // Mask height tracks the remaining share of booster time: with maskMaxHeight
                    // 100 and 30 of 120 seconds left, p = 25 and offsetMax.y = -75, so the top
                    // edge drops 75 units.
                    float p = (float)secondsLeft / (float)maxSeconds;
                    p = maskMaxHeight * p;
                    CurrentBoosterUI.Mask.offsetMax = new Vector2(CurrentBoosterUI.Mask.offsetMax.x, -1 * (maskMaxHeight - p));
                }                
            }
            else
            {
                BoosterTitleOrTimer.text = SingletonBase<LocalizationManager>.Instance.GetString("booster");
                if (CurrentBoosterUI != null && CurrentBoosterUI.Mask != null)
                {
                    // With no time left, the top edge drops by the full height, collapsing the
                    // mask.
                    CurrentBoosterUI.Mask.offsetMax = new Vector2(CurrentBoosterUI.Mask.offsetMax.x, -maskMaxHeight);
                }
            }
            yield return null;        
        }
    }

    public void EventHappened(LorvaRel se)
    {
        // Event names are compared with the enum's ToString, so they must match the
        // DDSportsAdEvents member names exactly.
        if(se.EventName == DDSportsAdEvents.BoosterActivated.ToString())
        {
            // EventObject must hold a Boosters value, or the cast fails.
            Boosters activatedBooster = (Boosters)se.EventObject;
            if(CurrentBooster == activatedBooster)
            {
                // Only the clone for the booster that just started is told to activate.
                CurrentBoosterUI.ActivateNow();
            }
            BoosterAvailableEffect.SetActive(false);
            BoosterShowHide.interactable = true;
        }
        else if(se.EventName == DDSportsAdEvents.BoosterEnded.ToString())
        {
            // The panel slides out and the toggle stays disabled until a booster becomes available
            // or activates.
            Hide();
            BoosterAvailableEffect.SetActive(false);
            BoosterShowHide.interactable = false;
        }
        else if (se.EventName == DDSportsAdEvents.BoosterAvailable.ToString())
        {
            Boosters possible = SingletonBase<BoosterManager>.Instance.GetNextPossibleBooster();
            // The clone is rebuilt only if the offered booster changed; Show then slides it in
            // after 1 s.
            if(CurrentBooster != possible)
            {
                if (CurrentBoosterUI != null)
                {
                    Destroy(CurrentBoosterUI.gameObject);
                }
                CurrentBooster = possible;
                Show(CurrentBooster, 1);
            }            
            BoosterAvailableEffect.SetActive(true);
            BoosterShowHide.interactable = true;
        }
    }

    /// <summary>
    /// Fixed id returned for the ILorvaRelObserver contract.
    /// </summary>
    public string ObserverId()
    {
        return "BoosterUIManager";
    }

    /// <summary>
    /// Handler for the show/hide button: it hides the panel if it is showing, otherwise it shows
    /// the active booster at once, or else the next possible one; nothing happens when neither
    /// exists.
    /// </summary>
    public void ShowHide()
    {
        if (showing)
        {
            Hide();
        }
        else
        {
            if (SingletonBase<BoosterManager>.Instance.GetActiveBooster() != Boosters.None)
            {
                Show(SingletonBase<BoosterManager>.Instance.GetActiveBooster(), 0);
            }
            else
            {
                Boosters next = SingletonBase<BoosterManager>.Instance.GetNextPossibleBooster();
                if(next != Boosters.None)
                {
                    Show(next, 0);
                }
            }            
        }
    }
}
