using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Harmony patches for the local player's contextual death achievements.
    /// </summary>
    [HarmonyPatch]
    public static class ContextualDeathPatches
    {
        // Per-round flag: did the local player bring at least one new scrap
        // item into the ship room during the round? Scrap kept from earlier
        // rounds or already lying in the ship doesn't count. Reset when a new
        // round's doors open.
        private static bool hasBroughtScrapThisRound;
        /// <summary>
        /// Until the first round's doors open, this stays false and the round-based patches do
        /// nothing.
        /// </summary>
        private static bool roundStarted;

        /// <summary>
        /// Null when there is no network manager or local controller. A non-null __instance then
        /// never equals it, so every local-only check fails.
        /// </summary>
        private static PlayerControllerB LocalPlayer => GameNetworkManager.Instance?.localPlayerController;

        private static void Unlock(string achievementId)
        {
            AchievementManager.Unlock(achievementId);
        }

        [HarmonyPatch(typeof(StartOfRound), "openingDoorsSequence")]
        public static class RoundStartPatch
        {
            [HarmonyPrefix]
            private static void Prefix()
            {
                // Reset before the door sequence runs, so values from the previous round can't
                // carry into this one.
                hasBroughtScrapThisRound = false;
                roundStarted = true;
                lastDeathTime = -1f;
                // Clearing both timestamps stops a teammate hit or rescue hit from the last round
                // chaining into a death in this one.
                lastTeammateDamageTime = float.NegativeInfinity;
                lastRescueHitTime = float.NegativeInfinity;
            }
        }

        // Fires when a player is genuinely killed. When this Prefix runs a
        // livingPlayers value of 1 means this player is the final survivor.
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class LastSurvivorDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                // livingPlayers is read before KillPlayer runs, so 1 here means the local player
                // is the last one alive. If StartOfRound.Instance is null, the lifted comparison
                // is false and nothing is flagged.
                __state = __instance == LocalPlayer
                    && !__instance.isPlayerDead
                    && StartOfRound.Instance?.livingPlayers == 1;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                // The Postfix counts only if isPlayerDead has actually flipped, so a KillPlayer
                // call that returns without killing unlocks nothing. Every KillPlayer patch below
                // uses this Prefix/Postfix pairing.
                if (__state && __instance.isPlayerDead)
                {
                    Unlock("death_solo_leveling");
                }
            }
        }

        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.SetItemInElevator))]
        public static class ScrapDeliveryPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, bool droppedInShipRoom, GrabbableObject gObject)
            {
                // Null is checked before gObject.itemProperties is read. The Prefix runs before
                // the original, so isInShipRoom still shows where the item was before this drop.
                if (!roundStarted || __instance != LocalPlayer || __instance.isPlayerDead || gObject == null) return;
                if (!gObject.itemProperties.isScrap) return;
                if (gObject.scrapPersistedThroughRounds) return;
                if (gObject.isInShipRoom) return;
                if (!droppedInShipRoom) return;

                hasBroughtScrapThisRound = true;
            }
        }

        /// <summary>Killed during a round without ever delivering new scrap.</summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class NoScrapDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                // With a null StartOfRound.Instance, the lifted comparison is false, so the death
                // isn't counted.
                __state = roundStarted
                    && __instance == LocalPlayer
                    && !__instance.isPlayerDead
                    && StartOfRound.Instance?.inShipPhase == false
                    && !hasBroughtScrapThisRound;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                if (__state && __instance.isPlayerDead)
                {
                    Unlock("death_inutile");
                }
            }
        }

        /// <summary>Died with every inventory slot filled, or carrying valuable scrap.</summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class InventoryDeathPatch
        {
            // The held item's scrap value and the summed scrap value of the
            // inventory are read separately at the moment of death. Scrap kept
            // from earlier rounds counts too.
            private const int ValuableItemThreshold = 100; // held scrap value
            private const int RobberyThreshold = 500;       // inventory scrap value
            private const int MarketCrashThreshold = 2000;  // inventory scrap value

            [HarmonyPrefix]
            private static void Prefix(
                PlayerControllerB __instance,
                out (bool Valid, bool Full, int HeldValue, int InventoryValue) __state)
            {
                __state = (false, false, 0, 0);
                if (__instance != LocalPlayer || __instance.isPlayerDead || __instance.ItemSlots == null) return;

                int filled = 0, inventoryValue = 0, heldValue = 0;
                foreach (GrabbableObject item in __instance.ItemSlots)
                {
                    if (item == null) continue;
                    filled++;
                    // Only scrap adds value. Example: scrap worth 250, 200 and 80 sums to 530,
                    // which is more than 500 but not more than 2000.
                    if (item.itemProperties.isScrap) inventoryValue += item.scrapValue;
                }

                GrabbableObject held = __instance.currentlyHeldObjectServer;
                if (held != null && held.itemProperties.isScrap)
                    heldValue = held.scrapValue;

                // Without the Length > 0 guard, an empty slot array would count as full because 0
                // == 0.
                bool full = __instance.ItemSlots.Length > 0 && filled == __instance.ItemSlots.Length;
                __state = (true, full, heldValue, inventoryValue);
            }

            [HarmonyPostfix]
            private static void Postfix(
                PlayerControllerB __instance,
                (bool Valid, bool Full, int HeldValue, int InventoryValue) __state)
            {
                if (!__state.Valid || !__instance.isPlayerDead) return;

                if (__state.Full)
                    Unlock("death_chronopost");

                if (__state.HeldValue >= ValuableItemThreshold)
                {
                    Unlock("death_picsou");
                }

                if (__state.InventoryValue > RobberyThreshold)
                {
                    Unlock("death_braquage_rate");
                }

                // The thresholds are not exclusive: more than 2000 is also more than 500, so both
                // unlock.
                if (__state.InventoryValue > MarketCrashThreshold)
                {
                    Unlock("death_krach_boursier");
                }
            }
        }

        /// <summary>Died soon after the round started, or close to the ship.</summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class TimedDeathPatch
        {
            // "speedrun any%": died within this many seconds of the round starting.
            private const float SpeedrunThreshold = 60f;

            // "mort-ne": died within this many seconds of the round starting.
            private const float NewbornThreshold = 30f;

            // "photo finish": died within this many meters of the ship.
            private const float ShipDistanceThreshold = 5f;

            [HarmonyPrefix]
            private static void Prefix(
                PlayerControllerB __instance,
                out (bool Valid, float TimeSinceRoundStarted, float DistanceToShip, float Now) __state)
            {
                // Distance starts at +infinity, so without shipBounds the photo finish check can
                // never pass.
                __state = (false, 0f, float.PositiveInfinity, 0f);
                var startOfRound = StartOfRound.Instance;
                if (__instance != LocalPlayer || __instance.isPlayerDead || !roundStarted
                    || startOfRound == null || startOfRound.inShipPhase || startOfRound.shipIsLeaving) return;

                float distanceToShip = float.PositiveInfinity;
                if (startOfRound.shipBounds != null)
                {
                    var playerPosition = __instance.transform.position;
                    // A position inside the bounds is its own closest point, so dying inside the
                    // ship gives distance 0.
                    var closestPointOnShip = startOfRound.shipBounds.ClosestPoint(playerPosition);
                    distanceToShip = Vector3.Distance(playerPosition, closestPointOnShip);
                }

                __state = (true, startOfRound.timeSinceRoundStarted, distanceToShip, Time.realtimeSinceStartup);
            }

            [HarmonyPostfix]
            private static void Postfix(
                PlayerControllerB __instance,
                (bool Valid, float TimeSinceRoundStarted, float DistanceToShip, float Now) __state)
            {
                if (!__state.Valid || !__instance.isPlayerDead) return;

                // Remember when this death happened for ShipDepartureDeathPatch.
                lastDeathTime = __state.Now;

                if (__state.TimeSinceRoundStarted <= SpeedrunThreshold)
                {
                    Unlock("death_speedrun_any_death");
                }

                // Any death within 30 s also met the 60 s check above, so both unlock.
                if (__state.TimeSinceRoundStarted <= NewbornThreshold)
                {
                    Unlock("death_mort_ne");
                }

                if (__state.DistanceToShip <= ShipDistanceThreshold)
                {
                    Unlock("death_photo_finish");
                }
            }
        }

        // When did the local player die in the current round? -1 means no
        // death has been recorded.
        private static float lastDeathTime = -1f;

        [HarmonyPatch(typeof(StartOfRound), nameof(StartOfRound.ShipLeave))]
        public static class ShipDepartureDeathPatch
        {
            // "ryanair": the local player died at most this many seconds before
            // the ship started leaving.
            private const float DepartureDeathThreshold = 30f;

            [HarmonyPostfix]
            private static void Postfix(StartOfRound __instance)
            {
                // lastDeathTime is set only by TimedDeathPatch, so deaths during the ship phase or
                // after the ship began leaving never reach this check.
                if (!roundStarted || lastDeathTime < 0f) return;
                // A null LocalPlayer gives null here, which is not true, so it returns.
                if (LocalPlayer?.isPlayerDead != true) return;

                // Example: the ship starts leaving at 1020 s after a death at 1000 s, giving 20 s,
                // which is within 30 s. A negative difference means the death came after the
                // departure time and is ignored.
                float timeSinceDeath = __instance.timeWhenShipStartedLeaving - lastDeathTime;
                if (timeSinceDeath >= 0f && timeSinceDeath <= DepartureDeathThreshold)
                {
                    Unlock("death_ryanair");
                }

                // Cleared after the first departure check, so one death can't be matched against a
                // later ShipLeave.
                lastDeathTime = -1f;
            }
        }

        /// <summary>
        /// Died outside the ship while it was already leaving and at least one
        /// other living player was inside it. Skipped when the ship left
        /// automatically.
        /// </summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class AbandonedDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                __state = false;
                var startOfRound = StartOfRound.Instance;
                // Requires the local player to be outside both the ship room and the elevator.
                if (__instance != LocalPlayer || __instance.isPlayerDead || !roundStarted
                    || startOfRound == null || !startOfRound.shipIsLeaving || startOfRound.shipLeftAutomatically
                    || __instance.isInHangarShipRoom || __instance.isInElevator) return;

                foreach (var player in startOfRound.allPlayerScripts)
                {
                    if (player == null || player == __instance
                        || !player.isPlayerControlled || player.isPlayerDead) continue;
                    // One other controlled, living player inside the ship or elevator is enough,
                    // so the search stops at the first one found.
                    if (player.isInHangarShipRoom || player.isInElevator)
                    {
                        __state = true;
                        break;
                    }
                }
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                if (__state && __instance.isPlayerDead)
                {
                    Unlock("death_orphelin");
                }
            }
        }

        /// <summary>Died while holding a player's corpse.</summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class CorpseCarrierDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                // A type check on the held object, so any held RagdollGrabbableObject counts.
                __state = __instance == LocalPlayer
                    && !__instance.isPlayerDead
                    && __instance.currentlyHeldObjectServer is RagdollGrabbableObject;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                if (__state && __instance.isPlayerDead)
                {
                    Unlock("death_croque_mort");
                }
            }
        }

        // When did another controlled player's health last drop on this
        // client? -infinity (never seen one) behaves the same as any "too old"
        // value downstream.
        private static float lastTeammateDamageTime = float.NegativeInfinity;

        // When did the local player last land a damaging hit on an enemy
        // shortly after a teammate was hurt?
        private static float lastRescueHitTime = float.NegativeInfinity;

        // How many seconds may pass between the teammate being hurt, the
        // rescue hit and the local player's death.
        private const float RescueTimeThreshold = 10f;

        // Records when another controlled player actually lost health on
        // this client.
        [HarmonyPatch(typeof(PlayerControllerB), "DamageOnOtherClients")]
        public static class TeammateDamagePatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out int __state)
            {
                // Health *before* this hit - the matching Postfix compares
                // against it so a call that doesn't lower health is ignored.
                __state = __instance.health;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, int damageNumber, int __state)
            {
                if (!roundStarted || LocalPlayer == null || LocalPlayer.isPlayerDead) return;
                if (__instance == LocalPlayer || !__instance.isPlayerControlled) return;
                // Both must hold: a positive damageNumber, and health that actually fell from the
                // value saved in the Prefix.
                if (damageNumber <= 0 || __instance.health >= __state) return;

                lastTeammateDamageTime = Time.realtimeSinceStartup;
            }
        }

        /// <summary>
        /// A hit by the local player that damages or kills an enemy within
        /// RescueTimeThreshold seconds of a teammate being hurt.
        /// </summary>
        [HarmonyPatch(typeof(EnemyAI), nameof(EnemyAI.HitEnemyOnLocalClient))]
        public static class RescueEnemyHitPatch
        {
            [HarmonyPrefix]
            private static void Prefix(
                EnemyAI __instance,
                int force,
                PlayerControllerB playerWhoHit,
                out (bool Valid, int HealthBefore, float PrevTeammateDamageTime) __state)
            {
                __state = (false, 0, float.NegativeInfinity);

                if (!roundStarted || LocalPlayer == null || LocalPlayer.isPlayerDead) return;
                if (playerWhoHit != LocalPlayer) return;
                if (__instance.isEnemyDead) return;

                // A hit without force deals no damage, so it can't count.
                if (force <= 0) return;

                // lastTeammateDamageTime is copied before the hit runs, so only teammate damage
                // recorded before this hit can qualify it.
                __state = (true, __instance.enemyHP, lastTeammateDamageTime);
            }

            [HarmonyPostfix]
            private static void Postfix(
                EnemyAI __instance,
                (bool Valid, int HealthBefore, float PrevTeammateDamageTime) __state)
            {
                if (!__state.Valid) return;

                // Only a hit that lowered the enemy's health or left it dead
                // counts, and only if a teammate was hurt shortly before.
                if (__instance.enemyHP >= __state.HealthBefore && !__instance.isEnemyDead) return;

                float now = Time.realtimeSinceStartup;
                // Example: teammate hurt at 100.0 s and hit landed at 107.5 s gives 7.5 s, which
                // is within 10 s, so the hit is recorded. Before any teammate damage, -infinity
                // yields +infinity and fails.
                float sinceTeammateHit = now - __state.PrevTeammateDamageTime;
                if (sinceTeammateHit >= 0f && sinceTeammateHit <= RescueTimeThreshold)
                {
                    lastRescueHitTime = now;
                }
            }
        }

        /// <summary>
        /// Died within RescueTimeThreshold seconds of a teammate being hurt,
        /// AND within the same window of landing a damaging hit on an enemy
        /// after that.
        /// </summary>
        [HarmonyPatch(typeof(PlayerControllerB), nameof(PlayerControllerB.KillPlayer))]
        public static class RescueDeathPatch
        {
            [HarmonyPrefix]
            private static void Prefix(PlayerControllerB __instance, out bool __state)
            {
                __state = false;
                if (__instance != LocalPlayer || __instance.isPlayerDead || !roundStarted) return;

                float now = Time.realtimeSinceStartup;
                float sinceTeammateHit = now - lastTeammateDamageTime;
                float sinceRescueHit = now - lastRescueHitTime;

                // The rescue hit must be no older than the latest teammate damage, and both must
                // fall within the window. Example: teammate hurt at 200 s, rescue hit at 204 s,
                // death at 209 s gives 9 s and 5 s, so it unlocks. A value of -infinity makes the
                // difference +infinity, which fails the window.
                __state = sinceTeammateHit >= 0f && sinceTeammateHit <= RescueTimeThreshold
                    && sinceRescueHit >= 0f && sinceRescueHit <= RescueTimeThreshold
                    && lastRescueHitTime >= lastTeammateDamageTime;
            }

            [HarmonyPostfix]
            private static void Postfix(PlayerControllerB __instance, bool __state)
            {
                // This check does not depend on __state, so any local death clears both
                // timestamps, whether or not it unlocked.
                if (__instance != LocalPlayer || !__instance.isPlayerDead) return;

                if (__state)
                {
                    Unlock("death_jesus_christ");
                }

                // Consume both windows once this death has been attributed
                // either way, so an unrelated death a moment later can't
                // still line up with an already-answered teammate hit.
                lastTeammateDamageTime = float.NegativeInfinity;
                lastRescueHitTime = float.NegativeInfinity;
            }
        }
    }
}
