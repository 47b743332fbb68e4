// Stand-in for the game's network layer (Unity.Netcode, Unity.Collections). Named messages go
// through a plain in-process transport: a message for this peer runs its handler at once with the
// sender's id; a message for another client id is kept in CustomMessagingManager.Outbox. A test
// plays another game on the network with ConnectClient, DisconnectClient and Deliver.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Unity.Collections
{
    public enum Allocator { Invalid, None, Temp, TempJob, Persistent }
}

namespace Unity.Netcode
{
    using Unity.Collections;

    public enum NetworkDelivery { Unreliable, UnreliableSequenced, Reliable, ReliableSequenced, ReliableFragmentedSequenced }

    /// <summary>Writes strings (length, then UTF-16 units) and unmanaged values (their bytes) into a buffer of fixed capacity.</summary>
    public sealed class FastBufferWriter : IDisposable
    {
        private readonly byte[] buffer;
        private int position;

        public FastBufferWriter(int size, Allocator allocator, int maxSize = -1) { buffer = new byte[Math.Max(size, maxSize)]; }

        public int Length => position;

        public static unsafe int GetWriteSize<T>() where T : unmanaged => sizeof(T);

        public byte[] ToArray()
        {
            var copy = new byte[position];
            Array.Copy(buffer, copy, position);
            return copy;
        }

        private void Need(int bytes)
        {
            if (position + bytes > buffer.Length) throw new OverflowException("Writing past the end of the buffer");
        }

        public unsafe void WriteValueSafe<T>(in T value) where T : unmanaged
        {
            int size = sizeof(T);
            Need(size);
            fixed (T* p = &value)
            {
                new ReadOnlySpan<byte>(p, size).CopyTo(new Span<byte>(buffer, position, size));
            }
            position += size;
        }

        /// <summary>
        /// The oneByteChars flag is ignored and every character takes two UTF-16 bytes; in Unity's
        /// Netcode, true writes one byte per character.
        /// </summary>
        public void WriteValueSafe(string s, bool oneByteChars = false)
        {
            s ??= "";
            Need(sizeof(uint) + s.Length * 2);
            WriteValueSafe((uint)s.Length);
            byte[] chars = Encoding.Unicode.GetBytes(s);
            Array.Copy(chars, 0, buffer, position, chars.Length);
            position += chars.Length;
        }

        /// <summary>
        /// Does nothing here; Unity's writer frees its native buffer, and the writer must not be
        /// used after that.
        /// </summary>
        public void Dispose() { }
    }

    public sealed class FastBufferReader : IDisposable
    {
        private readonly byte[] buffer;
        private int position;

        public FastBufferReader(byte[] data, Allocator allocator) { buffer = (byte[])data.Clone(); }
        public FastBufferReader(FastBufferWriter writer, Allocator allocator) : this(writer.ToArray(), allocator) { }

        public int Length => buffer.Length;
        public int Position => position;

        /// <summary>True when at least <paramref name="bytes"/> remain to be read.</summary>
        public bool TryBeginRead(int bytes) => position + bytes <= buffer.Length;

        private void Need(int bytes)
        {
            if (!TryBeginRead(bytes)) throw new OverflowException("Reading past the end of the buffer");
        }

        public unsafe void ReadValueSafe<T>(out T value) where T : unmanaged
        {
            int size = sizeof(T);
            Need(size);
            T result = default;
            new ReadOnlySpan<byte>(buffer, position, size).CopyTo(new Span<byte>(&result, size));
            position += size;
            value = result;
        }

        /// <summary>
        /// As in the writer, oneByteChars is ignored, so strings are always read as two bytes per
        /// character.
        /// </summary>
        public void ReadValueSafe(out string s, bool oneByteChars = false)
        {
            ReadValueSafe(out uint length);
            Need(checked((int)length * 2));
            s = Encoding.Unicode.GetString(buffer, position, (int)length * 2);
            position += (int)length * 2;
        }

        public void Dispose() { }
    }

    /// <summary>A message sent to a peer that is not this one.</summary>
    public sealed class SentMessage
    {
        public string Name;
        public ulong ToClientId;
        public byte[] Payload;
        public FastBufferReader Reader() => new FastBufferReader(Payload, Allocator.Temp);
    }

    public class CustomMessagingManager
    {
        public delegate void HandleNamedMessageDelegate(ulong senderClientId, FastBufferReader messagePayload);

        private readonly NetworkManager manager;
        private readonly Dictionary<string, HandleNamedMessageDelegate> handlers = new Dictionary<string, HandleNamedMessageDelegate>();

        /// <summary>Messages for other peers, in the order sent.</summary>
        public readonly List<SentMessage> Outbox = new List<SentMessage>();

        internal CustomMessagingManager(NetworkManager manager) { this.manager = manager; }

        public void RegisterNamedMessageHandler(string name, HandleNamedMessageDelegate callback) => handlers[name] = callback;
        public void UnregisterNamedMessageHandler(string name) => handlers.Remove(name);
        public bool HasHandler(string name) => handlers.ContainsKey(name);

        public void SendNamedMessage(string messageName, ulong clientId, FastBufferWriter messageStream, NetworkDelivery networkDelivery = NetworkDelivery.ReliableSequenced)
        {
            if (!manager.IsListening) return;
            if (clientId == manager.LocalClientId) Deliver(messageName, manager.LocalClientId, messageStream.ToArray());
            else Outbox.Add(new SentMessage { Name = messageName, ToClientId = clientId, Payload = messageStream.ToArray() });
        }

