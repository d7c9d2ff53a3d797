/*
 * Gives the synchronized list of TransformInfo entries its own wire format, writing and reading
 * each entry field by field through the networking writer and reader.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.NetworkSystem;

[NetworkSettings(channel = 2)]
public partial class SyncTransform : NetworkBehaviour
{
    public class MySyncList : SyncListStruct<TransformInfo>
    {
        public MySyncList()
        {
        }

        /// <summary>
        /// Field order here must match DeserializeItem exactly, because the reader takes the values
        /// back in the same sequence.
        /// </summary>
        public override void SerializeItem(NetworkWriter writer, TransformInfo item)
        {
            writer.Write(item.position);
            writer.Write(item.velocity);
            writer.Write(item.rotation);
            writer.Write(item.angularVelocity);
        }

        public override TransformInfo DeserializeItem(NetworkReader reader)
        {
            return new TransformInfo
            {
                position = reader.ReadVector2(),
                velocity = reader.ReadVector3(),
                rotation = reader.ReadSingle(),
                angularVelocity = reader.ReadSingle()
            };
        }
    }
}
