/*
 * Shares, across a Netcode session, which player an enemy hurt or killed. A client reports its own
 * hit through ReportAttack. The server validates the enemy, applies the event and broadcasts the
 * enemy id, victim id and kill flag, and each non-server peer then applies it. Applying records a
 * teammate's damage or death in EnemyCombatTracker on every peer except the victim's own.
 */
using System.Collections.Generic;
using Unity.Collections;
using Unity.Netcode;

namespace LethalLegends.Network
{
    public static class EnemyCombatNetworkSync
    {
        private const string SubmitMessage = "LL_CombatSubmit";
        private const string UpdateMessage = "LL_CombatUpdate";

        /// <summary>
        /// Enemy ids already reported this round. Damage and deaths are kept apart, so a hit
        /// followed by a kill from the same enemy still sends both.
        /// </summary>
        private static readonly HashSet<ulong> ReportedDamage = new();
        private static readonly HashSet<ulong> ReportedDeaths = new();

        private static NetworkManager registeredManager;

        public static void Initialize(NetworkManager manager)
        {
            // Re-initializing with the same manager does nothing. A different manager first drops
            // the old handlers and clears the filters.
            if (registeredManager == manager)
                return;

            Shutdown();
            registeredManager = manager;
            manager.CustomMessagingManager.RegisterNamedMessageHandler(SubmitMessage, OnCombatSubmit);
            manager.CustomMessagingManager.RegisterNamedMessageHandler(UpdateMessage, OnCombatUpdate);
        }

        public static void ReportAttack(EnemyAI enemy, bool killed)
        {
            NetworkManager manager = registeredManager;
            if (manager == null || !manager.IsListening || enemy == null || !enemy.IsSpawned)
                return;

            ulong enemyId = enemy.NetworkObjectId;
            HashSet<ulong> reported = killed ? ReportedDeaths : ReportedDamage;
            // Only the first report per enemy and kind goes out. For example, being hit twice by
            // enemy 42 and then killed sends two messages, not three.
            if (!reported.Add(enemyId))
                return;

            if (manager.IsServer)
            {
                // The server has no one to submit to, so it broadcasts directly with itself as the
                // victim.
                BroadcastAttack(enemyId, manager.LocalClientId, killed);
                return;
            }

            using FastBufferWriter writer = new(FastBufferWriter.GetWriteSize<ulong>() + FastBufferWriter.GetWriteSize<bool>(), Allocator.Temp);
            writer.WriteValueSafe(enemyId);
            writer.WriteValueSafe(killed);
            // The payload is an 8-byte id plus a 1-byte flag. ReliableSequenced delivers these
            // messages reliably and in order.
            manager.CustomMessagingManager.SendNamedMessage(SubmitMessage, NetworkManager.ServerClientId, writer, NetworkDelivery.ReliableSequenced);
        }

        private static void OnCombatSubmit(ulong senderClientId, FastBufferReader reader)
        {
            NetworkManager manager = registeredManager;
            // Needs 9 readable bytes; a shorter payload is dropped unread.
            if (manager == null || !manager.IsServer || !reader.TryBeginRead(sizeof(ulong) + sizeof(bool)))
                return;

            reader.ReadValueSafe(out ulong enemyId);
            reader.ReadValueSafe(out bool killed);
            // Ignores ids that no longer resolve to a spawned object with an EnemyAI component.
            if (!manager.SpawnManager.SpawnedObjects.TryGetValue(enemyId, out NetworkObject networkObject) || networkObject.GetComponent<EnemyAI>() == null)
                return;

            // The sender's own client id becomes the victim, so a client can only report attacks
            // on itself.
            BroadcastAttack(enemyId, senderClientId, killed);
        }

        private static void BroadcastAttack(ulong enemyId, ulong victimClientId, bool killed)
        {
            NetworkManager manager = registeredManager;
            if (manager == null || !manager.IsServer)
                return;

            // The server applies the event locally before sending it, which is why OnCombatUpdate
            // refuses to run on the server.
            ApplyAttack(enemyId, victimClientId, killed);

            using FastBufferWriter writer = new(
                FastBufferWriter.GetWriteSize<ulong>() * 2 + FastBufferWriter.GetWriteSize<bool>(),
                Allocator.Temp);
            writer.WriteValueSafe(enemyId);
            writer.WriteValueSafe(victimClientId);
            writer.WriteValueSafe(killed);
            manager.CustomMessagingManager.SendNamedMessageToAll(UpdateMessage, writer, NetworkDelivery.ReliableSequenced);
        }

        private static void OnCombatUpdate(ulong senderClientId, FastBufferReader reader)
        {
            NetworkManager manager = registeredManager;
            // Accepts only messages from the server, ignores them on the server itself, and needs
            // 17 bytes.
            if (manager == null || senderClientId != NetworkManager.ServerClientId || manager.IsServer || !reader.TryBeginRead(sizeof(ulong) * 2 + sizeof(bool)))
                return;

            reader.ReadValueSafe(out ulong enemyId);
            reader.ReadValueSafe(out ulong victimClientId);
            reader.ReadValueSafe(out bool killed);
            ApplyAttack(enemyId, victimClientId, killed);
        }

        private static void ApplyAttack(ulong enemyId, ulong victimClientId, bool killed)
        {
            NetworkManager manager = registeredManager;
            // The victim's own peer records nothing here; only other peers log the event as a
            // teammate's.
            if (manager == null || victimClientId == manager.LocalClientId)
                return;

            if (!manager.SpawnManager.SpawnedObjects.TryGetValue(enemyId, out NetworkObject networkObject))
                return;

            EnemyAI enemy = networkObject.GetComponent<EnemyAI>();
            if (enemy == null)
                return;

            GameNetcodeStuff.PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            if (players == null)
                return;

            foreach (var player in players)
            {
                // Players are matched by actualClientId. The loop stops at the first match, and if
                // nothing matches, nothing is recorded.
                if (player == null || player.actualClientId != victimClientId)
                    continue;

                if (killed)
                    Tracking.EnemyCombatTracker.RecordTeammateDeath(enemy, player);
                else
                    Tracking.EnemyCombatTracker.RecordTeammateDamage(enemy, player);
                break;
            }
        }

        public static void ResetRound()
        {
            ReportedDamage.Clear();
            ReportedDeaths.Clear();
        }

        public static void Shutdown()
        {
            // Unregisters only when both managers exist, then clears the manager reference and the
            // filters.
            if (registeredManager != null && registeredManager.CustomMessagingManager != null)
            {
                registeredManager.CustomMessagingManager.UnregisterNamedMessageHandler(SubmitMessage);
                registeredManager.CustomMessagingManager.UnregisterNamedMessageHandler(UpdateMessage);
            }

            registeredManager = null;
            ResetRound();
        }
    }
}
