/*
 * Same trail-width scheme, configurable in the inspector. The angle is measured against the fixed
 * DirectionToCompaire vector instead of the parent's axis, and the speed cutoff is 20. The width
 * runs from MinWidth to MinWidth + MaxWidth, so MaxWidth is added on top of MinWidth rather than
 * being the ceiling. With the defaults, 45 degrees gives 5 + 45 × 25/90 = 17.5 and 90 degrees
 * gives 30.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TrailWidthBehaviour2 : MonoBehaviour
{
    TrailRenderer trail;
    Rigidbody2D parentBody;
    public float MinWidth = 5;
    public float MaxWidth = 25;

    /// <summary>
    /// Holds the last MaxWidth the coroutine saw; it starts at 0, so the first coroutine frame
    /// recalculates the ratio unless MaxWidth is 0.
    /// </summary>
    float MaxWithPrivate;
    float angle;
    float MaxWidthBy90;
    float velocityMagnitude;

    float width;

    Vector3 normalizedVector = Vector3.zero;
    Vector3 right = Vector3.right;

    public Vector2 DirectionToCompaire = Vector2.right;

    void Start ()
    {
        // Caches the width added per degree; outside debug builds this is the only time it is
        // calculated, so later MaxWidth changes have no effect.
        MaxWidthBy90 = MaxWidth / 90f;
        trail = transform.GetComponent<TrailRenderer>();
        parentBody = transform.parent.GetComponent<Rigidbody2D>();

        //Added for the sake of debuging
        if(Debug.isDebugBuild)
            StartCoroutine(CalculateMaxWithContinuously());
    }

    void FixedUpdate()
    {
        velocityMagnitude = parentBody.velocity.magnitude;
        if(velocityMagnitude<20)
        {
            trail.startWidth = MinWidth;
            return;
        }

        normalizedVector = parentBody.velocity.normalized;

        angle = Vector2.Angle(DirectionToCompaire, normalizedVector);

        if (angle >= 0 && angle <= 90)
        {
            width = MinWidth + angle * MaxWidthBy90;
        }
        else
        {
            // Angles past 90 are mirrored, so moving against the reference direction looks the
            // same as moving along it.
            width = MinWidth + (180 - angle) * MaxWidthBy90;
        }

        trail.startWidth = width;
    }

    /// <summary>
    /// Runs every frame in debug builds and recomputes the cached ratio whenever MaxWidth is edited
    /// at runtime.
    /// </summary>
    IEnumerator CalculateMaxWithContinuously()
    {
        while (true)
        {
            if (MaxWithPrivate != MaxWidth)
            {
                MaxWithPrivate = MaxWidth;
                MaxWidthBy90 = MaxWidth / 90f;
            }
            yield return null;
        }
    }
}
