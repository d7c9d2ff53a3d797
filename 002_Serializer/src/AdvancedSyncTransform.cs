/*
 * Buffers transform snapshots received from the server and plays them back on clients with a fixed
 * delay. SetTransforms turns each update into a snapshot stamped with its local arrival time and
 * queues it. LerpPosition renders the children at a point 0.1 s in the past, moving from
 * currentSnapshot toward nextSnapshot and taking the next queued snapshot whenever that point
 * passes nextSnapshot.time. When the queue runs dry, how far behind the data is decides the
 * outcome: extrapolate with the stored velocity, freeze the children, or raise the manager's
 * network-problem flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 2)]
public partial class AdvancedSyncTransform : SyncTransform
{
    /// <summary>
    /// Snapshots not yet played, oldest first; only clients fill it, through SetTransforms.
    /// </summary>
    Queue<Snapshot> snapshots;
    Snapshot previousSnapshot, currentSnapshot, nextSnapshot;
    /// <summary>
    /// Render delay in seconds behind real time; with the 0.05 s transmit interval set in Awake,
    /// about two snapshots fit inside it.
    /// </summary>
    float interpolationStep;
    /// <summary>
    /// Persists between frames: once set, positions keep advancing by velocity until a new snapshot
    /// is dequeued.
    /// </summary>
    bool extrapolate;

    public AdvancedSyncTransform()
    {
        snapshots = new Queue<Snapshot>();
    }

    protected override void Awake()
    {
        // Assigned before base.Awake so the values are already in place when it runs.
        interpolationStep = 0.1f;
        transmitInterval = 0.05f;
        syncAngularVelocities = false;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        // All three snapshots start from startTransforms, read after base.Start has run, so
        // playback begins from that pose.
        previousSnapshot = new Snapshot(startTransforms, Time.realtimeSinceStartup);
        currentSnapshot = new Snapshot(startTransforms, Time.realtimeSinceStartup);
        nextSnapshot = new Snapshot(startTransforms, Time.realtimeSinceStartup);
    }

    public Vector3 GetVelocity()
    {
        // Velocity of the first child in the snapshot being approached, not the one being left.
        return nextSnapshot.transforms[0].velocity;
    }
    protected override void LerpPosition()
    {
        bool drasticResync = false;

        float now = Time.realtimeSinceStartup;
        // Playback time trails real time by interpolationStep, e.g. now 10.00 gives 9.90.
        float timeForInterpolation = now - interpolationStep;
        float extrapolationTime = 0;

        // Advances through the queue until nextSnapshot lies ahead of playback time, so several
        // snapshots can be consumed in one frame after a stall.
        while (nextSnapshot.time < timeForInterpolation)
        {
            if (snapshots.Count > 0)
            {
                extrapolate = false;
                previousSnapshot.time = currentSnapshot.time;
                previousSnapshot.transforms = currentSnapshot.transforms;
                currentSnapshot.time = nextSnapshot.time;
                currentSnapshot.transforms = nextSnapshot.transforms;

                nextSnapshot = snapshots.Dequeue();
            }
            else
            {
                // Queue is empty, so this measures how far playback has passed the newest data.
                // Playback 9.95 with next.time 9.90 gives 0.05 and extrapolates, 0.3 freezes the
                // children, and anything above 1 flags a network problem.
                extrapolationTime = timeForInterpolation - nextSnapshot.time;
                if (extrapolationTime > 1)
                {
                    networkManager.NetworkProblemsDetected = true;
                }
                else if (extrapolationTime > 0.1f)
                {
                    drasticResync = true;
                }
                else
                {
                    extrapolate = true;
                }
                break;
            }
        }

        // lerpDelta is the fraction of the current interval already elapsed: current 9.85, next
        // 9.95 and playback 9.90 give 0.05 / 0.1 = 0.5. Vector2.Lerp and Quaternion.Slerp clamp it
        // to 0..1.
        float diffTime = nextSnapshot.time - currentSnapshot.time;
        float elapsedTime = timeForInterpolation - currentSnapshot.time;
        float lerpDelta =  elapsedTime / diffTime;

        for (int i = 0; i < children.Count; i++)
        {
            GameObject child = children[i];


            Vector2 fromPos = currentSnapshot.transforms[i].position;
            Vector2 toPos = nextSnapshot.transforms[i].position;
          
            float fromRot = currentSnapshot.transforms[i].rotation;
            float toRot = nextSnapshot.transforms[i].rotation;

            // During a drastic resync the children are left where they are until fresh data
            // arrives.
            if (drasticResync)
            {
                continue;
            }

            if (extrapolate)
            {
                children[i].transform.position += nextSnapshot.transforms[i].velocity * Time.deltaTime;
            }
            else
            {
                children[i].transform.position = Vector2.Lerp(fromPos, toPos, lerpDelta);
            }
            // Rotation is interpolated about Z even while extrapolating, so it holds at the newest
            // rotation once lerpDelta passes 1.
            child.transform.rotation = Quaternion.Slerp(Quaternion.Euler(0, 0, fromRot), Quaternion.Euler(0, 0, toRot), lerpDelta);
        }
    }

    protected override void SetTransforms(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY)
    {
        // The server does not buffer snapshots; only clients reach the code below.
        if (isServer)
        {
            return;
        }

        if (children.Count == 0)
	    {
		    return;
	    }

        Snapshot obj = new Snapshot();
        // Each incoming array must hold at least children.Count entries, one per child in the same
        // order.
        obj.transforms = new TransformInfo[children.Count];
        for (int i = 0; i < children.Count; i++)
	    {
            obj.transforms[i].position.x = positionsX[i];
            obj.transforms[i].position.y = positionsY[i];
            obj.transforms[i].rotation = rotations[i];
            obj.transforms[i].velocity.x = velocitiesX[i];
            obj.transforms[i].velocity.y = velocitiesY[i];
        }
        // Stamped with local arrival time rather than send time, so the playback delay is measured
        // against this machine's clock.
        obj.time = Time.realtimeSinceStartup;

        snapshots.Enqueue(obj);
    }

    void UNetVersion() { } 

    /// <summary>
    /// Matches the channel given in the NetworkSettings attribute.
    /// </summary>
    public override int GetNetworkChannel()
    {
        return 2;
    }

    override public bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Writes nothing of its own, so the result is whatever the base class reports.
        bool serializedSomething = false;
        bool baseSerialized = base.OnSerialize(writer, forceAll);
        return serializedSomething || baseSerialized;
    } 

    override public void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    } 
}
