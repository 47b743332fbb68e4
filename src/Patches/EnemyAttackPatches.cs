/*
 * Patches HoarderBugAI collisions to report hits on the local player. Prefix records the player's
 * health when the bug touches them. Postfix reports the attack through EnemyCombatNetworkSync if
 * health dropped or the player died.
 */
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Network;
using UnityEngine;

namespace LethalLegends.Patches;

public static class EnemyAttackPatches
{
    // ── Hoarding bug ────────────────────────────────────────────────────

    /* Chaque frappe = un coup. */
    [HarmonyPatch(typeof(HoarderBugAI), "OnCollideWithPlayer")]
    private static class HoarderBugAttackPatch
    {
        private static void Prefix(
            Collider other,
            out (PlayerControllerB player, int healthBefore, bool wasDead) __state)
        {
            __state = default;
            PlayerControllerB local =
                GameNetworkManager.Instance?.localPlayerController;
            if (local == null || local.isPlayerDead)
            {
                return;
            }

            // A collision with anything other than the local player's object leaves __state at
            // default, so Postfix returns at once.
            if (other.gameObject != local.gameObject)
            {
                return;
            }

            __state = (local, local.health, local.isPlayerDead);
        }

        private static void Postfix(
            HoarderBugAI __instance,
            (PlayerControllerB player, int healthBefore, bool wasDead) __state)
        {
            PlayerControllerB local = __state.player;
            if (local == null || __state.wasDead)
            {
                return;
            }

            bool killed = local.isPlayerDead;
            // With 100 health before and 100 after, nothing is sent. A drop from 100 to 70 reports
            // a non-lethal hit, and a death reports killed as true.
            if (local.health >= __state.healthBefore && !killed)
            {
                return;
            }

            EnemyCombatNetworkSync.ReportAttack(__instance, killed);
        }
    }
}
