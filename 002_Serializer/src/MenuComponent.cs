/*
 * Represents a movable menu piece that announces itself in Start through the static
 * OnMenuComponentAvailable event, which MenuController listens to. Showing and hiding run as
 * coroutines that delegate to an AnimatedElement on the same GameObject when one exists; without
 * one they just wait a frame. The WithoutAnimating variants only toggle the GameObject's active
 * state.
 */
using System;
using UnityEngine;
using System.Collections;

/// <summary>
/// A MenuComponent is a little bit different from a MenuScreen in the way is represented at different resolutions. And also
/// unlike a MenuScreen, it doesn't need to be a scene of its own
/// it's basically a menu element you can move in and out.
/// </summary>
public class MenuComponent : MonoBehaviour {

    public delegate void DoOnMenuComponentEvent(MenuComponent menuComponent);
    /// <summary>
    /// Initialised with an empty handler, so raising it never meets a null delegate even with no
    /// subscribers.
    /// </summary>
    public static event DoOnMenuComponentEvent OnMenuComponentAvailable = (menuComponent) => {};

    void Start()
    {
        // Fires once per instance, so a listener that subscribes after this Start has run misses
        // the component.
        OnMenuComponentAvailable(this);
    }

    public void ShowMenuComponent(float delay = 0, System.Action OnAnimationStart = null,
                                                      System.Action OnAnimationStep = null,
                                                      System.Action OnAnimationComplete = null)
    {
        // The coroutine runs on this component, so deactivating its GameObject stops the
        // animation.
        StartCoroutine(GetShowRoutine(delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete));
    }

    public void ShowMenuComponentWithoutAnimating()
    {
        gameObject.SetActive(true);
    }

    public void HideMenuComponent(float delay = 0, System.Action OnAnimationStart = null,
                                                      System.Action OnAnimationStep = null,
                                                      System.Action OnAnimationComplete = null)
    {
        StartCoroutine(GetHideRoutine(delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete));
    }

    public void HideMenuComponentWithoutAnimating()
    {
        gameObject.SetActive(false);
    }

    public IEnumerator GetShowRoutine(float delay = 0, System.Action OnAnimationStart = null,
                                                       System.Action OnAnimationStep = null,
                                                       System.Action OnAnimationComplete = null)
    {
        AnimatedElement aElement = GetComponent<AnimatedElement>();

        // Without an AnimatedElement, none of the optional callbacks are invoked, including
        // OnAnimationComplete.
        if(aElement != null)
        {
            yield return aElement.GetInAnimation(delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete);
        }
        else
        {
            yield return null;
        }
    }

    public IEnumerator GetHideRoutine(float delay = 0, System.Action OnAnimationStart = null,
                                                       System.Action OnAnimationStep = null,
                                                       System.Action OnAnimationComplete = null)
    {
        AnimatedElement aElement = GetComponent<AnimatedElement>();

        if(aElement != null)
        {
            // Same delegation as GetShowRoutine, using the out animation instead.
            yield return aElement.GetOutAnimation(delay, OnAnimationStart, OnAnimationStep, OnAnimationComplete);
        }
        else
        {
            yield return null;
        }
    }

}
