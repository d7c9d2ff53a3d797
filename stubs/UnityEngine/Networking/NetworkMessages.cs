// Stand-in for the Unity engine (plain, see README): the networking's message writer and reader. What
// a NetworkWriter writes (little-endian; packed integers as 7-bit groups), a NetworkReader reads back.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream m_Stream = new MemoryStream();
        readonly BinaryWriter m_Writer;

        public NetworkWriter() { m_Writer = new BinaryWriter(m_Stream, Encoding.UTF8); }

        public byte[] ToArray() { return m_Stream.ToArray(); }

        public void Write(short value) { m_Writer.Write(value); }
        public void Write(ushort value) { m_Writer.Write(value); }
        public void Write(float value) { m_Writer.Write(value); }
        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }

        /// <summary>
        /// Writes 7 bits per byte, lowest bits first, and sets the high bit while more bytes
        /// follow: 300 gives 0xAC then 0x02. Unity's own packing is a different scheme, so these
        /// bytes do not match its bytes.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            do
            {
                byte b = (byte)(value & 0x7f);
                value >>= 7;
                m_Writer.Write(value != 0 ? (byte)(b | 0x80) : b);
            } while (value != 0);
        }
    }

    public class NetworkReader
    {
        readonly BinaryReader m_Reader;

        public NetworkReader(byte[] buffer) { m_Reader = new BinaryReader(new MemoryStream(buffer), Encoding.UTF8); }

        public short ReadInt16() { return m_Reader.ReadInt16(); }
        public ushort ReadUInt16() { return m_Reader.ReadUInt16(); }
        public float ReadSingle() { return m_Reader.ReadSingle(); }
        public Vector2 ReadVector2() { return new Vector2(ReadSingle(), ReadSingle()); }
        public Vector3 ReadVector3() { return new Vector3(ReadSingle(), ReadSingle(), ReadSingle()); }
        public NetworkInstanceId ReadNetworkId() { return new NetworkInstanceId(ReadPackedUInt32()); }

        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = m_Reader.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) return value;
            }
        }
    }

    public struct NetworkInstanceId
    {
        public NetworkInstanceId(uint value) { Value = value; }
        public uint Value { get; }
    }

    public class MsgType
    {
        public const short Rpc = 2;
    }
}
