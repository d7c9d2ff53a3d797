/*
 * Flies a 2D rigidbody through the child transforms of FlightPointContainer in sibling order. A
 * coroutine started by StartMoving samples the distance to the current target at a fixed interval
 * and advances to the next child, either looping or hovering on the last one. Update turns the
 * direction to the current point into a push vector and a torque toward targetRot, and FixedUpdate
 * applies both plus a lift equal to the combined weight of every Rigidbody2D in the hierarchy.
 * Disabling stops the coroutine, and enabling resumes it if a point was already chosen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Plane : MonoBehaviour
{
    /// <summary>
    /// push is rebuilt in Update and applied in FixedUpdate, so the last value computed is reused
    /// on every physics step in between.
    /// </summary>
    private Vector2 gravity, minSpeed, push, currentVelocity;
    private Vector3 direction, target;
    public Vector3 StartingPoint;
    public Vector3 IdleSize = Vector3.one;
    public Vector3 SelectedSize = Vector3.one;
    [Header("Required components")]
    public Rigidbody2D PlaneBody;
    public GameObject FlightPointContainer;

    [Header("Basic settings")]
    public bool LoopFlightPoints = true;
    public bool UseStartingPoint;
    public bool StartImmidiately = true;

    [Header("Plane speed and waypoint trigger settings")]
    public float Speed = 30f;
    public float VerticalForceMultiplier = 1f;
    public float HorizontalForceMultiplier = 1f;
    public float TriggerDistance = 5f;
    public float TriggerCheckFrequencyInSeconds = 1f;

    [Header("Brake settings")]
    public float BrakeForceMultiplier = 1.2f;
    public float SpeedWhenBrakeShouldBeUsed = 4f;
    public float BrakeStartingDistanceMultiplier = 4f;

    [Header("Rotation stabilizer settings")]
    public bool AutoRotateToZero = true;
    public float targetRot;
    public float AutoRotationForceMultiplier = 1f;
    public float AutoRotationSpeed = 1;
    public float AutoTorqueFactor = 1;
    public bool RandomizeDirection = false;

    [Header("Debug forces")]
    public bool logForce;

    /// <summary>
    /// Each entry gets OnWaypointReached when a point is reached, except while hovering on the
    /// final point without looping.
    /// </summary>
    public IList<IWaypointTrigger> triggers = new List<IWaypointTrigger>();

    /// <summary>
    /// Overwritten in Start with Speed times the body mass, so the acceleration produced by push
    /// does not depend on the mass.
    /// </summary>
    private float currentSpeed = 30f;
    private bool suspended = false;
    private bool planeIsActive = true;
    private bool moveTowardsTarget;
    private Coroutine moveRoutine;

    /// <summary>
    /// -1 means no point has been chosen yet. OnDisable uses this to decide whether OnEnable should
    /// resume the flight.
    /// </summary>
    private int currentFlightPoint = -1,
        nextFlightPoint = -1;

    private bool slowDown;
    private float rotateThisMuch;

    private float slowRotation;
    private float lastRotation;

    private bool hoverCurrentPoint, hover;
    private List<Rigidbody2D> allBodies;

    public Color IdleColor = Color.grey;
    public Color SelectedColor = Color.green;

    public void Start()
    {
        if (RandomizeDirection)
        {
            // The integer Range excludes its maximum, so dir is 0 or 1 with even odds, and 0
            // reverses the point order.
            int dir = UnityEngine.Random.Range(0, 2);
            if (dir==0)
            {
                // reverse
                var stack = new Stack<Transform>();
                // Each child is moved to the grandparent and pushed in order, then popping
                // reattaches them last-first, which reverses the sibling order. For example, A, B,
                // C becomes C, B, A.
                while (FlightPointContainer.transform.childCount > 0)
                {
                    stack.Push(FlightPointContainer.transform.GetChild(0));
                    stack.Peek().parent = stack.Peek().parent.parent;
                }
                while (stack.Count > 0)
                {
                    stack.Pop().parent = FlightPointContainer.transform;
                }
            }
        }
        currentSpeed = Speed * PlaneBody.mass;

        gravity = Physics2D.gravity;

        // StartMoving runs before allBodies is built; the coroutine it starts reads only
        // positions.
        if (StartImmidiately) StartMoving();

        minSpeed = new Vector2(currentSpeed, currentSpeed);

        allBodies = new List<Rigidbody2D>();
        recursiveBodies(transform);
    }

    /// <summary>
    /// Collects this object's Rigidbody2D and those of all its descendants, depth first.
    /// FixedUpdate sums their masses for the lift.
    /// </summary>
    private void recursiveBodies(Transform ob)
    {
        Rigidbody2D r = ob.GetComponent<Rigidbody2D>();
        if(r!=null) allBodies.Add(r);

        foreach(Transform v in ob.transform)
        {
            recursiveBodies(v);
        }
    }

    public void Update()
    {
        if (moveTowardsTarget)
        {
            push = Vector2.zero;

            currentVelocity = PlaneBody.velocity;

            // Reads the child's live position rather than the cached target, so a moved waypoint
            // is followed in steering while the coroutine still measures against target.
            direction = FlightPointContainer.transform.GetChild(currentFlightPoint).position - transform.position;
            direction.Normalize();

            var distance = Vector2.Distance(FlightPointContainer.transform.GetChild(currentFlightPoint).position, transform.position);

            // On each axis, when the wanted direction and the velocity have opposite signs, a
            // fixed push of twice currentSpeed times the multiplier opposes the velocity;
            // otherwise the push is proportional to that component of the direction. For example,
            // direction.x 0.6 while moving left gives +2 × currentSpeed ×
            // HorizontalForceMultiplier, not 0.6 times it.
            if (direction.x>0 != currentVelocity.x>0)
            {
                if (currentVelocity.x < 0)
                {
                    push.x += currentSpeed * HorizontalForceMultiplier * 2;
                }
                else
                {
                    push.x -= currentSpeed * HorizontalForceMultiplier * 2;
                }
            }
            else
            {
                push.x += direction.x * currentSpeed * HorizontalForceMultiplier;
            }

            if (direction.y > 0 != currentVelocity.y > 0)
            {
                if (currentVelocity.y < 0)
                {
                    push.y += currentSpeed * VerticalForceMultiplier * 2;
                }
                else
                {
                    push.y -= currentSpeed * VerticalForceMultiplier * 2;
                }
            }
            else
            {
                push.y += direction.y * VerticalForceMultiplier * currentSpeed;
            }
            // helper
            if (distance < 5)
            {
                push *= 0;
            }

            if (AutoRotateToZero)
            {
                // Removes whole turns so that rotation lies strictly between -360 and 360. For
                // example, 725 becomes 725 - 2×360 = 5, and -400 becomes -40.
                if (Mathf.Abs(PlaneBody.rotation) >= 360)
                {
                    PlaneBody.rotation = PlaneBody.rotation + ((int) (PlaneBody.rotation / 360))*-360;
                }
                slowRotation = 0;
                if (PlaneBody.rotation != targetRot)
                {

                    // The branches are tried in order: rotating away from targetRot, then more
                    // than 10 degrees off and spinning slowly, then snapping when within 1 degree
                    // and nearly still, then any slow spin. The base torque scales with the
                    // absolute rotation, not with the distance to targetRot.
                    if ((PlaneBody.rotation > targetRot) == (PlaneBody.angularVelocity>0))
                    {
                        // fix towards targetRot, moving away from it
                        slowRotation = AutoRotationForceMultiplier * 80000 * Mathf.Abs(PlaneBody.rotation);
                    }
                    else if (Mathf.Abs(Mathf.Abs(PlaneBody.rotation)-targetRot) > 10 && Mathf.Abs(PlaneBody.angularVelocity) < 10)
                    {
                        // fix towards targetRot, going for the wrong side
                        slowRotation = AutoRotationForceMultiplier * 100000 * Mathf.Abs(PlaneBody.rotation);
                    }
                    else if (Mathf.Abs(Mathf.Abs(PlaneBody.rotation) - targetRot) < 1 && Mathf.Abs(PlaneBody.angularVelocity) < 0.1f)
                    {
                        // frenar
                        PlaneBody.rotation = targetRot;
                        PlaneBody.angularVelocity = 0;
                        slowRotation = 0;
                    }
                    else if (Mathf.Abs(PlaneBody.angularVelocity) < 10)
                    {
                        // fix towards targetRot, smalles path
                        slowRotation = AutoRotationForceMultiplier * 20000 * Mathf.Abs(PlaneBody.rotation);
                    }

                    // The magnitude is computed unsigned, then negated when above targetRot so the
                    // torque points back toward it. For example, rotation 5 turning toward
                    // targetRot 0 at -5 gives 20000 × 5 = 100000 with multiplier 1, then -100000.
                    if (PlaneBody.rotation > targetRot)
                    {
                        slowRotation *= -1;
                    }
                }
            }
                
            
        }
    }

    public void FixedUpdate()
    {
        if (moveTowardsTarget)
        {
        }

        // Lift is the summed mass of the listed bodies times the absolute value of gravity.y, so
        // the hierarchy's weight is balanced and push alone steers. For example, masses 1 and 0.5
        // with gravity -9.81 give 14.715 upward.
        float totalMass = 0;
        foreach(Rigidbody2D r in allBodies)
        {
            totalMass += r.mass;
        }


        PlaneBody.AddForce(push + (Vector2.up * (totalMass*Mathf.Abs(gravity.y) )));

        if (AutoRotateToZero && slowRotation != 0)
        {
            // slowRotation keeps its last Update value, so the same torque is reapplied every
            // physics step until Update changes it.
            PlaneBody.AddTorque(slowRotation * AutoTorqueFactor);
        }
    }

    public void StartMoving()
    {
        if (FlightPointContainer == null)
        {
            Debug.LogWarning("Flight Point Container for plane not set");
            return;
        }

        if (UseStartingPoint)
        {
            gameObject.GetComponent<Renderer>().enabled = false;
            gameObject.transform.position = StartingPoint;
            gameObject.GetComponent<Renderer>().enabled = true;
        }

        // Resetting to -1 makes SetNextFlightPoint choose child 0 as the first target.
        currentFlightPoint = -1;
        hoverCurrentPoint = false;
        planeIsActive = true;
        SetNextFlightPoint();
        moveRoutine = StartCoroutine(MoveThroughFlightPaths());
    }

    public void OnDisable()
    {
        planeIsActive = false;
        if (moveRoutine != null) StopCoroutine(moveRoutine);
        // Records whether a flight was under way, so OnEnable restarts the coroutine from the
        // current point rather than from the first.
        suspended = currentFlightPoint >= 0;
    }

    public void OnEnable()
    {
        planeIsActive = true;
        if (suspended)
        {
            moveRoutine = StartCoroutine(MoveThroughFlightPaths());
        }
        suspended = false;
    }

    private void SetNextFlightPoint()
    {
        // Once the last point is reached without looping, this flag pins the target there until
        // StartMoving clears it.
        if (hoverCurrentPoint) return;

        nextFlightPoint = currentFlightPoint + 1;
        // With 3 children and current point 2, the next index is 3, past the end. Looping returns
        // to 0; otherwise the plane stays on 2.
        if (FlightPointContainer.transform.childCount <= nextFlightPoint)
        {
            if (LoopFlightPoints)
            {
                nextFlightPoint = 0;
            }
            else
            {
                hoverCurrentPoint = true;
                nextFlightPoint = currentFlightPoint;
            }
        }

        target = FlightPointContainer.transform.GetChild(nextFlightPoint).position;
        currentFlightPoint = nextFlightPoint;
    }

    public void InformTriggers()
    {
        foreach( var trigger in triggers)
        {
            trigger.OnWaypointReached();
        }
    }

    private IEnumerator MoveThroughFlightPaths()
    {
        moveTowardsTarget = true;

        while (planeIsActive)
        {
            // The innermost band, a tenth of TriggerDistance, and the TriggerDistance band both
            // notify and advance, differing only in hover. Inside TriggerDistance ×
            // BrakeStartingDistanceMultiplier, slowDown is set instead. For example, with 5 and 4:
            // under 0.5 hover, under 5 advance, under 20 slow down.
            if ((target - this.transform.position).magnitude < TriggerDistance / 10)
            {

                if (!hoverCurrentPoint) InformTriggers(); 
                SetNextFlightPoint();

                hover = true;
            }
            else if ((target - this.transform.position).magnitude < TriggerDistance)
            {

                if (!hoverCurrentPoint) InformTriggers(); 

                SetNextFlightPoint();

                hover = false;

            }
            else if ((target - this.transform.position).magnitude < TriggerDistance * BrakeStartingDistanceMultiplier)
            {
                slowDown = true;
                moveTowardsTarget = true;
                hover = false;
            }
            else
            {
                moveTowardsTarget = true;

                slowDown = false;
                hover = false;
            }

            yield return new WaitForSeconds(TriggerCheckFrequencyInSeconds);
        }
    }

    //Basic gizmo drawers
    public void OnDrawGizmos()
    {
        // The wire cube has side length TriggerDistance, centred on the plane.
        Gizmos.color = IdleColor;
        Gizmos.DrawCube(gameObject.transform.position, IdleSize);
        Gizmos.DrawWireCube(gameObject.transform.position, new Vector3(TriggerDistance, TriggerDistance, TriggerDistance));
    }

    public void OnDrawGizmosSelected()
    {
        Gizmos.color = SelectedColor;
        Gizmos.DrawCube(gameObject.transform.position, SelectedSize);
    }

}
