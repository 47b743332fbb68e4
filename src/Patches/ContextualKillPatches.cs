/*
 * Harmony patches that watch round start, damage and deaths, and pass those events on to the mod's
 * trackers. The damage and death patches snapshot a player field in a Prefix and compare it in the
 * matching Postfix, linked through Harmony's __state parameter, so trackers react only to real
 * changes. Local-player damage and death update many trackers. Teammate deaths from
 * KillPlayerClientRpc feed the team trackers, and a teammate strangled while held by a FlowermanAI
 * is also credited to EnemyCombatTracker.
 */
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Network;
using LethalLegends.Tracking;
using UnityEngine;

namespace LethalLegends.Patches;

public static class ContextualKillPatches
{
    [HarmonyPatch(typeof(StartOfRound), "openingDoorsSequence")]
    private static class RoundStartPatch
    {
        /// <summary>
        /// Runs before openingDoorsSequence, so per-round kill and combat state is cleared before
        /// the new round begins.
        /// </summary>
        private static void Prefix()
        {
            KillTracker.ResetRound();
            EnemyCombatTracker.ResetRound();
            EnemyCombatNetworkSync.ResetRound();
            SpecialKillPatches.ResetRound();
        }
    }

    // ── Dégâts reçus ────────────────────────────────────────────────────────

    [HarmonyPatch(typeof(PlayerControllerB), "DamagePlayer")]
    private static class PlayerDamagePatch
    {
        /// <summary>
        /// Health is read before DamagePlayer runs and handed to Postfix. For example, 100 here and
        /// 80 afterwards counts as damage, while 100 and 100 does not.
        /// </summary>
        private static void Prefix(PlayerControllerB __instance, out int __state)
        {
            __state = __instance.health;
        }

        private static void Postfix(PlayerControllerB __instance, int __state)
        {
            // Calls for any player controller other than the local one are ignored.
            if (__instance != GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            // La vie a baissé → le joueur a effectivement subi des dégâts.
            if (__instance.health < __state)
            {
                KillTracker.ResetDamageStreak();
                ExplorationFacilityTracker.RecordDamage();
                ScrapDeliveryTracker.RecordDamage();
                LegendaryDayTracker.RecordDamage();
            }
        }
    }

    // ── Mort du joueur ──────────────────────────────────────────────────────

    [HarmonyPatch(typeof(PlayerControllerB), "KillPlayer")]
    private static class PlayerDeathPatch
    {
        /// <summary>
        /// Capturing isPlayerDead first lets Postfix react only to an alive-to-dead change, so a
        /// KillPlayer call on a player who is already dead resets nothing.
        /// </summary>
        private static void Prefix(PlayerControllerB __instance, out bool __state)
        {
            __state = __instance.isPlayerDead;
        }

        private static void Postfix(PlayerControllerB __instance, bool __state)
        {
            if (__instance != GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            if (!__state && __instance.isPlayerDead)
            {
                // All of these resets run together on the local player's death.
                // FunTeamEmoteTracker is the only one given the dying player.
                ExplorationShipExitPatch.Reset();
                KillTracker.ResetDamageStreak();
                ExplorationRunTracker.RecordDeath();
                ExplorationFacilityTracker.ResetVisit();
                ExplorationDurationTracker.RecordDeath();
                ExplorationEquipmentTracker.RecordDeath();
                ExplorationScrapTracker.RecordDeath();
                ExplorationCollectionTracker.RecordDeath();
                ScrapDeliveryTracker.RecordDeath();
                ScrapQuotaTracker.RecordDeath();
                FunInverseSurvivalTracker.RecordDeath();
                FunCompanyBellTracker.RecordDeath();
                FunEmoteTracker.ResetDay();
                FunTeamEmoteTracker.RecordDeath(__instance);
                FunStealthTracker.ResetDay();
                FunFlashlightTracker.Reset();
                FunMaskTracker.Reset();
                FunMissclickTracker.Reset();
                LegendaryDayTracker.RecordDeath();
                LegendaryQuotaTracker.RecordDeath();
            }
        }
    }

    // ── Mort d'un coéquipier par un ennemi ──────────────────────────────────

    [HarmonyPatch(typeof(PlayerControllerB), "KillPlayerClientRpc")]
    private static class TeammateKilledByEnemyPatch
    {
        private static void Prefix(
            int playerId, int causeOfDeath,
            out (PlayerControllerB player, EnemyAI enemy) __state)
        {
            // default leaves both tuple members null, which makes Postfix skip the enemy-credit
            // step.
            __state = default;
            if (causeOfDeath != (int)CauseOfDeath.Strangulation)
            {
                return;
            }

            PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            if (players == null || playerId < 0 || playerId >= players.Length)
            {
                return;
            }

            PlayerControllerB victim = players[playerId];
            if (victim == null || victim.isPlayerDead
                || victim == GameNetworkManager.Instance?.localPlayerController)
            {
                return;
            }

            // The pattern match both checks the type and binds the enemy. A strangulation with no
            // FlowermanAI holding the victim is not credited.
            if (!(victim.inAnimationWithEnemy is FlowermanAI flowerman))
            {
                return;
            }

            __state = (victim, flowerman);
        }

        private static void Postfix(int playerId, (PlayerControllerB player, EnemyAI enemy) __state)
        {
            // The array is read again here instead of relying on __state. This way any valid dead
            // victim reaches these two trackers, whatever the cause of death and including the
            // local player.
            PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            if (players != null
                && playerId >= 0 && playerId < players.Length)
            {
                PlayerControllerB victim = players[playerId];
                if (victim != null && victim.isPlayerDead)
                {
                    FunTeamEmoteTracker.RecordDeath(victim);
                    LegendaryQuotaTracker.RecordDeath();
                }
            }

            if (__state.player == null || __state.enemy == null
                || !__state.player.isPlayerDead)
            {
                return;
            }

            // Reached only when Prefix captured a strangled, non-local teammate who is now dead.
            EnemyCombatTracker.RecordTeammateDeath(
                __state.enemy, __state.player);
        }
    }
}
