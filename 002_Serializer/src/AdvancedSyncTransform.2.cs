/*
 * Adds a constructor to the nested Snapshot struct that keeps the given transform array reference
 * and time as they are.
 */
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettingsAttribute(channel = 2)]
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
