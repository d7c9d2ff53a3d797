// Stand-in for the Unity engine (plain, see README): the low-level network transport (LLAPI). Hosts
// open and broadcast discovery runs, but no other machine is there: nothing is ever received.
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
    public enum QosType { Reliable = 2 }

    public enum NetworkError { Ok = 0, WrongConnection = 2 }

    public enum NetworkEventType { ConnectEvent = 1, Nothing = 3, BroadcastEvent = 4 }

    public class ConnectionConfig
    {
        /// <summary>
        /// Every channel gets id 0 here, while Unity returns the added channel's own index,
        /// counting up from 0.
        /// </summary>
        public byte AddChannel(QosType value) { return 0; }
    }

    public class HostTopology
    {
        public HostTopology(ConnectionConfig defaultConfig, int maxDefaultConnections) { }
    }

    public static class NetworkTransport
    {
        static int s_NextHost, s_NextConnection;
        static bool s_Discovery;

        public static bool IsStarted { get; private set; }

        public static void Init() { IsStarted = true; }

        public static void Shutdown()
        {
            IsStarted = false;
            s_Discovery = false;
        }

        public static int AddHost(HostTopology topology, int port) { return IsStarted ? s_NextHost++ : -1; }
        public static bool RemoveHost(int hostId) { return true; }

        public static bool StartBroadcastDiscovery(int hostId, int broadcastPort, int key, int version, int subversion, byte[] buffer, int size, int timeout, out byte error)
        {
            error = (byte)NetworkError.Ok;
            return s_Discovery = true;
        }

        public static void StopBroadcastDiscovery() { s_Discovery = false; }
        public static bool IsBroadcastDiscoveryRunning() { return s_Discovery; }
        public static void SetBroadcastCredentials(int hostId, int key, int version, int subversion, out byte error) { error = (byte)NetworkError.Ok; }

        public static NetworkEventType Receive(out int hostId, out int connectionId, out int channelId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            hostId = connectionId = channelId = receivedSize = -1;
            receivedSize = 0;
            error = (byte)NetworkError.Ok;
            return NetworkEventType.Nothing;
        }

        public static void GetBroadcastConnectionMessage(int hostId, byte[] buffer, int bufferSize, out int receivedSize, out byte error)
        {
            receivedSize = 0;
            error = (byte)NetworkError.Ok;
        }

        public static void GetBroadcastConnectionInfo(int hostId, out string address, out int port, out byte error)
        {
            address = "";
            port = 0;
            error = (byte)NetworkError.Ok;
        }

        public static int Connect(int hostId, string address, int port, int exeptionConnectionId, out byte error)
        {
            error = (byte)NetworkError.Ok;
            return ++s_NextConnection;
        }

        /// <summary>
        /// Reports WrongConnection for every id, even one that Connect has just returned, where
        /// Unity gives the address and port of a live connection.
        /// </summary>
        public static void GetConnectionInfo(int hostId, int connectionId, out string address, out int port, out NetworkID network, out NodeID dstNode, out byte error)
        {
            address = "";
            port = 0;
            network = NetworkID.Invalid;
            dstNode = NodeID.Invalid;
            error = (byte)NetworkError.WrongConnection;
        }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }

    public enum NodeID : ushort { Invalid = 0 }
}
