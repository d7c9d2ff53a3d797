/*
 * Each physics step, sets the trail's start width from the angle between the parent Rigidbody2D's
 * velocity and the parent's right axis. Below a speed of 70 the width is a fixed 12. Otherwise the
 * angle is folded into 0 to 90 degrees and adds up to 20, giving a width from 12 (moving parallel)
 * to 32 (moving perpendicular).
 */
using UnityEngine;

public class TrailWidthBehaviour : MonoBehaviour
{
    TrailRenderer trail;
    Rigidbody2D parentBody;
    /// <summary>
    /// Equals 20/90, so a 90-degree angle adds exactly 20 to the width.
    /// </summary>
    float twentyByNinety = 0.22222222f;
    float velocityMagnitude;

    float width;

    Vector3 normalizedVector = Vector3.zero;
    Vector3 right = Vector3.right;

    void Start ()
    {
        trail = transform.GetComponent<TrailRenderer>();
        // The trail must sit on a child of the moving body, because the speed and axis are read
        // from the parent.
        parentBody = transform.parent.GetComponent<Rigidbody2D>();
    }

    void FixedUpdate()
    {
        velocityMagnitude = parentBody.velocity.magnitude;
        if(velocityMagnitude<70)
        {
            trail.startWidth = 12;
            return;
        }

        normalizedVector = parentBody.velocity.normalized;
        right = transform.parent.right;

        float angle = Vector2.Angle(right, normalizedVector);

        // Vector2.Angle returns 0 to 180, so 135 degrees folds to 45 below; both give 12 + 45 ×
        // 0.2222 = 22.
        if(angle>=0 && angle<=90)
        {
            width = 12 + angle * twentyByNinety;
        }
        else
        {
            width = 12 + (180 - angle) * twentyByNinety;
        }

        trail.startWidth = width;
    }

}
