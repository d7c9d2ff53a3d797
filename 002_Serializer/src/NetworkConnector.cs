/*
 * Finds a LAN opponent with UNET's low-level NetworkTransport broadcast discovery and then hands
 * the match to NetworkManager. FindGame starts the transport and picks a random myNumber. It
 * broadcasts a JSON NetworkMessage from a server host and listens on a client host bound to
 * broadcastPort, then runs PollNetwork once per frame. When two peers with the same version see
 * each other, the larger number connects. The other peer answers that connect by connecting back,
 * and either confirmation ends the loop. PollNetwork then removes the discovery hosts, restarts
 * the transport, and StartGame starts NetworkManager as host or client.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Types;
using UnityEngine.UI;

public class NetworkConnector : MonoBehaviour
{
    /// <summary>
    /// Per-search state owned by PollNetwork. Status goes Matchmaking → HostRequestSent →
    /// ConnectedAsHost on the higher-ID side, or Matchmaking → ConnectedAsClient on the other. A
    /// connectionTimer of 0 means no deadline has been set yet.
    /// </summary>
    private class Matchmaking
    {
        public enum Status { Matchmaking, JoinRequestSent, HostRequestSent, ConnectedAsHost, ConnectedAsClient };
        public Status status;
        public string connectionAddress;
        public float connectionTimer;
        /// <summary>
        /// Seconds any non-Matchmaking status may last before the search falls back to Matchmaking.
        /// </summary>
        public float giveUpTime = 5f;

        public Matchmaking()
        {
            status = Status.Matchmaking;
            connectionAddress = string.Empty;
        }
    }

    /// <summary>
    /// Serializable with public fields so JsonUtility can write and read it; this is the discovery
    /// payload.
    /// </summary>
    [Serializable]
    private class NetworkMessage
    {
        public uint senderID;
        public string version;

        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }
    }

    //==============================================================================================================================

    public bool networkTransportStarted = false;
    /// <summary>
    /// Capacity of msgInBuffer, also passed as the limit to Receive and
    /// GetBroadcastConnectionMessage.
    /// </summary>
    private const int networkMsgSize = 1024;
    /// <summary>
    /// -1 means no host exists; StopMatchmaking removes a host only when its id is not -1, then
    /// resets the id to -1.
    /// </summary>
    private int serverHostId = -1;
    private int clientHostId = -1;

    private byte[] msgOutBuffer;
    private byte[] msgInBuffer;

    private IEnumerator pollCoroutine;

    private GameObject searchScreen;

    /// <summary>
    /// Random ID of this peer, drawn again on each FindGame; it lets PollNetwork drop its own
    /// broadcasts and decide which peer hosts.
    /// </summary>
    public static uint myNumber = 0;

    //Search settings
    [SerializeField]
    public int broadcastKey;
    [SerializeField]
    public int broadcastPort = 47777;
    [SerializeField]
    public int broadcastVersion = 1;
    [SerializeField]
    public int broadcastSubVersion = 1;

    private NetworkMessage broadcastData;
    /// <summary>
    /// PollNetwork loops while this is false; it is reset when polling starts and by
    /// StopMatchmaking.
    /// </summary>
    public static bool gameFound = false;

    /// <summary>
    /// Keeps the connector, and the coroutine running on it, alive across scene loads.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    //==============================================================================================================================
    public void FindGame(GameObject searchScreen)
    {
        // The screen is kept so a version mismatch can be shown on it, and pollCoroutine is kept
        // so StopMatchmaking(true) can stop it.
        this.searchScreen = searchScreen;
        pollCoroutine = PollNetwork();

        // The transport is initialised only when it is not already running, so a repeat search
        // reuses a running transport.
        if (!NetworkTransport.IsStarted)
        {
            NetworkTransport.Init();
            networkTransportStarted = true;

            Debug.Log("inited");
        }
         myNumber = (uint)UnityEngine.Random.Range(0f, 4.2949673E+09f);
        broadcastData = new NetworkMessage
        {
            senderID = myNumber,
            version = CurrentBundleVersion.version
        };

        // The server host starts broadcasting first. msgInBuffer is allocated before the poll
        // coroutine starts because PollNetwork reads into it.
        StartAsServer();
        msgInBuffer = new byte[networkMsgSize];
        StartAsClient();
        StartCoroutine(pollCoroutine);
    }
    //==============================================================================================================================
    public bool StartAsServer()
    {
        // Adds a host on port 0 (any free port) with one reliable channel and one connection, then
        // broadcasts the payload to broadcastPort every 1000 ms. Only an AddHost failure returns
        // false; a broadcast failure is logged and true is still returned.
        msgOutBuffer = GetBytes(broadcastData.ToJson());
        var cc = new ConnectionConfig();
        cc.AddChannel(QosType.Reliable);
        var topology = new HostTopology(cc, 1);
        serverHostId = NetworkTransport.AddHost(topology, 0);

        if (serverHostId == -1)
        {
            Debug.LogError("NetworkDiscovery StartAsServer - addHost failed");
            return false;
        }

        byte error;
        bool result = NetworkTransport.StartBroadcastDiscovery(serverHostId, broadcastPort, broadcastKey, broadcastVersion,
                broadcastSubVersion, msgOutBuffer, msgOutBuffer.Length, 1000, out error);
        if (result == false)
            Debug.LogError("NetworkDiscovery StartBroadcast failed err: " + error);

        Debug.Log("StartAsServer Discovery broadcasting");

        return true;
    }

    /// <summary>
    /// Copies the string's UTF-16 code units as raw bytes, two per char, so "ab" becomes 4 bytes;
    /// GetString reverses this.
    /// </summary>
    private static byte[] GetBytes(string str)
    {
        byte[] bytes = new byte[str.Length * sizeof(char)];
        Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
        return bytes;
    }
    //==============================================================================================================================
    public bool StartAsClient()
    {
        // Binds a host to broadcastPort so it receives discovery broadcasts.
        // SetBroadcastCredentials limits them to the same key, version and subversion; its error
        // output is not checked.
        var cc = new ConnectionConfig();
        cc.AddChannel(QosType.Reliable);
        var topology = new HostTopology(cc, 1);
        clientHostId = NetworkTransport.AddHost(topology, broadcastPort);

        if (clientHostId == -1)
        {
            Debug.LogError("NetworkDiscovery StartAsClient - addHost failed");
            return false;
        }

        byte error;
        NetworkTransport.SetBroadcastCredentials(clientHostId, broadcastKey, broadcastVersion, broadcastSubVersion, out error);

        Debug.Log("StartAsClient Discovery listening");

        return true;
    }
    //==============================================================================================================================
    private IEnumerator PollNetwork()
    {
        // Each iteration yields first, so one Receive runs per frame. Events other than Broadcast
        // and Connect fall through to the timeout check.
        Matchmaking matchmaking = new Matchmaking();

        gameFound = false;
        while (!gameFound)
        {
            yield return null;

            int outHost;
            int connectionId;
            int channelId;
            int receivedSize;
            byte error;

            NetworkEventType networkEvent = NetworkTransport.Receive(out outHost, out connectionId, out channelId, msgInBuffer, networkMsgSize, out receivedSize, out error);

            if (networkEvent == NetworkEventType.BroadcastEvent)
            {
                if (matchmaking.status == Matchmaking.Status.Matchmaking) //Look for another clients (to host) if it is matchmaking
                {
                    // The payload and the sender's address are read from the client host, the host
                    // that received the broadcast.
                    NetworkTransport.GetBroadcastConnectionMessage(clientHostId, msgInBuffer, networkMsgSize, out receivedSize, out error);

                    string address;
                    int port;
                    NetworkTransport.GetBroadcastConnectionInfo(clientHostId, out address, out port, out error);

                    string clientData = GetString(msgInBuffer, receivedSize);

                    NetworkMessage data;
                    // JsonUtility.FromJson throws on malformed JSON; that case is treated as null
                    // and the message is skipped.
                    try { data = JsonUtility.FromJson<NetworkMessage>(clientData); }
                    catch { data = null; }

                    if (data == null)
                    {
                        Debug.Log("Got weird data: " + clientData);
                        continue;
                    }

                    //if not me - ignore msg        DATA message:  senderID = "..."|version = "..."
                    if (data.senderID == myNumber)
                    {
                        Debug.Log("listener got broadcast: it was my own. Data: " + clientData);
                        continue;
                    }

                    Debug.Log("listener got broadcast: it was someone elses. Data: " + clientData);

                    //compare versions - ....latest > game found
                    int verdict = SingletonBase<GameManager>.Instance.CompareVersion(CurrentBundleVersion.version, data.version);
                    // A negative verdict ends the search entirely, with a shut-down transport and
                    // the mismatch screen. A positive verdict matches neither branch, so that peer
                    // is ignored.
                    if (verdict < 0)
                    {
                        if (searchScreen != null)
                            searchScreen.GetComponent<MultiplayerInfoScreen>().ShowVersionMismatchScreen();

                        StopMatchmaking(false);
                        NetworkTransport.Shutdown();
                        networkTransportStarted = false;
                        yield break;
                    }
                    else if (verdict == 0) //versions the same - highest broadcast number = HOST
                    {
                        // Example: with my ID 300 and theirs 200, this peer connects and becomes
                        // the host candidate. The peer with 200 does nothing here and waits for
                        // the ConnectEvent.
                        if (myNumber > data.senderID)
                        {
                            // Connects from the server host to the peer's broadcastPort, where
                            // that peer's listening client host is bound.
                            connectionId = NetworkTransport.Connect(serverHostId, address, broadcastPort, 0, out error);

                            if ((NetworkError)error == NetworkError.Ok)
                            {
                                matchmaking.status = Matchmaking.Status.HostRequestSent;
                                Debug.Log("Connected. ConnectionId: " + connectionId + " --- Address " + address);

                                matchmaking.connectionAddress = address;
                            }
                            else
                            {
                                Debug.Log("Error connecting. ConnectionId: " + connectionId + " Error: " + error);

                                matchmaking.status = Matchmaking.Status.Matchmaking;
                            }
                        }
                    }
                }
            }

            else if (networkEvent == NetworkEventType.ConnectEvent)
            {
                Debug.Log("Someone connected to me");

                string otherGuy;
                int port;
                NodeID nodeID;
                NetworkID networkID;
                // otherGuy receives the address of whoever connected, which is compared with or
                // connected back to below.
                NetworkTransport.GetConnectionInfo(outHost, connectionId, out otherGuy, out port, out networkID, out nodeID, out error);

                //If i sent a request and this is response
                if (matchmaking.status == Matchmaking.Status.HostRequestSent)
                {
                    if (otherGuy.Equals(matchmaking.connectionAddress)) //Get response from the same client/host
                    {
                        Debug.Log("Client answered. hes ip is " + otherGuy);
                        matchmaking.status = Matchmaking.Status.ConnectedAsHost;
                        break;
                    }
                    else
                        Debug.Log("Someone else tried to connect from " + otherGuy + " -- Waiting connection from " + matchmaking.connectionAddress);

                }

                else if (matchmaking.status == Matchmaking.Status.Matchmaking)
                {
                    Debug.Log("Host is suggesting a game. respond.");
                    connectionId = NetworkTransport.Connect(serverHostId, otherGuy, broadcastPort, 0, out error);

                    if ((NetworkError)error == NetworkError.Ok)
                    {
                        Debug.Log("Connected. ConnectionId: " + connectionId + " --- Address " + otherGuy);
                        matchmaking.connectionAddress = otherGuy;
                        matchmaking.status = Matchmaking.Status.ConnectedAsClient;
                        break;
                    }
                    else
                        Debug.Log("Error connecting. ConnectionId: " + connectionId + " Error: " + error);
                }
            }

            //If a host is not guaranteed to answer
            if (matchmaking.status != Matchmaking.Status.Matchmaking)
            {
                if (matchmaking.connectionTimer == 0)
                    matchmaking.connectionTimer = Time.time + matchmaking.giveUpTime;

                if (Time.time > matchmaking.connectionTimer)
                {
                    Debug.Log("Too long. Did not listen");
                    matchmaking.connectionAddress = string.Empty;
                    matchmaking.connectionTimer = 0;
                    matchmaking.status = Matchmaking.Status.Matchmaking;
                }
            }
        }

        // The discovery hosts are removed and the transport is shut down, then re-initialised over
        // the following frames, so StartGame begins on a fresh transport. If the loop ends while
        // the status is still Matchmaking, StartGame throws.
        StopMatchmaking(false);
        NetworkTransport.Shutdown();
        networkTransportStarted = false;

        yield return null;
        NetworkTransport.Init();
        networkTransportStarted = true;

        yield return null;

        StartGame(matchmaking);
    }
    //==============================================================================================================================
    private void StartGame(Matchmaking matchmaking)
    {
        // The client starts NetworkManager aimed at the address it connected back to, and the
        // host starts NetworkManager as host. Any other status throws.
        if (matchmaking.status == Matchmaking.Status.ConnectedAsClient)
        {
            // A null client connection is only logged; the client is started anyway.
            NetworkManager.singleton.networkAddress = matchmaking.connectionAddress;
            NetworkClient client = NetworkManager.singleton.StartClient();

            if (client.connection == null)
            {
                Debug.Log("client.connection was NULL, setting connection ID to 0");
            }
            Debug.Log("Started client");

        }
        else if (matchmaking.status == Matchmaking.Status.ConnectedAsHost)
        {
            NetworkManager.singleton.StartHost();
            Debug.Log("Started host");
        }
        else
        {
            throw new Exception("Matchmaking status error");

        }
    }
    //==============================================================================================================================
    public void StopMatchmaking(bool force)
    {
        // force also stops the poll coroutine; PollNetwork calls this with false because it is
        // that coroutine. Host ids are reset to -1, so a second call removes nothing.
        if (force)
            if (pollCoroutine != null)
                StopCoroutine(pollCoroutine);

        if (clientHostId != -1)
            NetworkTransport.RemoveHost(clientHostId);
        if (serverHostId != -1)
            NetworkTransport.RemoveHost(serverHostId);
        if (NetworkTransport.IsBroadcastDiscoveryRunning())
            NetworkTransport.StopBroadcastDiscovery();

        clientHostId = -1;
        serverHostId = -1;

        gameFound = false;

        Debug.Log("Stopped Wifi matchmaking");
    }
    //==============================================================================================================================
    private static string GetString(byte[] bytes, int size)
    {
        // size bytes become size/2 chars; e.g. 4 bytes give a 2-char string.
        char[] str = new char[size / sizeof(char)];
        Buffer.BlockCopy(bytes, 0, str, 0, size);
        return new string(str);
    }
    //==============================================================================================================================
}
