/*
 * Abstract asset type whose subclasses define a named, triggerable gameplay action.
 */
using UnityEngine;

public abstract class GameplayEvent : ScriptableObject
{
    public abstract void TriggerGameplayEvent();

    public abstract string GameplayEventName();
}
