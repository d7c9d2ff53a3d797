using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Entries carry explicit values, so new ones should get fresh numbers rather than reuse old ones.
/// </summary>
public enum DDUnityEvents
{
    RemoteSettingsUpdated = 0
}

/// <summary>
/// An event of the hub: its name and the data posted with it.
/// </summary>
public class LorvaRel
{
    public string EventName;
    public object EventObject;

    public LorvaRel(string eName, object eData)
    {
        EventName = eName;
        EventObject = eData;
    }
}

public interface ILorvaRelObserver
{
    /// <summary>
    /// This method is called from the EventManager to alert observers of an event
    /// </summary>
    void EventHappened(LorvaRel se);

    /// <summary>
    /// Names the observer in logs; the manager tells observers apart by reference, so ids may repeat.
    /// </summary>
    string ObserverId();
}

/// <summary>
/// Returns the id of an observer made of callbacks.
/// </summary>
public delegate string ObserverEventID();

public delegate void ObserverEventHappened(LorvaRel se);

/// <summary>
/// An observer made of two callbacks, for code that does not implement ILorvaRelObserver itself.
/// </summary>
public class GenericObserver : ILorvaRelObserver
{
    private readonly ObserverEventID _idCallback;
    private readonly ObserverEventHappened _eventFiredCallback;

    public GenericObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback)
    {
        _idCallback = idCallback;
        _eventFiredCallback = eventFiredCallback;
    }

    public void EventHappened(LorvaRel se)
    {
        if (_eventFiredCallback != null)
        {
            _eventFiredCallback(se);
        }
    }

    public string ObserverId()
    {
        return _idCallback != null ? _idCallback() : "GenericObserver";
    }
}

/// <summary>
/// String-keyed observer hub: an event reaches every observer added under its name, with its data.
/// Each T has its own observers, told apart by reference. An enum value is keyed by its name.
/// </summary>
public class LorvaRelManager<T>
{
    private static readonly Dictionary<string, List<ILorvaRelObserver>> _observers = new Dictionary<string, List<ILorvaRelObserver>>();

    /// <summary>
    /// Adding the same observer twice under one name still delivers each event to it once.
    /// </summary>
    public static void AddObserver(ILorvaRelObserver observer, string eventName)
    {
        List<ILorvaRelObserver> observers;
        if (observer == null)
        {
            return;
        }
        if (!_observers.TryGetValue(eventName, out observers))
        {
            observers = new List<ILorvaRelObserver>();
            _observers.Add(eventName, observers);
        }
        if (!observers.Exists(o => ReferenceEquals(o, observer)))
        {
            observers.Add(observer);
        }
    }

    public static void AddObserver(ILorvaRelObserver observer, Enum eventName)
    {
        AddObserver(observer, eventName.ToString());
    }

    public static GenericObserver AddObserver(ObserverEventID idCallback, ObserverEventHappened eventFiredCallback, string eventName)
    {
        GenericObserver observer = new GenericObserver(idCallback, eventFiredCallback);
        AddObserver(observer, eventName);
        return observer;
    }

    public static void RemoveObserver(ILorvaRelObserver observer, string eventName)
    {
        List<ILorvaRelObserver> observers;
        if (_observers.TryGetValue(eventName, out observers))
        {
            observers.RemoveAll(o => ReferenceEquals(o, observer));
        }
    }

    public static void RemoveObserver(ILorvaRelObserver observer, Enum eventName)
    {
        RemoveObserver(observer, eventName.ToString());
    }

    /// <summary>
    /// Delivers from a copy of the list, so observers may add or remove observers while it runs;
    /// one removed before its turn does not get the event.
    /// </summary>
    public static void AddGenericEvent(LorvaRel genericEvent)
    {
        List<ILorvaRelObserver> observers;
        if (!_observers.TryGetValue(genericEvent.EventName, out observers))
        {
            return;
        }
        foreach (ILorvaRelObserver observer in observers.ToArray())
        {
            if (observers.Exists(o => ReferenceEquals(o, observer)))
            {
                observer.EventHappened(genericEvent);
            }
        }
    }

    public static void AddGenericEvent(string eventName, object eventData = null)
    {
        AddGenericEvent(new LorvaRel(eventName, eventData));
    }

    public static void AddGenericEvent(Enum eventName, object eventData = null)
    {
        AddGenericEvent(new LorvaRel(eventName.ToString(), eventData));
    }
}
