/*
 * Hooks the StartOfRound lifecycle and several player and item actions to drive the static
 * trackers in LethalLegends.Tracking. Start and ResetShip reset or initialize run-wide and per-day
 * state, and openingDoorsSequence begins a day on the current level. EndOfGame captures day
 * results, SetShipReadyToLand commits them, and OnDestroy ends the session. The other patches turn
 * game events into tracker records, mostly for a living local player, often by comparing a value
 * captured in a Harmony prefix with the same value after the original method.
 * ExplorationShipExitPatch holds the one piece of shared state here, the last known in-ship
 * position, which both landing and position RPCs feed.
 */
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;
using UnityEngine;
using Unity.Netcode;

namespace LethalLegends.Patches
{
    /// <summary>
    /// A postfix on the landing event; trackers are fed only for a controlled, living local player,
    /// so a dead local player records no landing.
    /// </summary>
    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.OnShipLandedMiscEvents))]
    internal static class ExplorationLandingPatch
    {
        private static void Postfix(StartOfRound __instance)
        {
            GameNetcodeStuff.PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null)
            {
                return;
            }

            if (!localPlayer.isPlayerControlled || localPlayer.isPlayerDead)
            {
                return;
            }

            // Weather is skipped when TimeOfDay has no instance; the landing itself is still
            // recorded.
            ExplorationTracker.RecordLanding(__instance.currentLevel);
            if (TimeOfDay.Instance != null)
            {
                ExplorationWeatherTracker.RecordWeather(TimeOfDay.Instance.currentLevelWeather);
            }

            // Seeds the ship-position state from where the player stands at landing. If the stored
            // value is null, as it is after Reset, this call always goes through, and a player
            // already outside the ship is recorded as exiting at once.
            ExplorationShipExitPatch.RecordPosition(localPlayer.isInElevator);
        }
    }

    // New run resets every transient profile tracker so no value leaks
    // across a return to the main menu or a profile switch.
    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.ResetShip))]
    internal static class ExplorationRunResetPatch
    {
        /// <summary>
        /// Mirrors the session-start list but calls ResetRun where that list calls
        /// InitializeSession.
        /// </summary>
        private static void Postfix()
        {
            ExplorationShipExitPatch.Reset();
            ExplorationDurationTracker.ResetDay();
            ExplorationRunTracker.ResetRun();
            ExplorationEquipmentTracker.ResetDay();
            ExplorationScrapTracker.ResetDay();
            ExplorationCollectionTracker.ResetRun();
            ScrapPickupTracker.ResetDay();
            ScrapSaleTracker.Reset();
            ScrapQuotaTracker.ResetRun();
            ScrapCollectionTracker.ResetRun();
            // Credits are checked here rather than reset, unlike the OnDestroy patch, which calls
            // ScrapWealthTracker.Reset.
            ScrapWealthTracker.CheckCurrentCredits();
            FunTeleporterTracker.ResetPendingTeleport();
            FunTeleportOperatorTracker.Reset();
            FunInverseSurvivalTracker.ResetRun();
            FunCompanyBellTracker.ResetVisit();
            FunBoomboxTracker.Reset();
            FunEmoteTracker.ResetDay();
            FunStealthTracker.ResetDay();
            FunFlashlightTracker.Reset();
            FunMaskTracker.Reset();
            FunMissclickTracker.Reset();
            FunLadderTracker.ResetDay();
            FunEquipmentTracker.ResetDay();
            FunTeamEmoteTracker.ResetDay();
            LegendaryQuotaTracker.ResetRun();
            LegendaryStreakTracker.ResetRun();
            LegendaryDayTracker.ResetDay();
        }
    }

    // Session start (ship fully initialized): (re)initialize the run-wide trackers
    // and clear the per-day row so a lobby handoff never inherits stale day data.
    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.Start))]
    internal static class ExplorationSessionStartPatch
    {
        private static void Postfix()
        {
            ExplorationShipExitPatch.Reset();
            ExplorationDurationTracker.ResetDay();
            // Run-wide trackers are initialized for the new session, while per-day and transient
            // trackers get the same plain resets as in the ResetShip patch.
            ExplorationRunTracker.InitializeSession();
            ExplorationEquipmentTracker.ResetDay();
            ExplorationScrapTracker.ResetDay();
            ExplorationCollectionTracker.InitializeSession();
            ScrapPickupTracker.ResetDay();
            ScrapSaleTracker.Reset();
            ScrapCollectionTracker.InitializeSession();
            ScrapQuotaTracker.InitializeSession();
            ScrapWealthTracker.CheckCurrentCredits();
            FunTeleporterTracker.ResetPendingTeleport();
            FunTeleportOperatorTracker.Reset();
            FunInverseSurvivalTracker.InitializeSession();
            FunCompanyBellTracker.ResetVisit();
            FunBoomboxTracker.Reset();
            FunEmoteTracker.ResetDay();
            FunStealthTracker.ResetDay();
            FunFlashlightTracker.Reset();
            FunMaskTracker.Reset();
            FunMissclickTracker.Reset();
            FunLadderTracker.ResetDay();
            FunEquipmentTracker.ResetDay();
            FunTeamEmoteTracker.ResetDay();
            LegendaryQuotaTracker.InitializeSession();
            LegendaryStreakTracker.InitializeSession();
            LegendaryDayTracker.ResetDay();
        }
    }

    // Day closed for every client: cumulative commits of the day's results.
    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.SetShipReadyToLand))]
    internal static class ExplorationDayCompletedPatch
    {
        private static void Postfix()
        {
            // Only these five trackers commit here. Of them, ExplorationScrapTracker and
            // FunInverseSurvivalTracker also get a CaptureDayResult call in the EndOfGame prefix.
            ExplorationRunTracker.CommitDay();
            ExplorationScrapTracker.CommitDay();
            ExplorationCollectionTracker.CommitDay();

            ScrapCollectionTracker.CommitDay();

            FunInverseSurvivalTracker.CommitDay();
        }
    }

    // Session end: close the session trackers and clear every transient state.
    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.OnDestroy))]
    internal static class ExplorationSessionEndPatch
    {
        private static void Postfix()
        {
            // Does the same clearing as the reset paths, plus EndSession on the session trackers,
            // ExplorationFacilityTracker.ResetVisit, and ScrapWealthTracker.Reset in place of a
            // credit check.
            ExplorationShipExitPatch.Reset();
            ExplorationFacilityTracker.ResetVisit();
            ExplorationDurationTracker.ResetDay();
            ExplorationRunTracker.EndSession();
            ExplorationEquipmentTracker.ResetDay();
            ExplorationScrapTracker.ResetDay();
            ExplorationCollectionTracker.EndSession();
            ScrapPickupTracker.ResetDay();
            ScrapSaleTracker.Reset();
            ScrapCollectionTracker.EndSession();
            ScrapQuotaTracker.EndSession();
            ScrapWealthTracker.Reset();
            FunTeleporterTracker.ResetPendingTeleport();
            FunTeleportOperatorTracker.Reset();
            FunInverseSurvivalTracker.EndSession();
            FunCompanyBellTracker.ResetVisit();
            FunBoomboxTracker.Reset();
            FunEmoteTracker.ResetDay();
            FunStealthTracker.ResetDay();
            FunFlashlightTracker.Reset();
            FunMaskTracker.Reset();
            FunMissclickTracker.Reset();
            FunLadderTracker.ResetDay();
            FunEquipmentTracker.ResetDay();
            FunTeamEmoteTracker.ResetDay();
            LegendaryQuotaTracker.EndSession();
            LegendaryStreakTracker.EndSession();
            LegendaryDayTracker.ResetDay();
        }
    }

    // Day ignition (doors opening): reset the day-level trackers and begin this day's audits.
    [HarmonyPatch(typeof(StartOfRound), "openingDoorsSequence")]
    internal static class ExplorationDayStartPatch
    {
        /// <summary>
        /// A prefix, so every BeginDay runs before the doors sequence itself. Twelve trackers
        /// receive currentLevel, while FunStealthTracker gets the whole StartOfRound.
        /// </summary>
        private static void Prefix(StartOfRound __instance)
        {
            // Clearing the ship-position state lets the first report of this day, from landing or
            // from a position RPC, always register.
            ExplorationShipExitPatch.Reset();
            ExplorationFacilityTracker.ResetVisit();
            ExplorationWeatherTracker.BeginDay(__instance.currentLevel);
            ExplorationDurationTracker.BeginDay(__instance.currentLevel);
            ExplorationEquipmentTracker.BeginDay(__instance.currentLevel);
            ExplorationScrapTracker.BeginDay(__instance.currentLevel);
            ScrapPickupTracker.BeginDay(__instance.currentLevel);
            // Sale and company-bell state are only reset at each day start; they have no BeginDay.
            ScrapSaleTracker.Reset();

            FunInverseSurvivalTracker.BeginDay(__instance.currentLevel);
            FunCompanyBellTracker.ResetVisit();

            FunEmoteTracker.BeginDay(__instance.currentLevel);
            FunStealthTracker.BeginDay(__instance);
            FunLadderTracker.BeginDay(__instance.currentLevel);
            FunEquipmentTracker.BeginDay(__instance.currentLevel);
            FunTeamEmoteTracker.BeginDay(__instance.currentLevel);
            LegendaryQuotaTracker.BeginDay(__instance.currentLevel);
            LegendaryDayTracker.BeginDay(__instance.currentLevel);
        }
    }

    // Client-side ship exit and entry of the local player.
    [HarmonyPatch(typeof(GameNetcodeStuff.PlayerControllerB), nameof(GameNetcodeStuff.PlayerControllerB.UpdatePlayerPositionRpc))]
    internal static class ExplorationShipExitPatch
    {
        /// <summary>
        /// Null means no position is known yet; otherwise it holds the last in-ship flag given to
        /// RecordPosition, so only changes are reported.
        /// </summary>
        private static bool? lastInElevator;

        public static void Reset()
        {
            lastInElevator = null;
        }

        public static void RecordPosition(bool inElevator)
        {
            // A repeated value returns early. For example, null then true records an entry, a
            // second true is ignored, and a later false records an exit that also reaches the
            // weather tracker.
            if (lastInElevator == inElevator)
            {
                return;
            }

            lastInElevator = inElevator;
            // Only an exit goes to the weather tracker; the duration and equipment trackers get
            // both directions.
            if (!inElevator)
            {
                ExplorationWeatherTracker.RecordShipExit();
            }

            ExplorationDurationTracker.RecordShipPosition(inElevator);
            ExplorationEquipmentTracker.RecordShipPosition(inElevator);
        }

        /// <summary>
        /// Reads the RPC's inElevator argument before the original body runs, rather than any field
        /// on the player.
        /// </summary>
        private static void Prefix(GameNetcodeStuff.PlayerControllerB __instance, bool inElevator)
        {
            // Only the local player's own updates count; updates about other players are skipped.
            if (__instance != GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            if (__instance.isPlayerDead || !__instance.isPlayerControlled)
            {
                return;
            }

            StartOfRound startOfRound = StartOfRound.Instance;
            // Nothing is recorded while in orbit or while the ship is leaving, so moves made then
            // never count as exits or entries.
            if (startOfRound == null || startOfRound.inShipPhase || startOfRound.shipIsLeaving)
            {
                return;
            }

            RecordPosition(inElevator);
        }
    }

    [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.EndOfGame))]
    internal static class ExplorationDayResultPatch
    {
        /// <summary>
        /// A prefix, so day results are captured before the original EndOfGame body runs; the
        /// trackers here without a capture call, such as duration and ladder, are only reset.
        /// </summary>
        private static void Prefix()
        {
            ExplorationShipExitPatch.Reset();
            ExplorationWeatherTracker.CaptureDayResult();
            ExplorationFacilityTracker.ResetVisit();
            ExplorationDurationTracker.ResetDay();
            ExplorationEquipmentTracker.ResetDay();
            ExplorationScrapTracker.CaptureDayResult();
            LegendaryDayTracker.CaptureDayResult();

            ScrapPickupTracker.ResetDay();

            ScrapInventoryTracker.CaptureDayResult();

            ScrapShipStockTracker.CaptureDayResult();

            FunInverseSurvivalTracker.CaptureDayResult();

            FunEmoteTracker.CaptureDayResult();
            FunStealthTracker.CaptureDayResult();
            FunLadderTracker.ResetDay();
            FunEquipmentTracker.CaptureDayResult();
            FunTeamEmoteTracker.CaptureDayResult();
        }
    }

    // Flashlight switched on by the local player
    [HarmonyPatch(typeof(FlashlightItem), nameof(FlashlightItem.SwitchFlashlight))]
    internal static class ExplorationFlashlightPatch
    {
        private static void Postfix(FlashlightItem __instance, bool on)
        {
            // Ignores switching off, and any switch while the item is not in use.
            if (!on || !__instance.isBeingUsed)
            {
                return;
            }

            PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            // Counted only for the living local player who holds this flashlight.
            if (localPlayer == null || localPlayer.isPlayerDead || __instance.playerHeldBy != localPlayer)
            {
                return;
            }

            ExplorationEquipmentTracker.RecordFlashlightUse();
        }
    }

    // Scrap pickup by the local player (owner only).
    [HarmonyPatch(typeof(GrabbableObject), nameof(GrabbableObject.GrabItemOnClient))]
    internal static class ExplorationScrapPickupPatch
    {
        private static void Postfix(GrabbableObject __instance)
        {
            // Items this client does not own, and non-scrap items, are dropped before the player
            // lookup.
            if (!__instance.IsOwner || !__instance.itemProperties.isScrap)
            {
                return;
            }

            // Robust local-player filter (playerHeldBy survives GrabItemOnClient).
            PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null || localPlayer.isPlayerDead || __instance.playerHeldBy != localPlayer)
            {
                return;
            }

            ExplorationEquipmentTracker.RecordScrapPickup();

            // Each qualifying pickup feeds the per-item scrap record and then an inventory check
            // on the local player.
            ScrapPickupTracker.RecordPickup(__instance);
            ScrapInventoryTracker.CheckInventory(localPlayer);
        }
    }

    // Battery-drain use by the LOCAL player, counted on button press only.
    [HarmonyPatch(typeof(GrabbableObject), nameof(GrabbableObject.UseItemBatteries))]
    internal static class ExplorationEquipmentUsePatch
    {
        private static void Postfix(GrabbableObject __instance, bool buttonDown, bool __result)
        {
            // __result is the original's return value; a false result, a button release, or an
            // item owned by another client is not counted.
            if (!__result || !buttonDown || !__instance.IsOwner)
            {
                return;
            }

            PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null || localPlayer.isPlayerDead || __instance.playerHeldBy != localPlayer)
            {
                return;
            }

            // Weapon use is recorded only while the day tracker asks for it, and only for Shovel,
            // KnifeItem and StunGrenadeItem instances; the general use counters below run for
            // every item.
            if (LegendaryDayTracker.NeedsWeaponTracking)
            {
                if (__instance is Shovel || __instance is KnifeItem || __instance is StunGrenadeItem)
                {
                    LegendaryDayTracker.RecordWeaponUse();
                }
            }

            ExplorationEquipmentTracker.RecordEquipmentUse();
            FunEquipmentTracker.RecordUse(localPlayer, __instance);
        }
    }

    // Facility entry/exit of the local player through an entrance teleport.
    [HarmonyPatch(typeof(EntranceTeleport), nameof(EntranceTeleport.TeleportPlayer))]
    internal static class ExplorationFacilityTeleportPatch
    {
        /// <summary>
        /// Captures whether the local player was inside before the teleport; null marks a dead or
        /// uncontrolled local player, and the postfix then does nothing.
        /// </summary>
        private static void Prefix(out bool? __state)
        {
            __state = null;
            PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null || localPlayer.isPlayerDead || !localPlayer.isPlayerControlled)
            {
                return;
            }

            __state = localPlayer.isInsideFactory;
        }

        private static void Postfix(EntranceTeleport __instance, bool? __state)
        {
            if (!__state.HasValue)
            {
                return;
            }

            PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null || localPlayer.isPlayerDead || !localPlayer.isPlayerControlled)
            {
                return;
            }

            bool nowInside = localPlayer.isInsideFactory;
            // If isInsideFactory did not change, the call did not move the local player between
            // inside and outside, so nothing is recorded.
            if (__state.Value == nowInside)
            {
                return;
            }

            // The new state must match the entrance's direction. For example, outside before and
            // inside after, through an entrance whose isEntranceToBuilding is true, gives
            // RecordTeleport(entranceId, true); the same change through an entrance whose flag is
            // false is ignored.
            if (nowInside != __instance.isEntranceToBuilding)
            {
                return;
            }

            ExplorationFacilityTracker.RecordTeleport(__instance.entranceId, nowInside);
        }
    }

    // Scrap lifecycle in the ship room: removal on every client, delivery by the local player.
    [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.SetItemInElevator))]
    internal static class ExplorationScrapDeliveryPatch
    {
        private static void Prefix(GrabbableObject gObject, out bool __state)
        {
            // A null object is treated as not in the ship room before the call.
            __state = gObject != null && gObject.isInShipRoom;
        }

        private static void Postfix(PlayerControllerB __instance, GrabbableObject gObject, bool __state)
        {
            // Only scrap that did not persist from earlier rounds counts; non-scrap and persisted
            // items are ignored.
            if (gObject == null || !gObject.itemProperties.isScrap || gObject.scrapPersistedThroughRounds)
            {
                return;
            }

            bool nowInShipRoom = gObject.isInShipRoom;
            if (__state == nowInShipRoom)
            {
                return;
            }

            // A move out of the ship room is recorded whichever player's controller ran the call;
            // a move in counts only below, for the local, living player.
            if (!nowInShipRoom)
            {
                ExplorationScrapTracker.RecordRemoval(gObject);
                return;
            }

            if (__instance != GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            if (__instance.isPlayerDead)
            {
                return;
            }

            ExplorationScrapTracker.RecordDelivery(gObject);
        }
    }

    // Fulfilled quota, counted on the server.
    [HarmonyPatch(typeof(TimeOfDay), nameof(TimeOfDay.SetNewProfitQuota))]
    internal static class ExplorationHostQuotaPatch
    {
        // Compares against the captured pre-state instead of assuming always +1.
        private static void Prefix(TimeOfDay __instance, out (int times, int profit, int fulfilled) __state)
        {
            // Snapshot taken before SetNewProfitQuota changes these fields: the fulfilled count,
            // the quota and the amount fulfilled.
            __state = (__instance.timesFulfilledQuota, __instance.profitQuota, __instance.quotaFulfilled);
        }

        private static void Postfix(TimeOfDay __instance, (int times, int profit, int fulfilled) __state)
        {
            // Counts only on the server, and only when the fulfilled count went up; a call that
            // leaves it unchanged records nothing.
            if (!__instance.IsServer || __instance.timesFulfilledQuota <= __state.times)
            {
                return;
            }

            ExplorationCollectionTracker.RecordCompletedQuota();

            ScrapQuotaTracker.RecordCompletedQuota();
            // The target check gets the profitQuota set by the call, while the exact-quota check
            // gets the quota and fulfilled amount from before it. For example, a snapshot of 300
            // quota and 300 fulfilled passes (300, 300), whatever new quota the call set.
            ScrapQuotaTracker.CheckQuotaTarget(__instance.profitQuota);

            ScrapQuotaTracker.CheckExactQuota(__state.profit, __state.fulfilled);
        }
    }
}
