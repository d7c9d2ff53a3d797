/*
 * Relays Unity's per-frame Update and LateUpdate calls through static events, so any object, such
 * as IdleScalingAnimation, can receive frame ticks without an Update method of its own.
 */
using UnityEngine;

public class UpdateManager : SingletonBase<UpdateManager>
{
    public delegate void DoOnUpdateManagerEvent();
    public delegate void DoOnUpdateManagerTimeEvent(float time);

    /// <summary>
    /// Each event starts with an empty delegate, so raising it with no subscribers does not throw.
    /// </summary>
    public static event DoOnUpdateManagerEvent OnUpdate = delegate { };
    public static event DoOnUpdateManagerEvent OnLateUpdate = delegate { };

    public static event DoOnUpdateManagerTimeEvent OnUpdateDeltaTime = delegate { };
    public static event DoOnUpdateManagerTimeEvent OnLateUpdateDeltaTime = delegate { };

    void Update()
    {
        OnUpdate();
        OnUpdateDeltaTime(Time.deltaTime);
    }

    void LateUpdate()
    {
        OnLateUpdate();
        OnLateUpdateDeltaTime(Time.deltaTime);
    }
}
