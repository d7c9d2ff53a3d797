/*
 * Tests of the game's event plumbing, each starting from World.NewRun so that no observer, object
 * or setting carries over. Observers registered under a DDSportsEvents value are reached by an
 * event posted under its name string. SendLorvaRel and SendDDSportsEvent route named events to the
 * TopBar and to a LorvaRelListener, and the UpdateManager drives an IdleScalingAnimation every
 * frame. Private scene fields are written with World.Set by name, mostly while the object is
 * inactive, before it wakes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class EventBusTests
{
    // What the scene would hold in a component's serialized field.
    class Observer : ILorvaRelObserver
    {
        public readonly List<object> Received = new List<object>();
        /// <summary>
        /// Runs after the payload is recorded, so a test can act from inside the dispatch.
        /// </summary>
        public System.Action OnEvent;
        public void EventHappened(LorvaRel se) { Received.Add(se.EventObject); if (OnEvent != null) OnEvent(); }
        public string ObserverId() { return "Observer"; }
    }

    [Fact]
    public void AnEventPostedByNameReachesItsObserversWithItsDataUntilTheyAreRemoved()
    {
        World.NewRun();
        var first = new Observer();
        var second = new Observer();
        var received = new List<object>();
        // first removes itself while the event is being delivered, yet the assertions expect
        // second and the delegate observer still to get the 7, so a removal during dispatch must
        // not skip the rest.
        first.OnEvent = () => DDSportsEventManager.RemoveObserver(first, DDSportsEvents.HoldCounters);
        DDSportsEventManager.AddObserver(first, DDSportsEvents.HoldCounters);
        DDSportsEventManager.AddObserver(second, DDSportsEvents.HoldCounters);
        GenericObserver generic = DDSportsEventManager.AddObserver(() => "generic", se => received.Add(se.EventObject), DDSportsEvents.HoldCounters);

        LorvaRelManager<DDSportsEventManager>.AddGenericEvent("HoldCounters", 7);
        DDSportsEventManager.RemoveObserver(second, DDSportsEvents.HoldCounters);
        DDSportsEventManager.RemoveObserver(generic, DDSportsEvents.HoldCounters);
        // All three observers are removed by now, so the 8 reaches no one and each list ends with
        // the 7 alone.
        DDSportsEventManager.AddSportsEvent(DDSportsEvents.HoldCounters, 8);

        Assert.Equal(new object[] { 7 }, first.Received);
        Assert.Equal(new object[] { 7 }, second.Received);
        Assert.Equal(new object[] { 7 }, received);
    }

    [Fact]
    public void ANamedEventSentBySendLorvaRelReordersTheTopBarUntilTheTopBarIsDisabled()
    {
        World.NewRun();
        var topBar = new GameObject("TopBar");
        topBar.AddComponent<Canvas>().sortingOrder = 5;
        topBar.AddComponent<TopBar>();
        var sender = new GameObject("Button").AddComponent<SendLorvaRel>();
        World.Frames(1);

        World.Set(sender, "_eventString", "BringTopBarOnFront");
        sender.OnSend();
        Assert.Equal(99, topBar.GetComponent<Canvas>().sortingOrder);

        // Restores order 5; once the TopBar is inactive, sending BringTopBarOnFront again must
        // leave it at 5.
        sender.OnSend("BringTopBarOnDefaultOrder", null);
        topBar.SetActive(false);
        sender.OnSend();
        Assert.Equal(5, topBar.GetComponent<Canvas>().sortingOrder);
    }

    [Fact]
    public void ASportsEventSentBySendDDSportsEventRunsTheListenerSetForItsName()
    {
        World.NewRun();
        var listenerObject = new GameObject("BoosterListener");
        listenerObject.SetActive(false);
        var listener = listenerObject.AddComponent<LorvaRelListener>();
        int heard = 0;
        var onEvent = new UnityEvent();
        onEvent.AddListener(() => heard++);
        World.Set(listener, "_eventName", "BoosterActivated");
        World.Set(listener, "_OnEventHappened", onEvent);
        listenerObject.SetActive(true);

        new GameObject("Sender").AddComponent<SendDDSportsEvent>().OnSend(DDSportsAdEvents.BoosterActivated, Boosters.Points);
        listenerObject.SetActive(false);
        new GameObject("Sender").AddComponent<SendDDSportsEvent>().OnSend(DDSportsAdEvents.BoosterActivated, Boosters.Points);

        // Only the send made while the listener was active counts.
        Assert.Equal(1, heard);
    }

    [Fact]
    public void TheUpdateManagerInTheSceneDrivesItsSubscribersEveryFrame()
    {
        World.NewRun();
        new GameObject("UpdateManager").AddComponent<UpdateManager>();
        var pulsing = new GameObject("Logo").AddComponent<IdleScalingAnimation>().transform;

        World.Frames(1);
        Vector3 afterOneFrame = pulsing.localScale;
        World.Frames(1);

        Assert.NotEqual(Vector3.one, afterOneFrame);
        // The scale leaves one after the first frame and changes again on the second, so it is
        // driven every frame.
        Assert.NotEqual(afterOneFrame, pulsing.localScale);
    }
}
