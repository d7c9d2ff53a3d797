/*
 * Asset base whose subclasses return a coroutine animating a transform, with optional delay, sound
 * and callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class AnimationScriptable : ScriptableObject
{
    public abstract IEnumerator AnimationRoutine(Transform transform, float delay = 0, AudioClip sound = null, System.Action startCallback = null, System.Action callback = null);
}