        /// <summary>Only the server sends to all: every connected client, this host included.</summary>
        public void SendNamedMessageToAll(string messageName, FastBufferWriter messageStream, NetworkDelivery networkDelivery = NetworkDelivery.ReliableSequenced)
        {
            if (!manager.IsListening || !manager.IsServer) return;
            foreach (ulong clientId in manager.ConnectedClientsIds.ToArray()) SendNamedMessage(messageName, clientId, messageStream, networkDelivery);
        }

        /// <summary>A named message arriving at this peer from <paramref name="senderClientId"/>; false when nothing handles it.</summary>
        public bool Deliver(string messageName, ulong senderClientId, byte[] payload)
        {
            if (!handlers.TryGetValue(messageName, out HandleNamedMessageDelegate handler)) return false;
            using var reader = new FastBufferReader(payload, Allocator.Temp);
            handler(senderClientId, reader);
            return true;
        }
    }

    public class NetworkSpawnManager
    {
        public Dictionary<ulong, NetworkObject> SpawnedObjects { get; } = new Dictionary<ulong, NetworkObject>();
    }

    /// <summary>A session on this machine: StartHost or StartClient, then Shutdown.</summary>
    public class NetworkManager : MonoBehaviour
    {
        public const ulong ServerClientId = 0;
        private static ulong nextObjectId = 1;

        public static NetworkManager Singleton { get; private set; }

        public bool IsListening { get; private set; }
        public bool IsServer { get; private set; }
        public bool IsHost { get; private set; }
        public bool IsClient { get; private set; }
        public bool IsConnectedClient { get; private set; }
        public ulong LocalClientId { get; private set; }
        public List<ulong> ConnectedClientsIds { get; } = new List<ulong>();
        public CustomMessagingManager CustomMessagingManager { get; private set; }
        public NetworkSpawnManager SpawnManager { get; } = new NetworkSpawnManager();

        public event Action<ulong> OnClientConnectedCallback;
        public event Action<ulong> OnClientDisconnectCallback;

        private void Awake()
        {
            Singleton = this;
            CustomMessagingManager = new CustomMessagingManager(this);
        }

        private void OnDestroy()
        {
            if (Singleton == this) Singleton = null;
        }

        public bool StartHost()
        {
            IsListening = IsServer = IsHost = IsClient = IsConnectedClient = true;
            LocalClientId = ServerClientId;
            ConnectedClientsIds.Clear();
            ConnectedClientsIds.Add(ServerClientId);
            OnClientConnectedCallback?.Invoke(ServerClientId);
            return true;
        }

        /// <summary>A client session, already connected to the server under <paramref name="clientId"/>.</summary>
        public bool StartClient(ulong clientId)
        {
            // Unity's StartClient takes no id, connects asynchronously and gets its id from the
            // server; this stub is connected at once under the given id.
            IsListening = IsClient = IsConnectedClient = true;
            IsServer = IsHost = false;
            LocalClientId = clientId;
            ConnectedClientsIds.Clear();
            OnClientConnectedCallback?.Invoke(clientId);
            return true;
        }

        /// <summary>Another game joins this host's session.</summary>
        public void ConnectClient(ulong clientId)
        {
            if (!ConnectedClientsIds.Contains(clientId)) ConnectedClientsIds.Add(clientId);
            OnClientConnectedCallback?.Invoke(clientId);
        }

        public void DisconnectClient(ulong clientId)
        {
            ConnectedClientsIds.Remove(clientId);
            OnClientDisconnectCallback?.Invoke(clientId);
        }

        public void Shutdown(bool discardMessageQueue = false)
        {
            IsListening = IsServer = IsHost = IsClient = IsConnectedClient = false;
            ConnectedClientsIds.Clear();
            CustomMessagingManager.Outbox.Clear();
        }

        /// <summary>Spawns a network object: it gets the next id and is listed in SpawnManager.SpawnedObjects.</summary>
        public void Spawn(NetworkObject networkObject)
        {
            networkObject.NetworkObjectId = nextObjectId++;
            networkObject.IsSpawned = true;
            networkObject.NetworkManager = this;
            SpawnManager.SpawnedObjects[networkObject.NetworkObjectId] = networkObject;
        }
    }

    public class NetworkObject : MonoBehaviour
    {
        public ulong NetworkObjectId { get; internal set; }
        public bool IsSpawned { get; internal set; }
        public ulong OwnerClientId { get; set; }
        public NetworkManager NetworkManager { get; internal set; }
    }

    /// <summary>Reads its state from the NetworkObject on its game object.</summary>
    public class NetworkBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Looks only on this game object; Unity's NetworkBehaviour also finds a NetworkObject on a
        /// parent.
        /// </summary>
        public NetworkObject NetworkObject => GetComponent<NetworkObject>();
        public NetworkManager NetworkManager => NetworkObject?.NetworkManager ?? NetworkManager.Singleton;
        public bool IsSpawned => NetworkObject != null && NetworkObject.IsSpawned;
        public ulong NetworkObjectId => NetworkObject != null ? NetworkObject.NetworkObjectId : 0;
        public ulong OwnerClientId => NetworkObject != null ? NetworkObject.OwnerClientId : 0;
        public bool IsOwner => NetworkManager != null && NetworkManager.IsListening && OwnerClientId == NetworkManager.LocalClientId;
        public bool IsServer => NetworkManager != null && NetworkManager.IsServer;
        public bool IsHost => NetworkManager != null && NetworkManager.IsHost;
        public bool IsClient => NetworkManager != null && NetworkManager.IsClient;
    }
}
