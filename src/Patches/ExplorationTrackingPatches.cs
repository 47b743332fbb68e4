using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Detects a completed quota on pure clients for achievement tracking.
    /// The server ignores this RPC; clients use the pre-RPC values to record
    /// the finished quota and check the new target.
    /// </summary>
    [HarmonyPatch(typeof(TimeOfDay), "SyncNewProfitQuotaClientRpc")]
    internal static class ExplorationClientQuotaPatch
    {
        /// <summary>
        /// Snapshot the counters before vanilla applies the RPC. The Postfix needs the old target
        /// and the old fulfilled amount to judge the quota that just ended.
        /// </summary>
        private static void Prefix(TimeOfDay __instance, out (int timesFulfilledQuota, int profitQuota, int quotaFulfilled) __state)
        {
            __state = (
                __instance.timesFulfilledQuota,
                __instance.profitQuota,
                __instance.quotaFulfilled
            );
        }

        private static void Postfix(
            TimeOfDay __instance,
            (int timesFulfilledQuota, int profitQuota, int quotaFulfilled) __state)
        {
            // Credits are checked on every call, including on the server and when no quota was
            // completed.
            ScrapWealthTracker.CheckCurrentCredits();

            // Only a rise in timesFulfilledQuota marks a completed quota. An RPC that leaves the
            // count equal or lower is ignored, so it is never recorded twice.
            if (__instance.IsServer ||
                __instance.timesFulfilledQuota <= __state.timesFulfilledQuota)
            {
                return;
            }

            // Record the boundary immediately after the quota count increases.
            ExplorationCollectionTracker.RecordCompletedQuota();
            ScrapQuotaTracker.RecordCompletedQuota();
            // After the RPC, profitQuota already holds the new target.
            ScrapQuotaTracker.CheckQuotaTarget(__instance.profitQuota);
            // The exact-quota check uses the pre-RPC pair, e.g. 130 fulfilled against a target of
            // 130.
            ScrapQuotaTracker.CheckExactQuota(__state.profitQuota, __state.quotaFulfilled);
        }
    }

    /// <summary>
    /// Detects the local player being teleported by the ship teleporter (ID 1)
    /// while alive, controlled and inside the ship.
    /// </summary>
    [HarmonyPatch(typeof(PlayerControllerB), "TeleportPlayer")]
    internal static class ExplorationNormalTeleporterPatch
    {
        /// <summary>
        /// The conditions are evaluated before vanilla runs, so the flags describe where the player
        /// was when the teleport began.
        /// </summary>
        private static void Prefix(PlayerControllerB __instance, out bool __state)
        {
            __state =
                __instance == GameNetworkManager.Instance?.localPlayerController &&
                !__instance.isPlayerDead &&
                __instance.isPlayerControlled &&
                __instance.shipTeleporterId == 1 &&
                __instance.isInElevator &&
                __instance.isInHangarShipRoom &&
                !__instance.isInsideFactory;
        }

        private static void Postfix(bool __state)
        {
            if (!__state)
            {
                return;
            }

            // Runs only for the local player, after vanilla has moved them.
            ExplorationFacilityTracker.ResetVisit();
            ExplorationShipExitPatch.RecordPosition(true);
            FunTeleporterTracker.RecordNormalTeleport();
        }
    }

    /// <summary>
    /// Records a player sent into the facility by the inverse teleporter.
    /// The player must be alive, controlled, inside the facility and out of
    /// the ship. Local-only trackers run only for the local player.
    /// </summary>
    [HarmonyPatch(typeof(ShipTeleporter), "TeleportPlayerOutWithInverseTeleporter")]
    internal static class ExplorationInverseTeleporterPatch
    {
        private static void Postfix(int playerObj)
        {
            // playerObj is an index into allPlayerScripts. Out-of-range values are dropped instead
            // of throwing.
            PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            if (players == null ||
                playerObj < 0 ||
                playerObj >= players.Length)
            {
                return;
            }

            PlayerControllerB player = players[playerObj];
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                !player.isInsideFactory ||
                player.isInElevator)
            {
                return;
            }

            // This is recorded for any qualifying player. Everything below it runs only for the
            // local player.
            FunInverseSurvivalTracker.RecordTeleport(player);

            if (player != GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            ExplorationFacilityTracker.ResetVisit();
            ExplorationShipExitPatch.RecordPosition(false);
            FunTeleporterTracker.RecordInverseTeleport();
            LegendaryDayTracker.RecordInverseTeleport();
        }
    }

    /// <summary>
    /// A ship teleport drops all held items. For the local player, reset the
    /// pending teleport and, when alive, controlled and being teleported by
    /// the ship teleporter, capture the inventory before the drop.
    /// </summary>
    [HarmonyPatch(typeof(PlayerControllerB), "DropAllHeldItemsAndSync")]
    internal static class FunTeleportInventoryPatch
    {
        private static void Prefix(PlayerControllerB __instance)
        {
            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (__instance != player)
            {
                return;
            }

            // Every drop by the local player clears the pending teleport, even a drop unrelated to
            // teleporting, so each drop starts from a cleared state.
            FunTeleporterTracker.ResetPendingTeleport();
            if (__instance.isPlayerDead ||
                !__instance.isPlayerControlled ||
                __instance.shipTeleporterId != 1)
            {
                return;
            }

            // Done in the Prefix so the inventory is read before vanilla drops the items.
            FunTeleporterTracker.CaptureInventoryBeforeTeleport(__instance);
        }
    }
}
