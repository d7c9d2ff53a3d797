/*
 * Adds a constructor to the partial Snapshot struct that pairs an array of transform states with a
 * time value.
 */
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 2)]
public partial class AdvancedSyncTransform : SyncTransform
{
    public partial struct Snapshot
    {
        public Snapshot(TransformInfo[] transforms, float time)
        {
            this.transforms = transforms;
            this.time = time;
        }
    }
}
