/*
 * Plays the attached AnimatedElement's in or out animation at index 0 when the configured in or
 * out event name arrives through the LorvaRelManager of DDSportsEventManager. On enable it first
 * sets the element to its in-animation state at index 0, then registers as observer for both event
 * names; on disable it unregisters them. Without an AnimatedElement the events are still received
 * but nothing happens.
 */
using UnityEngine;

/// <summary>
/// Component that listens for in out event being sent and animates accordingly if an animated element is assigned
/// </summary>
public class InOutEventElement : MonoBehaviour, ILorvaRelObserver
{
    [SerializeField] private string _inEvent;
    [SerializeField] private string _outEvent;

    private void OnEnable()
    {
        AnimatedElement animatedElement = GetComponent<AnimatedElement>();

        if (animatedElement != null)
        {
            animatedElement.SetInAnimationState(0);
        }

        SubscribeToEvents(true);
    }

    private void OnDisable()
    {
        SubscribeToEvents(false);
    }

    private void SubscribeToEvents(bool subscribe)
    {
        if (subscribe)
        {
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, _inEvent);
            LorvaRelManager<DDSportsEventManager>.AddObserver(this, _outEvent);
        }
        else
        {
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, _inEvent);
            LorvaRelManager<DDSportsEventManager>.RemoveObserver(this, _outEvent);
        }
    }

    public void EventHappened(LorvaRel se)
    {
        // If both names are the same, only the in animation plays, since this branch is checked
        // first.
        if (se.EventName == _inEvent)
        {
            AnimatedElement animatedElement = GetComponent<AnimatedElement>();

            if (animatedElement != null)
            {
                animatedElement.PlayInAnimation(0);
            }
        }
        else if (se.EventName == _outEvent)
        {
            AnimatedElement animatedElement = GetComponent<AnimatedElement>();

            if (animatedElement != null)
            {
                animatedElement.PlayOutAnimation(0);
            }
        }
    }

    public string ObserverId()
    {
        // not used in these components
        return "MatchScene";
    }
}
