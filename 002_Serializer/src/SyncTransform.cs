/*
 * Keeps a networked object and its 2D physics bodies in step between the host and its clients.
 * When the object spawns, the host captures each body's position, rotation and velocities into
 * startTransformList, and OnSerialize sends that list with the spawn message so clients start in
 * the same pose. After that, the host packs the state into parallel float arrays once every
 * transmitInterval of real time and sends them through one of two client RPCs. Clients set body
 * velocities at once and ease position and rotation toward the new state in LerpPosition. Every
 * array is indexed by the children list, so host and clients must build that list in the same
 * order.
 */
using System.Collections.Generic;
using Unity;
using UnityEngine.Networking;
using UnityEngine;

[NetworkSettings(channel=2)]
public partial class SyncTransform : NetworkBehaviour
{
    /// <summary>The player whose car this is; 0 for objects of no player (balls, rocks).</summary>
    public int playerNumber;
    /// <summary>The z rotation the object had on the host when it was spawned.</summary>
    public float originalRotation;

    /// <summary>How often, in real seconds, the host sends the bodies' state.</summary>
    public float transmitInterval = 0.1f;
    /// <summary>Whether the angular velocities travel too (a sixth array).</summary>
    public bool syncAngularVelocities = true;

    /// <summary>The start state of every body, sent with the object's spawn.</summary>
    public MySyncList startTransformList = new MySyncList();

    /// <summary>This object's bodies, itself first, in hierarchy order (the same on every peer).</summary>
    protected List<GameObject> children = new List<GameObject>();
    /// <summary>
    /// State captured in Start, which also serves as both ends of interpolation until the first
    /// update arrives.
    /// </summary>
    protected TransformInfo[] startTransforms;
    protected MyNetworkManager networkManager;

    /// <summary>
    /// The real time at or after which the host sends next; it starts at zero, so the host's first
    /// Update sends at once.
    /// </summary>
    private float _nextTransmitTime;
    /// <summary>
    /// The two poses a client interpolates between: the local pose when the last state arrived, and
    /// that received state.
    /// </summary>
    private TransformInfo[] _fromTransforms;
    private TransformInfo[] _toTransforms;
    /// <summary>
    /// The realtimeSinceStartup at which the last state arrived; LerpPosition measures progress
    /// from this moment.
    /// </summary>
    private float _receivedTime;

    /// <summary>
    /// Ids under which the two RPCs are registered and which CallRpc writes into each message; the
    /// sender and receiver must agree on them.
    /// </summary>
    static int kRpcRpcSetTransforms;
    static int kRpcRpcSetTransformsAndAngularVelocities;

    static SyncTransform()
    {
        kRpcRpcSetTransforms = -1017286624;
        // Maps each id to its Invoke handler, so an incoming RPC message carrying that id is read
        // by the matching method.
        RegisterRpcDelegate(typeof(SyncTransform), kRpcRpcSetTransforms, InvokeRpcRpcSetTransforms);
        kRpcRpcSetTransformsAndAngularVelocities = 1475903587;
        RegisterRpcDelegate(typeof(SyncTransform), kRpcRpcSetTransformsAndAngularVelocities, InvokeRpcRpcSetTransformsAndAngularVelocities);
        NetworkCRC.RegisterBehaviour("SyncTransform", 2);
    }

    /// <summary>The generated setter of the synced originalRotation.</summary>
    public float NetworkoriginalRotation
    {
        get { return originalRotation; }
        set { originalRotation = value; }
    }

    protected virtual void Awake()
    {
        // The as cast leaves networkManager null if the singleton is not a MyNetworkManager.
        networkManager = NetworkManager.singleton as MyNetworkManager;
        // GetComponentsInChildren lists this object's own body first if it has one, then the
        // descendants in hierarchy order.
        foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
        {
            children.Add(body.gameObject);
        }
        // With no Rigidbody2D at all, the object itself is the only entry, so position and
        // rotation still sync while its velocities stay zero.
        if (children.Count == 0)
        {
            children.Add(gameObject);
        }
    }

    /// <summary>
    /// The host records the start state for the spawn message; a client starts from what it
    /// received, turned to the host's original rotation.
    /// </summary>
    protected virtual void Start()
    {
        if (isServer)
        {
            startTransforms = ReadTransforms();
            // Clearing first stops a repeated Start from appending a second copy of the state.
            startTransformList.Clear();
            startTransformList.AddRange(startTransforms);
        }
        else
        {
            // The object is turned to the host's spawn rotation before any fallback read below
            // takes the local pose.
            transform.rotation = Quaternion.Euler(0, 0, originalRotation);
            // The received list is used only when it has one entry per local body; otherwise the
            // local pose is used, so no index runs past either side.
            startTransforms = startTransformList.Count == children.Count ? startTransformList.ToArray() : ReadTransforms();
            CarBehavior car = GetComponent<CarBehavior>();
            if (car != null && playerNumber > 0)
            {
                car.SetPlayer(playerNumber);
            }
        }
        _fromTransforms = startTransforms;
        _toTransforms = startTransforms;
    }

