/*
 * Cycles a sprite renderer through a list of frames at a rate set by horizontal speed.
 * UpdateFrames samples the x position every 0.2 seconds, turns the distance moved into a speed and
 * maps it through a curve into timeBetweenFrames. ChangeFrames adds up frame time and advances one
 * frame whenever that interval is passed. A zero or negative interval pauses the animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FrameAnimationByVelocity : MonoBehaviour 
{
    [SerializeField]
    private SpriteRenderer Target;

    [SerializeField]
    private List<Sprite> Frames;

    [SerializeField]
    private AnimationCurve FrameChangingSpeed;

    // the time between frame changes
    [SerializeField]
    private float ShortestTimeBetweenFrames;

    [SerializeField]
    [Header("X velocity when shortest time is reached")]
    private float MaximumVelocity;

	[SerializeField]
	private int StartingIndex;

    private int currentIndex;

    private float PositionXOld, 
    PositionXNew,
    distance,
    timeOld,
    velocity;

    private float timeBetweenFrames = 10f;

    void Start()
    {
        PositionXOld = transform.position.x;
		currentIndex = StartingIndex;

		if( Target != null )
		{
        	Target.sprite = Frames[currentIndex];
		}

		StartCoroutine(UpdateFrames());
        StartCoroutine(ChangeFrames());
    }

    IEnumerator UpdateFrames()
    {
        float timeDiff = 0, maxVel = 0;

        while (true)
        {
            timeDiff = Time.time - timeOld;
            timeOld = Time.time;

            PositionXNew = transform.position.x;

            distance = Mathf.Abs(PositionXNew - PositionXOld);

            // The distance is divided by the time elapsed since the previous sample.
            velocity = distance / timeDiff;

            // Zero distance over zero elapsed time gives NaN, as on a sample taken at time zero,
            // and such a sample counts as standing still.
            if( float.IsNaN( velocity ) )
            {
                velocity = 0;
            }

            if (velocity > MaximumVelocity)
            {
                timeBetweenFrames = ShortestTimeBetweenFrames;
            }
            else
            {
                // Below the maximum, speed is scaled to 0..1 for the curve, e.g. speed 5 with
                // MaximumVelocity 10 evaluates the curve at 0.5.
                timeBetweenFrames = FrameChangingSpeed.Evaluate(velocity / MaximumVelocity);
            }

            // A curve result above one second is turned into -1, which pauses frame changes.
            if (timeBetweenFrames > 1)
            {
                timeBetweenFrames = -1;
            }

            // Positive results are raised to ShortestTimeBetweenFrames so frames never change
            // faster than that; zero or negative results stay and keep the animation paused.
            if (timeBetweenFrames > 0 && timeBetweenFrames < ShortestTimeBetweenFrames)
            {
                timeBetweenFrames = ShortestTimeBetweenFrames;
            }

            if (velocity > maxVel)
            {
                maxVel = velocity;
            }

            PositionXOld = PositionXNew;

            yield return new WaitForSeconds(.2f);
        }
    }

    IEnumerator ChangeFrames()
    {
        float t = 0;

        while (true)
        {
            t += Time.deltaTime;

            // t is not reset while paused, so the first change after a pause usually happens at
            // once.
            if (Target != null && timeBetweenFrames > 0 && t > timeBetweenFrames)
            {
                ChangeToNextFrame();

                t = 0;
            }

            yield return null;
        }
    }

    private void ChangeToNextFrame()
    {
        currentIndex++;

        // Wrapping to index 0 makes the frames loop; StartingIndex only picks the frame shown at
        // start.
        if (currentIndex >= Frames.Count)
        {
            currentIndex = 0;
        }

        Target.sprite = Frames[currentIndex];
    }
}
