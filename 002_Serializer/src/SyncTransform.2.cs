/*
 * Defines a sync list of TransformInfo items for the networked transform, which writes and reads
 * each item field by field.
 */
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettingsAttribute(channel = 2)]
public partial class SyncTransform : NetworkBehaviour
{
    public class MySyncList : SyncListStruct<TransformInfo>
    {
        public override void SerializeItem(NetworkWriter writer, TransformInfo item)
        {
            writer.Write(item.position);
            writer.Write(item.velocity);
            writer.Write(item.rotation);
            writer.Write(item.angularVelocity);
        }

        /// <summary>
        /// Reads must follow the write order of position, velocity, rotation and angular velocity,
        /// because the stream carries no field names to match them up.
        /// </summary>
        public override TransformInfo DeserializeItem(NetworkReader reader)
        {
            return new TransformInfo()
            {
                position = reader.ReadVector2(),
                velocity = reader.ReadVector3(),
                rotation = reader.ReadSingle(),
                angularVelocity = reader.ReadSingle(),
            };
        }
    }
}
