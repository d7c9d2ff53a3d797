using UnityEngine.Networking;
using UnityEngine;

[NetworkSettings(channel=2)]
public partial class SyncTransform : NetworkBehaviour
{
    /// <summary>
    /// Gives the synced TransformInfo list its own per-item wire format.
    /// </summary>
    public class MySyncList : SyncListStruct<TransformInfo>
    {
        public override void SerializeItem(NetworkWriter writer, TransformInfo item)
        {
            writer.Write(item.position);
            writer.Write(item.velocity);
            writer.Write(item.rotation);
            writer.Write(item.angularVelocity);
        }

        public override TransformInfo DeserializeItem(NetworkReader reader)
        {
            // Reads must follow SerializeItem's order: position, velocity, rotation,
            // angularVelocity; reordering one side alone corrupts every later item.
            TransformInfo item = new TransformInfo();
            item.position = reader.ReadVector2();
            item.velocity = reader.ReadVector3();
            item.rotation = reader.ReadSingle();
            item.angularVelocity = reader.ReadSingle();
            return item;
        }
    }
}
