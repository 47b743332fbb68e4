/*
 * Shares titles across the session through two named messages, with the server as the only source
 * of updates. A client sends its selection with LL_TitleSubmit; the server stores it under the
 * sending client's id and broadcasts LL_TitleUpdate carrying that id and title. Clients accept
 * updates only from the server id. On connection the local peer submits its own title and the
 * server sends its whole map to the new client. Initialize ties registration to one NetworkManager
 * and Shutdown undoes it, also starting and stopping EnemyCombatNetworkSync.
 */
using LethalLegends.Network;
using Unity.Collections;
using Unity.Netcode;

namespace LethalLegends.Titles;

public static class TitleNetworkSync
{
    private const string SubmitMessage = "LL_TitleSubmit";
    private const string UpdateMessage = "LL_TitleUpdate";
    /// <summary>
    /// Received titles longer than this are dropped instead of stored.
    /// </summary>
    private const int MaxTitleLength = 128;
    private const int BufferSize = 2048;

    private static NetworkManager? registeredManager;

    public static void Initialize(NetworkManager manager)
    {
        // Registering twice for the same manager would add the callbacks twice, so a repeat call
        // does nothing.
        if (registeredManager == manager)
        {
            return;
        }

        // A different manager first has the old one's handlers, callbacks and stored titles
        // removed.
        Shutdown();

        registeredManager = manager;

        EnemyCombatNetworkSync.Initialize(manager);

        manager.CustomMessagingManager.RegisterNamedMessageHandler(
            SubmitMessage,
            OnTitleSubmit
        );

        manager.CustomMessagingManager.RegisterNamedMessageHandler(
            UpdateMessage,
            OnTitleUpdate
        );

        manager.OnClientConnectedCallback += OnClientConnected;
        manager.OnClientDisconnectCallback += OnClientDisconnected;

        LethalLegendsPlugin.Log.LogInfo(
            "Synchronisation des titres enregistrée !"
        );
    }

    public static void SendLocalTitle()
    {
        NetworkManager? manager = registeredManager;

        if (manager == null || !manager.IsListening)
        {
            return;
        }

        string title = TitleManager.GetSelectedTitle();

        // The host records and broadcasts its title directly instead of sending a submit message
        // to itself.
        if (manager.IsServer)
        {
            TitleNetworkManager.SetPlayerTitle(
                manager.LocalClientId,
                title
            );

            BroadcastTitle(manager.LocalClientId, title);
            return;
        }

        using var writer = new FastBufferWriter(
            BufferSize,
            Allocator.Temp
        );

        writer.WriteValueSafe(title);

        manager.CustomMessagingManager.SendNamedMessage(
            SubmitMessage,
            NetworkManager.ServerClientId,
            writer,
            NetworkDelivery.ReliableSequenced
        );
    }

    private static void OnTitleSubmit(
        ulong senderClientId,
        FastBufferReader reader
    )
    {
        NetworkManager? manager = registeredManager;

        if (manager == null || !manager.IsServer)
        {
            return;
        }

        // The title is stored under senderClientId from the transport, not under an id from the
        // payload, so a submission only sets the sender's own entry.
        reader.ReadValueSafe(out string title);

        if (title.Length > MaxTitleLength)
        {
            return;
        }

        TitleNetworkManager.SetPlayerTitle(
            senderClientId,
            title
        );

        // Relays the accepted title to every client so all displays agree.
        BroadcastTitle(senderClientId, title);
    }

    private static void BroadcastTitle(
        ulong playerId,
        string title
    )
    {
        NetworkManager? manager = registeredManager;

        if (manager == null || !manager.IsServer)
        {
            return;
        }

        using var writer = new FastBufferWriter(
            BufferSize,
            Allocator.Temp
        );

        writer.WriteValueSafe(playerId);
        writer.WriteValueSafe(title);

        manager.CustomMessagingManager.SendNamedMessageToAll(
            UpdateMessage,
            writer,
            NetworkDelivery.ReliableSequenced
        );
    }

    private static void OnTitleUpdate(
        ulong senderClientId,
        FastBufferReader reader
    )
    {
        if (registeredManager == null)
        {
            return;
        }

        // Updates that do not come from the server are ignored.
        if (senderClientId != NetworkManager.ServerClientId)
        {
            return;
        }

        // Fields are read in the order BroadcastTitle writes them: player id, then title.
        reader.ReadValueSafe(out ulong playerId);
        reader.ReadValueSafe(out string title);

        if (title.Length > MaxTitleLength)
        {
            return;
        }

        TitleNetworkManager.SetPlayerTitle(
            playerId,
            title
        );
    }

    private static void OnClientConnected(ulong clientId)
    {
        NetworkManager? manager = registeredManager;

        if (manager == null)
        {
            return;
        }

        // When the local peer itself connects, it submits its current title; on a host this
        // records and broadcasts it.
        if (clientId == manager.LocalClientId)
        {
            SendLocalTitle();
        }

        if (!manager.IsServer)
        {
            return;
        }

        // Each stored title goes to the new client alone, one message per player, using the same
        // layout as a broadcast.
        foreach (var entry in TitleNetworkManager.GetAllPlayerTitles())
        {
            using var writer = new FastBufferWriter(
                BufferSize,
                Allocator.Temp
            );

            writer.WriteValueSafe(entry.Key);
            writer.WriteValueSafe(entry.Value);

            manager.CustomMessagingManager.SendNamedMessage(
                UpdateMessage,
                clientId,
                writer,
                NetworkDelivery.ReliableSequenced
            );
        }
    }

    private static void OnClientDisconnected(ulong clientId)
    {
        // Runs on every peer where the callback fires, so the player's title disappears from the
        // display.
        TitleNetworkManager.RemovePlayer(clientId);
    }

    public static void Shutdown()
    {
        if (registeredManager != null)
        {
            NetworkManager manager = registeredManager;

            // Handlers are unregistered only if the messaging manager is still present.
            if (manager.CustomMessagingManager != null)
            {
                manager.CustomMessagingManager.UnregisterNamedMessageHandler(
                    SubmitMessage
                );

                manager.CustomMessagingManager.UnregisterNamedMessageHandler(
                    UpdateMessage
                );
            }

            manager.OnClientConnectedCallback -= OnClientConnected;
            manager.OnClientDisconnectCallback -= OnClientDisconnected;

            EnemyCombatNetworkSync.Shutdown();
        }

        // State is cleared even when no manager was registered, leaving an empty title map.
        registeredManager = null;
        TitleNetworkManager.Clear();
    }
}
