using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The network player of a LAN match, one per peer, created by MyNetworkManager in the "Game"
/// scene. The host tells each client what the next round holds; the client answers when it is
/// ready for the cars.
/// </summary>
[NetworkSettings(channel = 0)]
public class Multiplayer : NetworkBehaviour
{
    /// <summary>Raised on a client when the host starts the sudden-death countdown (seconds left).</summary>
    public static event Action<int> StartSuddenDeathTimer = delegate { };

    /// <summary>Set once this player's scene has started.</summary>
    public bool isInitialized;
    /// <summary>Set when this player has prepared the round and can take the cars.</summary>
    public bool readyForCars;
    /// <summary>Set when this player wants the next match.</summary>
    public bool readyToPlay;

    static int kRpcRpcPrepareClientForRound;
    static int kRpcRpcStartSuddenDeathTimer;

    static Multiplayer()
    {
        kRpcRpcPrepareClientForRound = 1203713245;
        RegisterRpcDelegate(typeof(Multiplayer), kRpcRpcPrepareClientForRound, InvokeRpcRpcPrepareClientForRound);
        kRpcRpcStartSuddenDeathTimer = -573210937;
        RegisterRpcDelegate(typeof(Multiplayer), kRpcRpcStartSuddenDeathTimer, InvokeRpcRpcStartSuddenDeathTimer);
        NetworkCRC.RegisterBehaviour("Multiplayer", 0);
    }

    private void Start()
    {
        isInitialized = true;
    }

    /// <summary>
    /// On a client: takes the round's level, cars and helmets into the match settings, loads a new
    /// level and clears the score when asked, and reports ready for the cars. The host already has all this.
    /// </summary>
    [ClientRpc]
    void RpcPrepareClientForRound(int levelId, bool loadNewLevel, int p1Car, int p2Car, int p1Helmet, int p2Helmet, bool resetScore)
    {
        if (!NetworkServer.active)
        {
            GameManager.MatchSettings settings = SingletonBase<GameManager>.Instance.matchSettings;
            settings.level = levelId;
            settings.p1Car = p1Car;
            settings.p2Car = p2Car;
            settings.p1Helmet = p1Helmet;
            settings.p2Helmet = p2Helmet;
            if (loadNewLevel)
            {
                MultiplayerFootballScene scene = FindObjectOfType<MultiplayerFootballScene>();
                if (scene != null)
                {
                    scene.ClientLoadNewLevel();
                }
            }
            if (resetScore)
            {
                SingletonBase<GameManager>.Instance.footballScore1 = 0;
                SingletonBase<GameManager>.Instance.footballScore2 = 0;
            }
        }
        readyForCars = true;
    }

    [ClientRpc]
    void RpcStartSuddenDeathTimer(int timer)
    {
        if (!NetworkServer.active)
        {
            StartSuddenDeathTimer(timer);
        }
    }

    void UNetVersion() { }

    protected static void InvokeRpcRpcPrepareClientForRound(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcPrepareClientForRound called on server.");
            return;
        }
        ((Multiplayer)obj).RpcPrepareClientForRound((int)reader.ReadPackedUInt32(), reader.ReadPackedUInt32() != 0, (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadPackedUInt32() != 0);
    }

    protected static void InvokeRpcRpcStartSuddenDeathTimer(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcStartSuddenDeathTimer called on server.");
            return;
        }
        ((Multiplayer)obj).RpcStartSuddenDeathTimer((int)reader.ReadPackedUInt32());
    }

    public void CallRpcPrepareClientForRound(int levelId, bool loadNewLevel, int p1Car, int p2Car, int p1Helmet, int p2Helmet, bool resetScore)
    {
        if (!NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcPrepareClientForRound called on client.");
            return;
        }
        NetworkWriter rpcWriter = new NetworkWriter();
        rpcWriter.Write((short)0);
        rpcWriter.Write((short)MsgType.Rpc);
        rpcWriter.WritePackedUInt32((uint)kRpcRpcPrepareClientForRound);
        rpcWriter.Write(GetComponent<NetworkIdentity>().netId);
        rpcWriter.WritePackedUInt32((uint)levelId);
        rpcWriter.WritePackedUInt32(loadNewLevel ? 1u : 0u);
        rpcWriter.WritePackedUInt32((uint)p1Car);
        rpcWriter.WritePackedUInt32((uint)p2Car);
        rpcWriter.WritePackedUInt32((uint)p1Helmet);
        rpcWriter.WritePackedUInt32((uint)p2Helmet);
        rpcWriter.WritePackedUInt32(resetScore ? 1u : 0u);
        SendRPCInternal(rpcWriter, 0, "RpcPrepareClientForRound");
    }

    public void CallRpcStartSuddenDeathTimer(int timer)
    {
        if (!NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcStartSuddenDeathTimer called on client.");
            return;
        }
        NetworkWriter rpcWriter = new NetworkWriter();
        rpcWriter.Write((short)0);
        rpcWriter.Write((short)MsgType.Rpc);
        rpcWriter.WritePackedUInt32((uint)kRpcRpcStartSuddenDeathTimer);
        rpcWriter.Write(GetComponent<NetworkIdentity>().netId);
        rpcWriter.WritePackedUInt32((uint)timer);
        SendRPCInternal(rpcWriter, 0, "RpcStartSuddenDeathTimer");
    }
}