    protected virtual void Update()
    {
        if (isServer)
        {
            // Real time is used so the send rate is independent of frame rate; with 0.1 the host
            // sends about ten times per second, at most once per frame.
            float now = Time.realtimeSinceStartup;
            if (now >= _nextTransmitTime)
            {
                // Scheduling from now rather than from the previous deadline means a slow frame
                // never causes a burst of catch-up sends.
                _nextTransmitTime = now + transmitInterval;
                TransmitTransforms();
            }
        }
        else if (NetworkClient.active)
        {
            // Only a pure client interpolates; the host's bodies are driven by its own physics.
            LerpPosition();
        }
    }

    protected TransformInfo[] ReadTransforms()
    {
        // Entries are structs, so a body without a Rigidbody2D keeps zero velocity and angular
        // velocity.
        var result = new TransformInfo[children.Count];
        for (int i = 0; i < children.Count; i++)
        {
            Rigidbody2D body = children[i].GetComponent<Rigidbody2D>();
            result[i].position = children[i].transform.position;
            // Only the z Euler angle, in degrees, is kept, which is the whole rotation of a 2D
            // body.
            result[i].rotation = children[i].transform.eulerAngles.z;
            if (body != null)
            {
                result[i].velocity = body.velocity;
                result[i].angularVelocity = body.angularVelocity;
            }
        }
        return result;
    }

    [Server]
    private void TransmitTransforms()
    {
        TransformInfo[] state = ReadTransforms();
        int n = state.Length;
        // The RPC parameters are flat float arrays, so each vector is split into x and y arrays;
        // index i in every array describes children[i].
        float[] positionsX = new float[n], positionsY = new float[n], rotations = new float[n];
        float[] velocitiesX = new float[n], velocitiesY = new float[n], angularVelocities = new float[n];
        for (int i = 0; i < n; i++)
        {
            positionsX[i] = state[i].position.x;
            positionsY[i] = state[i].position.y;
            rotations[i] = state[i].rotation;
            velocitiesX[i] = state[i].velocity.x;
            velocitiesY[i] = state[i].velocity.y;
            angularVelocities[i] = state[i].angularVelocity;
        }
        // The six-array RPC also carries angular velocities; the five-array one leaves clients'
        // angular velocities to their own physics.
        if (syncAngularVelocities)
        {
            CallRpcSetTransformsAndAngularVelocities(positionsX, positionsY, rotations, velocitiesX, velocitiesY, angularVelocities);
        }
        else
        {
            CallRpcSetTransforms(positionsX, positionsY, rotations, velocitiesX, velocitiesY);
        }
    }

    /// <summary>
    /// Moves the bodies from where they were when the last state came to that state, over one
    /// transmit interval.
    /// </summary>
    protected virtual void LerpPosition()
    {
        if (_toTransforms == null)
        {
            return;
        }
        // Progress through one interval: with an interval of 0.1, 0.05 s after arrival gives t =
        // 0.5, which is halfway; from 0.1 s on, t is clamped to 1 and the body stays at the
        // target.
        float t = Mathf.Clamp01((Time.realtimeSinceStartup - _receivedTime) / transmitInterval);
        for (int i = 0; i < children.Count && i < _toTransforms.Length; i++)
        {
            children[i].transform.position = Vector2.Lerp(_fromTransforms[i].position, _toTransforms[i].position, t);
            // Slerp takes the short way round, so going from 350 to 10 degrees turns the body 20
            // degrees rather than 340.
            children[i].transform.rotation = Quaternion.Slerp(Quaternion.Euler(0, 0, _fromTransforms[i].rotation), Quaternion.Euler(0, 0, _toTransforms[i].rotation), t);
        }
    }

    /// <summary>
    /// A client takes the host's state; the host owns the physics and ignores it.
    /// </summary>
    protected virtual void SetTransforms(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY)
    {
        if (isServer)
        {
            return;
        }
        // Starting from the current local pose, not the previous target, avoids a jump when an
        // update arrives before the last one was reached.
        _fromTransforms = ReadTransforms();
        _toTransforms = new TransformInfo[children.Count];
        for (int i = 0; i < children.Count && i < positionsX.Length; i++)
        {
            _toTransforms[i].position = new Vector2(positionsX[i], positionsY[i]);
            _toTransforms[i].rotation = rotations[i];
            _toTransforms[i].velocity = new Vector2(velocitiesX[i], velocitiesY[i]);
            Rigidbody2D body = children[i].GetComponent<Rigidbody2D>();
            if (body != null)
            {
                // Velocity is applied at once so the physics keeps the body moving between
                // updates, while position and rotation are eased.
                body.velocity = _toTransforms[i].velocity;
            }
        }
        _receivedTime = Time.realtimeSinceStartup;
    }

    [ClientRpc]
    void RpcSetTransforms(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY)
    {
        SetTransforms(positionsX, positionsY, rotations, velocitiesX, velocitiesY);
    }

