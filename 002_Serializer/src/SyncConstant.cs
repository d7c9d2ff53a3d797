/*
 * Streams one object's Z rotation from the server to clients through an RPC. On the server, Update
 * sends the observable's Euler Z angle at most once every 0.1 s. Each client receives it through
 * the handler registered in the static constructor and applies it as a Z-only rotation. Regular
 * state serialization writes nothing, so the RPC is the only path for this data.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

[NetworkSettings(channel = 2)]
public class SyncConstant : NetworkBehaviour
{
    public GameObject observable;
    float syncInterval = 0.1f;
    float nextTransmitTime;
    float networkRotation;
    static int kRpcRpcTransmitData;

    /// <summary>
    /// Runs once for the type before first use, registering InvokeRpcRpcTransmitData under the id
    /// kRpcRpcTransmitData.
    /// </summary>
    static SyncConstant()
    {
        kRpcRpcTransmitData = -1392731985;
        RegisterRpcDelegate(typeof(SyncConstant), kRpcRpcTransmitData, InvokeRpcRpcTransmitData);
        NetworkCRC.RegisterBehaviour("SyncConstant", 2);
    }

    void Update()
    {
        if (NetworkServer.active)
        {
            TransmitData();
        }
    }

    [Server]
    void TransmitData()
    {
        if (!NetworkServer.active) { UnityEngine.Debug.LogWarning("[Server] function 'System.Void SyncConstant::TransmitData()' called on client"); return; }
        float now = Time.realtimeSinceStartup;
        // Throttles sending: with frames at 0.02, 0.07 and 0.13 s, the first sends and sets the
        // next time to 0.12, the second is skipped and the third sends.
        if (now > nextTransmitTime)
        {
            nextTransmitTime = now + syncInterval;
            CallRpcTransmitData(observable.transform.eulerAngles.z);
            Debug.Log("Sending rotation:" + observable.transform.eulerAngles.z + " at:" + now);
        }
    }

    [ClientRpc]
    void RpcTransmitData(float rotation)
    {
        // A host is also a server, so it skips this and keeps its own rotation.
        if (!NetworkServer.active && observable != null)
        {
            observable.transform.rotation = Quaternion.Euler(0, 0, rotation);
            Debug.Log("receiving rotation:" + observable.transform.rotation.z  + " at:" + Time.realtimeSinceStartup);
        }
    }
    void UNetVersion() { }

    protected static void InvokeRpcRpcTransmitData(NetworkBehaviour obj, NetworkReader reader)
    {
        // Only client-side code applies the received rotation; anywhere else the call is logged
        // and dropped.
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcTransmitData called on server.");
            return;
        }
        ((SyncConstant)obj).RpcTransmitData(reader.ReadSingle());
    }

    public void CallRpcTransmitData(float rotation)
    {
        if (!NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcTransmitData called on client.");
            return;
        }
        // Writes two shorts, the packed RPC id, the object's netId, then the float; the receiving
        // handler reads exactly one float, so both sides must stay in step.
        NetworkWriter rpcWriter = new NetworkWriter();
        rpcWriter.Write((short)0);
        rpcWriter.Write((short)MsgType.Rpc);
        rpcWriter.WritePackedUInt32((uint)kRpcRpcTransmitData);
        rpcWriter.Write(GetComponent<NetworkIdentity>().netId);
        rpcWriter.Write(rotation);
        // Sent on channel 0, as passed here.
        SendRPCInternal(rpcWriter, 0, "RpcTransmitData");
    }

    public override int GetNetworkChannel()
    {
        return 2;
    }
	override public bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		// Reports no change, so no state-sync data is written.
		bool serializedSomething = false;
		return serializedSomething;
	}
	override public void OnDeserialize (NetworkReader reader, bool initialState)
	{
	}
}
