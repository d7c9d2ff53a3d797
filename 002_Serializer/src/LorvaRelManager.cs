using UnityEngine;

/// <summary>
/// Entries carry explicit values, so new ones should get fresh numbers rather than reuse old ones.
/// </summary>
public enum DDUnityEvents
{
    RemoteSettingsUpdated = 0
}

public interface ILorvaRelObserver
{
    /// <summary>
    /// This method is called from the EventManager to alert observers of an event
    /// </summary>
    void EventHappened(LorvaRel se);

    /// <summary>
    /// Used to tell observers apart, so each observer needs an id that differs from the others.
    /// </summary>
    string ObserverId();
}
