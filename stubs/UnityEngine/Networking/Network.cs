// Stand-in for the Unity engine (plain, see README): the high-level networking (UNet). There is no
// second machine: a host is a server with its own local client, RPCs sent on a host reach that local
// client, and a client started alone never connects.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    [AttributeUsage(AttributeTargets.Class)]
    public class NetworkSettingsAttribute : Attribute
    {
        public int channel = 0;
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ClientRpcAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ServerAttribute : Attribute { }

    public struct NetworkHash128
    {
        /// <summary>
        /// Ignores the text and always gives a default hash, unlike Unity, which reads the text as
        /// hex digits into the hash.
        /// </summary>
        public static NetworkHash128 Parse(string text) { return new NetworkHash128(); }
    }

    public class NetworkCRC
    {
        /// <summary>
        /// Records nothing here, while Unity keeps the name and channel for the script check
        /// between server and client.
        /// </summary>
        public static void RegisterBehaviour(string name, int channel) { }
    }

    public class NetworkConnection
    {
        public int connectionId { get; internal set; }
    }

    // A client's connection is there once it has connected: only a host's local client does.
    public class NetworkClient
    {
        public static bool active { get; internal set; }
        public NetworkConnection connection { get; internal set; }
    }

    public sealed class NetworkServer
    {
        static uint s_NextNetId;

        public static bool active { get; internal set; }

        // Gives the object its network id; there is no remote client to create it on.
        public static void Spawn(GameObject obj)
        {
            // Here spawning needs no active server, and an object without a NetworkIdentity is
            // skipped with no message. In either case Unity logs an error and spawns nothing.
            NetworkIdentity identity = obj.GetComponent<NetworkIdentity>();
            if (identity != null) identity.netId = new NetworkInstanceId(++s_NextNetId);
        }

        public static void Destroy(GameObject obj) { Object.Destroy(obj); }
    }

    public static class ClientScene
    {
        // Remote spawns are what needs the prefab; none come.
        public static void RegisterPrefab(GameObject prefab, NetworkHash128 newAssetId) { }
    }

    public sealed class NetworkIdentity : MonoBehaviour
    {
        public NetworkInstanceId netId { get; internal set; }
        public bool isLocalPlayer { get; internal set; }
        public bool localPlayerAuthority { get; set; }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        protected delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        static readonly Dictionary<int, CmdDelegate> s_Rpcs = new Dictionary<int, CmdDelegate>();

        /// <summary>
        /// True for every behaviour while the server runs, spawned or not. In Unity it is true only
        /// on an object that was spawned on an active server.
        /// </summary>
        public bool isServer { get { return NetworkServer.active; } }
        public bool isLocalPlayer { get { NetworkIdentity id = GetComponent<NetworkIdentity>(); return id != null && id.isLocalPlayer; } }

        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) { return false; }
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }
        public virtual int GetNetworkChannel() { return 0; }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func) { s_Rpcs[cmdHash] = func; }

        // The message: a size placeholder, the message type, the packed RPC hash, the net id, the
        // arguments. On a host the local client runs the RPC.
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
        {
            if (!NetworkClient.active) return;
            var reader = new NetworkReader(writer.ToArray());
            reader.ReadInt16();
            reader.ReadInt16();
            CmdDelegate rpc;
            if (s_Rpcs.TryGetValue((int)reader.ReadPackedUInt32(), out rpc))
            {
                reader.ReadNetworkId();
                rpc(this, reader);
            }
        }
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton { get; private set; }
        public static string networkSceneName { get; protected set; } = "";

        public string networkAddress { get; set; } = "localhost";

        void Awake() { if (singleton == null) singleton = this; }

        public NetworkClient StartHost()
        {
            NetworkServer.active = true;
            OnStartHost();
            return StartClient(new NetworkConnection());
        }

        public NetworkClient StartClient() { return StartClient(null); }

        NetworkClient StartClient(NetworkConnection connection)
        {
            var client = new NetworkClient { connection = connection };
            NetworkClient.active = true;
            OnStartClient(client);
            return client;
        }

        public void StopHost()
        {
            bool wasServer = NetworkServer.active;
            NetworkServer.active = false;
            if (wasServer) OnStopHost();
            StopClient();
        }

        public void StopClient()
        {
            if (!NetworkClient.active) return;
            NetworkClient.active = false;
            OnStopClient();
        }

        internal virtual void OnStartHost() { }
        internal virtual void OnStartClient(NetworkClient client) { }
        internal virtual void OnStopHost() { }
        internal virtual void OnStopClient() { }
    }

    public class NetworkLobbyPlayer : NetworkBehaviour
    {
        // Tells the lobby's server; no other player is there to begin with.
        public void SendReadyToBeginMessage() { }
    }

    public class NetworkLobbyManager : NetworkManager
    {
        public GameObject gamePlayerPrefab;
        public NetworkLobbyPlayer lobbyPlayerPrefab;

        internal override void OnStartHost() { OnLobbyStartHost(); }
        internal override void OnStartClient(NetworkClient client) { OnLobbyStartClient(client); }
        internal override void OnStopHost() { OnLobbyStopHost(); }
        internal override void OnStopClient() { OnLobbyStopClient(); }

        public virtual void OnLobbyStartHost() { }
        public virtual void OnLobbyStopHost() { }
        public virtual void OnLobbyStartClient(NetworkClient lobbyClient) { }
        public virtual void OnLobbyStopClient() { }
        public virtual void OnLobbyClientConnect(NetworkConnection conn) { }
        public virtual void OnLobbyClientDisconnect(NetworkConnection conn) { }
        public virtual void OnLobbyClientSceneChanged(NetworkConnection conn) { }
        public virtual void OnLobbyServerDisconnect(NetworkConnection conn) { }
        public virtual GameObject OnLobbyServerCreateLobbyPlayer(NetworkConnection conn, short playerControllerId) { return null; }
        public virtual GameObject OnLobbyServerCreateGamePlayer(NetworkConnection conn, short playerControllerId) { return null; }
    }

    /// <summary>
    /// Changes to this list are plain list changes: nothing is sent and no change callback runs.
    /// Unity's SyncList is not a List and reports each change.
    /// </summary>
    public abstract class SyncList<T> : List<T>
    {
        public abstract void SerializeItem(NetworkWriter writer, T item);
        public abstract T DeserializeItem(NetworkReader reader);
        public T GetItem(int i) { return this[i]; }
        public void AddInternal(T item) { Add(item); }
    }

    public class SyncListStruct<T> : SyncList<T> where T : struct
    {
        public new ushort Count { get { return (ushort)base.Count; } }
        public override void SerializeItem(NetworkWriter writer, T item) { }
        public override T DeserializeItem(NetworkReader reader) { return new T(); }
    }
}
