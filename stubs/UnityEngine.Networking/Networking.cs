// Stand-in for UNET (UnityEngine.Networking) with this process as host, server and client at
// once. A [Command] or [ClientRpc] method is an ordinary method here; the hand-written message
// plumbing (NetworkWriter/Reader, SendCommandInternal, registered delegates) reaches its method
// through the bytes it writes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Imitates UNET inside one process. NetworkHost holds the spawned identities, the connections,
    /// the command and RPC handlers, and the server and client flags that the isServer, isClient
    /// and active properties read. A generated send writes its message with NetworkWriter, and
    /// NetworkHost.Deliver reads it straight back to find the handler and the target behaviour by
    /// netId.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)] public sealed class CommandAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientRpcAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ServerAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Method)] public sealed class ClientAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SyncVarAttribute : Attribute { public string hook; }

    [Serializable]
    public struct NetworkInstanceId
    {
        readonly uint value;
        public NetworkInstanceId(uint value) { this.value = value; }
        public uint Value => value;
        public static bool operator ==(NetworkInstanceId a, NetworkInstanceId b) => a.value == b.value;
        public static bool operator !=(NetworkInstanceId a, NetworkInstanceId b) => a.value != b.value;
        public override bool Equals(object o) => o is NetworkInstanceId n && n.value == value;
        public override int GetHashCode() => (int)value;
        public override string ToString() => value.ToString();
    }

    /// <summary>The in-process host: the spawned objects and the registered command handlers.</summary>
    internal static class NetworkHost
    {
        internal static readonly Dictionary<uint, NetworkIdentity> spawned = new Dictionary<uint, NetworkIdentity>();
        internal static readonly Dictionary<int, KeyValuePair<Type, NetworkBehaviour.CmdDelegate>> handlers = new Dictionary<int, KeyValuePair<Type, NetworkBehaviour.CmdDelegate>>();
        internal static readonly List<NetworkConnection> connections = new List<NetworkConnection>();
        internal static uint nextId;
        internal static bool server, client;

        internal static void Spawn(GameObject obj, NetworkConnection owner)
        {
            NetworkIdentity id = obj.GetComponent<NetworkIdentity>();
            if (id == null || id.netId.Value != 0) return;
            id.id = new NetworkInstanceId(++nextId);
            id.connectionToClient = owner;
            spawned[id.id.Value] = id;
            if (owner != null) owner.owned.Add(obj);
        }

        /// <summary>Reads a message written as UNET writes one and calls the handler it names.</summary>
        internal static void Deliver(NetworkWriter writer)
        {
            NetworkReader reader = new NetworkReader(writer.ToArray());
            reader.ReadInt16();
            reader.ReadInt16();
            int hash = (int)reader.ReadPackedUInt32();
            NetworkInstanceId netId = reader.ReadNetworkId();
            if (!handlers.TryGetValue(hash, out KeyValuePair<Type, NetworkBehaviour.CmdDelegate> h))
            {
                Debug.LogError("Found no receiver for incoming message hash " + hash);
                return;
            }
            GameObject target = ClientScene.FindLocalObject(netId);
            NetworkBehaviour behaviour = target == null ? null : target.GetComponents<NetworkBehaviour>().FirstOrDefault(h.Key.IsInstanceOfType);
            if (behaviour == null)
            {
                Debug.LogWarning("Did not find target for message with netId " + netId);
                return;
            }
            h.Value(behaviour, reader);
        }

        static readonly Dictionary<Type, KeyValuePair<FieldInfo, string>[]> hooks = new Dictionary<Type, KeyValuePair<FieldInfo, string>[]>();
        static readonly Dictionary<KeyValuePair<NetworkBehaviour, FieldInfo>, object> synced = new Dictionary<KeyValuePair<NetworkBehaviour, FieldInfo>, object>();

        /// <summary>The SyncVar hooks, which UNET calls with the new value when a SyncVar changes:
        /// here a change is seen at the end of the frame, on the spawned objects.</summary>
        internal static void SyncHooks()
        {
            foreach (NetworkIdentity id in spawned.Values.ToList())
            {
                if (id == null) continue;
                foreach (NetworkBehaviour b in id.GetComponents<NetworkBehaviour>())
                {
                    if (!hooks.TryGetValue(b.GetType(), out KeyValuePair<FieldInfo, string>[] list))
                        hooks[b.GetType()] = list = b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            .Where(f => !string.IsNullOrEmpty(f.GetCustomAttribute<SyncVarAttribute>()?.hook))
                            .Select(f => new KeyValuePair<FieldInfo, string>(f, f.GetCustomAttribute<SyncVarAttribute>().hook)).ToArray();
                    foreach (KeyValuePair<FieldInfo, string> h in list)
                    {
                        var key = new KeyValuePair<NetworkBehaviour, FieldInfo>(b, h.Key);
                        object now = h.Key.GetValue(b);
                        // Unlike UNET, where on a host the hook runs at the assignment before the
                        // field changes, here the field already holds the new value, a field's
                        // first sight only records it, and a change undone within one frame calls
                        // no hook.
                        if (synced.TryGetValue(key, out object was) && !Equals(was, now)) World.Call(b, h.Value, now);
                        synced[key] = h.Key.GetValue(b);
                    }
                }
            }
        }

        internal static void Clear()
        {
            synced.Clear();
            spawned.Clear();
            connections.Clear();
            server = client = false;
        }
    }

    public class NetworkIdentity : MonoBehaviour
    {
        internal NetworkInstanceId id;
        internal bool localPlayer;
        public bool localPlayerAuthority;

        public NetworkInstanceId netId => id;
        public bool isServer => NetworkHost.server && id.Value != 0;
        public bool isClient => NetworkHost.client && id.Value != 0;
        public bool isLocalPlayer => localPlayer;
        public NetworkConnection connectionToClient { get; internal set; }

        void OnDestroy()
        {
            NetworkHost.spawned.Remove(id.Value);
        }
    }

    public class NetworkBehaviour : MonoBehaviour
    {
        public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

        NetworkIdentity Identity => GetComponent<NetworkIdentity>() ?? GetComponentInParent<NetworkIdentity>();

        public bool isServer => Identity != null && Identity.isServer;
        public bool isClient => Identity != null && Identity.isClient;
        public bool isLocalPlayer => Identity != null && Identity.isLocalPlayer;
        public NetworkInstanceId netId => Identity == null ? default(NetworkInstanceId) : Identity.netId;
        public NetworkConnection connectionToClient => Identity?.connectionToClient;

        public virtual void OnStartLocalPlayer() { }
        public virtual void PreStartClient() { }
        public virtual bool OnSerialize(NetworkWriter writer, bool initialState) => false;
        public virtual void OnDeserialize(NetworkReader reader, bool initialState) { }

        protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            NetworkHost.handlers[cmdHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
        {
            NetworkHost.handlers[cmdHash] = new KeyValuePair<Type, CmdDelegate>(invokeClass, func);
        }

        /// <summary>
        /// Unlike UNET, nothing is sent over a network: the message is handled within this call,
        /// and channelId and cmdName are ignored.
        /// </summary>
        protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName) { NetworkHost.Deliver(writer); }
        protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName) { NetworkHost.Deliver(writer); }
    }

    public class NetworkConnection
    {
        internal readonly List<GameObject> owned = new List<GameObject>();
        internal bool local;
        public int connectionId;

        /// <summary>Ends the connection: the server removes what it owned; the host's own client
        /// hears of it through NetworkManager.OnClientDisconnect.</summary>
        public void Disconnect()
        {
            NetworkHost.connections.Remove(this);
            foreach (GameObject g in owned.ToList()) Object.Destroy(g);
            owned.Clear();
            if (local && NetworkManager.singleton != null)
            {
                NetworkHost.client = false;
                NetworkManager.singleton.OnClientDisconnect(this);
            }
        }
    }

    public static class NetworkServer
    {
        public static bool active => NetworkHost.server;
        public static void Spawn(GameObject obj) { if (active) NetworkHost.Spawn(obj, null); }
        public static void Destroy(GameObject obj) { Object.Destroy(obj); }
        /// <summary>
        /// Only sets the server flag and returns true, unlike UNET, which opens a port.
        /// </summary>
        public static bool Listen(MatchInfo matchInfo, int listenPort)
        {
            NetworkHost.server = true;
            return true;
        }
        public static void Shutdown() { NetworkHost.server = false; }
    }

    public static class NetworkClient
    {
        public static bool active => NetworkHost.client;
    }

    public static class ClientScene
    {
        public static GameObject FindLocalObject(NetworkInstanceId netId) =>
            NetworkHost.spawned.TryGetValue(netId.Value, out NetworkIdentity id) && id != null ? id.gameObject : null;
    }

    public static class NetworkCRC
    {
        internal static readonly Dictionary<string, int> behaviours = new Dictionary<string, int>();
        public static void RegisterBehaviour(string name, int channel) { behaviours[name] = channel; }
    }

    public class NetworkStartPosition : MonoBehaviour { }

    public class NetworkAnimator : MonoBehaviour
    {
        internal readonly HashSet<int> autoSend = new HashSet<int>();
        public void SetParameterAutoSend(int index, bool value) { if (value) autoSend.Add(index); else autoSend.Remove(index); }
    }

    public class NetworkWriter
    {
        readonly MemoryStream stream = new MemoryStream();
        readonly BinaryWriter writer;
        public NetworkWriter() { writer = new BinaryWriter(stream); }
        public void Write(short value) { writer.Write(value); }
        public void Write(NetworkInstanceId value) { WritePackedUInt32(value.Value); }
        /// <summary>
        /// Writes seven bits a byte, low bits first, setting the top bit while more follow (300
        /// gives 0xAC 0x02). UNET's own packed format differs, so only this stub's reader decodes
        /// it.
        /// </summary>
        public void WritePackedUInt32(uint value)
        {
            do
            {
                byte b = (byte)(value & 0x7f);
                value >>= 7;
                writer.Write(value != 0 ? (byte)(b | 0x80) : b);
            } while (value != 0);
        }
        public byte[] ToArray() => stream.ToArray();
    }

    public class NetworkReader
    {
        readonly BinaryReader reader;
        public NetworkReader(byte[] buffer) { reader = new BinaryReader(new MemoryStream(buffer)); }
        public short ReadInt16() => reader.ReadInt16();
        public uint ReadPackedUInt32()
        {
            uint value = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte b = reader.ReadByte();
                value |= (uint)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) return value;
            }
        }
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadPackedUInt32());
    }

    public class NetworkManager : MonoBehaviour
    {
        public static NetworkManager singleton;
        public NetworkMatch matchMaker;
        public MatchInfo matchInfo;

        void Awake()
        {
            if (singleton != null && singleton != this)
            {
                Destroy(gameObject);
                return;
            }
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }

        public void StartMatchMaker()
        {
            if (matchMaker == null) matchMaker = gameObject.AddComponent<NetworkMatch>();
        }

        public void StopMatchMaker()
        {
            if (matchMaker != null) Destroy(matchMaker);
            matchMaker = null;
        }

        /// <summary>
        /// Unlike UNET, this returns no client and neither spawns the scene's networked objects nor
        /// adds a player. StandIn.Network does those.
        /// </summary>
        public void StartHost(MatchInfo info)
        {
            matchInfo = info;
            NetworkHost.server = true;
            NetworkHost.client = true;
            NetworkHost.connections.Add(new NetworkConnection { local = true });
        }

        public void StartClient(MatchInfo info)
        {
            matchInfo = info;
            NetworkHost.client = true;
        }

        public void StopHost()
        {
            StopServer();
            StopClient();
        }

        public void StopServer() { NetworkHost.server = false; }

        public void StopClient()
        {
            NetworkHost.client = false;
            matchInfo = null;
        }

        public static void Shutdown()
        {
            NetworkHost.server = false;
            NetworkHost.client = false;
            singleton = null;
        }

        public virtual void OnClientDisconnect(NetworkConnection conn) { StopClient(); }
    }
}

