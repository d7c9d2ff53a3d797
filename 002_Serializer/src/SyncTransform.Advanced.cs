using UnityEngine;
using UnityEngine.Networking;

public partial class AdvancedSyncTransform
{
    public struct Snapshot
    {
        public TransformInfo[] transforms;
        public float time; // this is traditionally called 'timestamp' but it's not a DateTime!

        public Snapshot(TransformInfo[] transforms, float time)
        {
            // Keeps the array reference, so later edits to that array change this snapshot too.
            this.transforms = transforms;
            this.time = time;
        }
    }
}
