/*
 * Relays one animated menu element's animation start and end to UnityEvents set in the inspector.
 * While enabled it subscribes to two static events that fire for every AnimatedMenuElement, and it
 * unsubscribes on disable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Networking;

public class AnimationElementListener : MonoBehaviour
{
    [SerializeField]
    private AnimatedMenuElement _elementToListen;

    [SerializeField]
    private UnityEvent _eventToInvokeOnStart;
    [SerializeField]
    private UnityEvent _eventToInvokeOnEnd;
    
    private void OnEnable()
    {
        // With no element assigned nothing is subscribed, and OnDisable skips the matching
        // removal.
        if (this._elementToListen != null)
        {
            AnimatedMenuElement.OnAnimatedMenuElementAnimatingStart += OnAnimationStart;
            AnimatedMenuElement.OnAnimatedMenuElementAnimatingComplete += OnAnimationComplete;
        }
    }

    private void OnDisable()
    {
        if (this._elementToListen != null)
        {
            AnimatedMenuElement.OnAnimatedMenuElementAnimatingStart -= OnAnimationStart;
            AnimatedMenuElement.OnAnimatedMenuElementAnimatingComplete -= OnAnimationComplete;
        }
    }

    private void OnAnimationStart(AnimatedMenuElement element)
    {
        // This reference check filters out every other element that raises the shared static
        // event.
        if(element == this._elementToListen && this._eventToInvokeOnStart != null)
        {
            this._eventToInvokeOnStart.Invoke();
        }
    }

    private void OnAnimationComplete(AnimatedMenuElement element)
    {
        if (element == this._elementToListen && this._eventToInvokeOnEnd != null)
        {
            this._eventToInvokeOnEnd.Invoke();
        }
    }
}