namespace UnityEngine.Networking.Types
{
    public enum NetworkID : ulong { Invalid = ulong.MaxValue }
}

namespace UnityEngine.Networking.Match
{
    using System.Collections;
    using UnityEngine.Networking.Types;

    public class MatchInfo
    {
        public NetworkID networkId;
        public override string ToString() => "MatchInfo networkId: " + (ulong)networkId;
    }

    public class MatchInfoSnapshot
    {
        public NetworkID networkId;
        public string name;
        public int maxSize, currentSize;
    }

    /// <summary>The matchmaker, kept in this process: matches made here are listed and joined here.
    /// Each answer comes on the next frame, as the service's replies do.</summary>
    public class NetworkMatch : MonoBehaviour
    {
        public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);
        internal static readonly List<MatchInfoSnapshot> matches = new List<MatchInfoSnapshot>();
        // The service's network ids are 64-bit numbers, past the int range.
        static ulong nextId = 5000000000;

        IEnumerator Later(Action answer)
        {
            yield return null;
            answer();
        }

        /// <summary>
        /// Unlike the service, only the name filter and paging apply; the other filter arguments
        /// are ignored.
        /// </summary>
        public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults,
            int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
        {
            List<MatchInfoSnapshot> page = matches.Where(m => m.name.Contains(matchNameFilter))
                .Skip(startPageNumber * resultPageSize).Take(resultPageSize).ToList();
            return StartCoroutine(Later(() => callback(true, "", page)));
        }

        public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress,
            string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            MatchInfoSnapshot m = new MatchInfoSnapshot { networkId = (NetworkID)nextId++, name = matchName, maxSize = (int)matchSize, currentSize = 1 };
            matches.Add(m);
            return StartCoroutine(Later(() => callback(true, "", new MatchInfo { networkId = m.networkId })));
        }

        /// <summary>
        /// The password and addresses are ignored. A join fails only when no listed match has this
        /// id and room, and a success counts one more member.
        /// </summary>
        public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress,
            int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
        {
            MatchInfoSnapshot m = matches.FirstOrDefault(x => x.networkId == netId && x.currentSize < x.maxSize);
            if (m != null) m.currentSize++;
            return StartCoroutine(Later(() => callback(m != null, m == null ? "Match not found" : "", m == null ? null : new MatchInfo { networkId = netId })));
        }
    }
}
