/*
 * Plays a zoom animation on this object's Camera by changing its field of view: IN goes from 179
 * to 60 degrees and OUT from 60 to 179. The animation is timed by _animationDuration and shaped by
 * _moveEasing. Starting either animation stops the one already running, so only the latest one
 * plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TournamentCamera : MonoBehaviour {

    [SerializeField] private float _moveAmount = 25;
    [SerializeField] private float _speed = 1;

    [Header("In Out Animation Variables")]
    [SerializeField] private float _animationDuration;
    [SerializeField] private AnimationCurve _moveEasing;

    private Vector3 _lookTarget = Vector3.zero;

    private IEnumerator _animationRoutine;

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    void Start()
    {
       
    }

    public void AnimateTournamentCameraIN()
    {
        if (_animationRoutine != null)
        {
            StopCoroutine(_animationRoutine);
        }

        // The routine is kept so that a later IN or OUT call can stop it.
        _animationRoutine = CameraAnimationRoutine(1);
        StartCoroutine(_animationRoutine);
    }

    public void AnimateTournamentCameraOUT()
    {
        if (_animationRoutine != null) {
            StopCoroutine(_animationRoutine);
        }

        _animationRoutine = CameraAnimationRoutine(-1);
        StartCoroutine(_animationRoutine);
    }

    /// <summary>
    /// A direction of 1 means IN and -1 means OUT; any positive value counts as IN.
    /// </summary>
    IEnumerator CameraAnimationRoutine(int direction)
    {
        var cam = GetComponent<Camera>();

        // The start FOV is set at once, so the camera jumps to it when the routine starts.
        float startingFOV = direction > 0 ? 179 : 60;
        cam.fieldOfView = startingFOV;

        float targetFov = direction > 0 ? 60 : 179;

        float delta = Mathf.Abs(startingFOV - targetFov);

        float currentFOV = startingFOV;

        float progress = 0;

        float time = 0;
        bool animate = true;

        while (animate)
        {
            time += Time.deltaTime;
            // progress runs from 0 to 1 over _animationDuration seconds and is clamped at 1.
            progress = Mathf.Clamp01(time / _animationDuration);

            // Example, IN: delta is 119, so if the curve gives 0.5 the FOV is 179 - 59.5 = 119.5.
            // The curve must reach 1 at progress 1 for the FOV to end on the target.
            currentFOV = startingFOV - direction * (_moveEasing.Evaluate(progress) * delta );
            cam.fieldOfView = currentFOV;

            // The frame that reaches progress 1 sets the final FOV and ends the loop without
            // another yield.
            if (progress < 1)
            {
                yield return null;
            }
            else
            {
                animate = false;
            }
        }
    }
}
