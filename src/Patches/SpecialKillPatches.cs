/*
 * Tracks two-step situations for special kill achievements. Three dictionaries keyed by game
 * objects remember a first event with its Time.time: a local hit on a centipede clinging to
 * someone else, a player looking at a calm Bracken, and damage the local player dealt to another
 * player. A later event on the same key consumes the entry and unlocks only if it comes within 3
 * seconds and the remaining conditions still hold. Entries also go away when the object is
 * destroyed or killed, and on ResetRound. The jetpack patches only report use to KillTracker.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Tracking;
using UnityEngine;

namespace LethalLegends.Patches
{
    public static class SpecialKillPatches
    {
        // Centipedes hit by the local player while clinging to another
        // player, with that player and the time of the hit.
        private static readonly Dictionary<CentipedeAI, (PlayerControllerB player, float time)> PendingRescues =
            new Dictionary<CentipedeAI, (PlayerControllerB, float)>();

        // Last player who looked at each Bracken, and when.
        private static readonly Dictionary<FlowermanAI, (int playerClientId, float time)> BrackenProvocations =
            new Dictionary<FlowermanAI, (int, float)>();

        // Players recently damaged by the local player, and when. Never
        // unlocks anything on its own.
        private static readonly Dictionary<PlayerControllerB, float> PendingFriendlyKills =
            new Dictionary<PlayerControllerB, float>();

        /// <summary>
        /// Drops every pending entry, so an event from an earlier round can never complete a later
        /// one.
        /// </summary>
        public static void ResetRound()
        {
            PendingRescues.Clear();
            BrackenProvocations.Clear();
            PendingFriendlyKills.Clear();
        }

        [HarmonyPatch(typeof(JetpackItem), "ActivateJetpack")]
        private static class JetpackActivationPatch
        {
            /// <summary>
            /// Reads the private jetpackActivated after ActivateJetpack ran, so a call that did not
            /// turn the jetpack on records nothing.
            /// </summary>
            private static void Postfix(JetpackItem __instance, bool ___jetpackActivated)
            {
                PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
                if (localPlayer == null ||
                    __instance.playerHeldBy != localPlayer ||
                    !___jetpackActivated)
                {
                    return;
                }

                KillTracker.RecordJetpackUse();
            }
        }

        [HarmonyPatch(typeof(JetpackItem), "DeactivateJetpack")]
        private static class JetpackDeactivationPatch
        {
            // The holder is read from previousPlayerHeldBy.
            private static void Prefix(bool ___jetpackActivated, PlayerControllerB ___previousPlayerHeldBy)
            {
                PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
                if (localPlayer == null ||
                    ___previousPlayerHeldBy != localPlayer ||
                    !___jetpackActivated)
                {
                    return;
                }

                KillTracker.RecordJetpackUse();
            }
        }

        [HarmonyPatch(typeof(CentipedeAI), "HitEnemy")]
        private static class CentipedeHitPatch
        {
            // Only a damaging hit by the local player on a live centipede in
            // state 3 that clings to another living player and is not
            // dropping off.
            private static void Prefix(CentipedeAI __instance, PlayerControllerB playerWhoHit, int force, bool ___inDroppingOffPlayerAnim)
            {
                PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
                PlayerControllerB clinger = __instance.clingingToPlayer;
                if (localPlayer == null ||
                    playerWhoHit != localPlayer ||
                    __instance.isEnemyDead ||
                    __instance.currentBehaviourStateIndex != 3 ||
                    ___inDroppingOffPlayerAnim ||
                    force <= 0 ||
                    clinger == null ||
                    clinger == localPlayer ||
                    clinger.isPlayerDead)
                {
                    return;
                }

                // A later hit overwrites the entry, so the 3-second window runs from the most
                // recent hit.
                PendingRescues[__instance] = (clinger, Time.time);
            }
        }

        [HarmonyPatch(typeof(CentipedeAI), "StopClingingToPlayer")]
        private static class CentipedeReleasePatch
        {
            private static void Postfix(CentipedeAI __instance, bool playerDead)
            {
                // A rescue counts only if the player is released alive
                // within 3 seconds of the hit.
                if (!PendingRescues.TryGetValue(__instance, out (PlayerControllerB player, float time) pending))
                    return;

                // The entry is consumed before the checks, so a failed release cannot be retried.
                // Example: hit at 10.0 and release at 12.5 gives 2.5, which unlocks. Release at
                // 13.2 gives 3.2, which does not.
                PendingRescues.Remove(__instance);
                if (playerDead ||
                    pending.player == null ||
                    pending.player.isPlayerDead ||
                    Time.time - pending.time > 3f)
                {
                    return;
                }

                AchievementManager.Unlock("kill_ange_guardien");
            }
        }

        [HarmonyPatch(typeof(CentipedeAI), "OnDestroy")]
        private static class CentipedeCleanupPatch
        {
            // A destroyed centipede cancels any pending rescue.
            private static void Prefix(CentipedeAI __instance)
            {
                PendingRescues.Remove(__instance);
            }
        }

        [HarmonyPatch(typeof(FlowermanAI), "LookAtFlowermanTrigger")]
        private static class BrackenLookPatch
        {
            // Remember who looked at a live Bracken that is not already
            // angry (state 2).
            private static void Postfix(FlowermanAI __instance, int playerObj)
            {
                if (__instance.isEnemyDead || __instance.currentBehaviourStateIndex == 2)
                    return;

                // playerObj is stored as a client id and later compared with playerClientId. Each
                // new look overwrites the entry, so only the last looker can be credited.
                BrackenProvocations[__instance] = (playerObj, Time.time);
            }
        }

        [HarmonyPatch(typeof(FlowermanAI), "EnterAngerModeClientRpc")]
        private static class BrackenAngerPatch
        {
            private static void Postfix(FlowermanAI __instance)
            {
                // State 2 is the Bracken's anger state.
                if (__instance.currentBehaviourStateIndex != 2)
                    return;

                if (!BrackenProvocations.TryGetValue(__instance, out (int playerClientId, float time) provocation))
                    return;

                // Consumed whether or not the local player qualifies, so one anger event resolves
                // the provocation once.
                BrackenProvocations.Remove(__instance);

                PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
                // Example: the local player looks at 5.0 and anger comes at 7.9, giving 2.9, which
                // unlocks. If someone else looked at 6.0, the entry no longer holds the local
                // player.
                if (localPlayer == null ||
                    localPlayer.isPlayerDead ||
                    provocation.playerClientId != (int)localPlayer.playerClientId ||
                    Time.time - provocation.time > 3f)
                {
                    return;
                }

                AchievementManager.Unlock("kill_baisse_les_yeux");
            }
        }

        [HarmonyPatch(typeof(FlowermanAI), "KillEnemy")]
        private static class BrackenCleanupPatch
        {
            // A dead Bracken drops its pending provocation.
            private static void Postfix(FlowermanAI __instance)
            {
                BrackenProvocations.Remove(__instance);
            }
        }

        [HarmonyPatch(typeof(PlayerControllerB), "DamagePlayerFromOtherClientClientRpc")]
        private static class FriendlyDamagePatch
        {
            private static void Postfix(PlayerControllerB __instance, int damageAmount, int playerWhoHit)
            {
                PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
                // Only damage to another living player counts.
                if (localPlayer == null || __instance == localPlayer || __instance.isPlayerDead || damageAmount <= 0)
                    return;

                // playerWhoHit is compared with the local client id, not used as an array index.
                if (playerWhoHit != (int)localPlayer.playerClientId)
                {
                    // Someone else hit this player last; forget the local hit.
                    PendingFriendlyKills.Remove(__instance);
                    return;
                }

                // Each new local hit restarts the 3-second window.
                PendingFriendlyKills[__instance] = Time.time;
            }
        }

        [HarmonyPatch(typeof(PlayerControllerB), "KillPlayerClientRpc")]
        private static class FriendlyKillPatch
        {
            /// <summary>
            /// Runs before the RPC applies the death. The victim must still be alive here, which
            /// filters out repeated calls.
            /// </summary>
            private static void Prefix(int playerId, int causeOfDeath, out PlayerControllerB __state)
            {
                __state = null;

                PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
                if (players == null || playerId < 0 || playerId >= players.Length)
                    return;

                PlayerControllerB victim = players[playerId];
                if (victim == null || victim.isPlayerDead)
                    return;

                if (!PendingFriendlyKills.TryGetValue(victim, out float hitTime))
                    return;

                // Consumed before the checks, so one death resolves the entry either way. Example:
                // hit at 20.0 and Bludgeoning death at 22.0 passes. A death at 23.5 or by another
                // cause does not.
                PendingFriendlyKills.Remove(victim);
                if (causeOfDeath != (int)CauseOfDeath.Bludgeoning ||
                    Time.time - hitTime > 3f)
                {
                    return;
                }

                // The Postfix awards only once the victim is actually dead.
                __state = victim;
            }

            private static void Postfix(PlayerControllerB __state)
            {
                // Unlocks only if the RPC actually left the victim dead.
                if (__state == null || !__state.isPlayerDead)
                    return;

                AchievementManager.Unlock("kill_0_iq");
            }
        }
    }
}