    [ClientRpc]
    void RpcSetTransformsAndAngularVelocities(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY, float[] angularVelocities)
    {
        SetTransforms(positionsX, positionsY, rotations, velocitiesX, velocitiesY);
        // A host that is also a client receives this RPC too; the return in SetTransforms only
        // leaves that method, so this check keeps the host's angular velocities unchanged.
        if (isServer)
        {
            return;
        }
        for (int i = 0; i < children.Count && i < angularVelocities.Length; i++)
        {
            Rigidbody2D body = children[i].GetComponent<Rigidbody2D>();
            if (body != null)
            {
                body.angularVelocity = angularVelocities[i];
            }
        }
    }

    void UNetVersion() { }

    protected static void InvokeRpcRpcSetTransforms(NetworkBehaviour obj, NetworkReader reader)
    {
        // Handlers act only where a client is active, and they read the arrays in the same order
        // the CallRpc methods write them.
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcSetTransforms called on server.");
            return;
        }
        ((SyncTransform)obj).RpcSetTransforms(GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader));
    }

    protected static void InvokeRpcRpcSetTransformsAndAngularVelocities(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            UnityEngine.Debug.LogError("RPC RpcSetTransformsAndAngularVelocities called on server.");
            return;
        }
        ((SyncTransform)obj).RpcSetTransformsAndAngularVelocities(GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader), GeneratedNetworkCode._ReadArraySingle_None(reader));
    }

    public void CallRpcSetTransforms(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY)
    {
        if (!NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcSetTransforms called on client.");
            return;
        }
        // Message layout: a short zero, the Rpc message type, the RPC id, and the object's netId,
        // followed by the arrays in parameter order.
        NetworkWriter rpcWriter = new NetworkWriter();
        rpcWriter.Write((short)0);
        rpcWriter.Write((short)MsgType.Rpc);
        rpcWriter.WritePackedUInt32((uint)kRpcRpcSetTransforms);
        rpcWriter.Write(GetComponent<NetworkIdentity>().netId);
        GeneratedNetworkCode._WriteArraySingle_None(rpcWriter, positionsX);
        GeneratedNetworkCode._WriteArraySingle_None_1(rpcWriter, positionsY);
        GeneratedNetworkCode._WriteArraySingle_None_2(rpcWriter, rotations);
        GeneratedNetworkCode._WriteArraySingle_None_3(rpcWriter, velocitiesX);
        GeneratedNetworkCode._WriteArraySingle_None_4(rpcWriter, velocitiesY);
        // Sent on channel 2, the same channel as GetNetworkChannel and the NetworkSettings
        // attribute.
        SendRPCInternal(rpcWriter, 2, "RpcSetTransforms");
    }

    public void CallRpcSetTransformsAndAngularVelocities(float[] positionsX, float[] positionsY, float[] rotations, float[] velocitiesX, float[] velocitiesY, float[] angularVelocities)
    {
        if (!NetworkServer.active)
        {
            UnityEngine.Debug.LogError("RPC Function RpcSetTransformsAndAngularVelocities called on client.");
            return;
        }
        NetworkWriter rpcWriter = new NetworkWriter();
        rpcWriter.Write((short)0);
        rpcWriter.Write((short)MsgType.Rpc);
        rpcWriter.WritePackedUInt32((uint)kRpcRpcSetTransformsAndAngularVelocities);
        rpcWriter.Write(GetComponent<NetworkIdentity>().netId);
        GeneratedNetworkCode._WriteArraySingle_None_5(rpcWriter, positionsX);
        GeneratedNetworkCode._WriteArraySingle_None_6(rpcWriter, positionsY);
        GeneratedNetworkCode._WriteArraySingle_None_7(rpcWriter, rotations);
        GeneratedNetworkCode._WriteArraySingle_None_8(rpcWriter, velocitiesX);
        GeneratedNetworkCode._WriteArraySingle_None_9(rpcWriter, velocitiesY);
        GeneratedNetworkCode._WriteArraySingle_None_10(rpcWriter, angularVelocities);
        SendRPCInternal(rpcWriter, 2, "RpcSetTransformsAndAngularVelocities");
    }

    public override int GetNetworkChannel()
    {
        return 2;
    }

    /// <summary>
    /// The spawn message carries the player number, the original rotation and the start state.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // Data is written only for the full initial state; returning false for later updates means
        // playerNumber, originalRotation and the start state travel only at spawn.
        if (!forceAll)
        {
            return false;
        }
        writer.WritePackedUInt32((uint)playerNumber);
        writer.Write(originalRotation);
        GeneratedNetworkCode._WriteStructMySyncList_SyncTransform(writer, startTransformList);
        return true;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (!initialState)
        {
            return;
        }
        // Fields are read in the same order OnSerialize writes them; any change to one side must
        // be made to the other.
        playerNumber = (int)reader.ReadPackedUInt32();
        originalRotation = reader.ReadSingle();
        GeneratedNetworkCode._ReadStructMySyncList_SyncTransform(reader, startTransformList);
    }

    /// <summary>
    /// Each element is written as position, velocity, rotation, then angular velocity, and
    /// DeserializeItem reads the fields in that order.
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
            TransformInfo item = new TransformInfo();
            item.position = reader.ReadVector2();
            item.velocity = reader.ReadVector3();
            item.rotation = reader.ReadSingle();
            item.angularVelocity = reader.ReadSingle();
            return item;
        }
    }
}
