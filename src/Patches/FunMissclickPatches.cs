/*
 * Pairs pickups with drops for the missclick tracker. The pickup patch records an item once
 * GrabItemOnClient has put it in the living local player's hands. The drop patch wraps the discard
 * coroutine, so the drop is checked only after that coroutine has run to its end, and only for an
 * item the tracker accepts through CanQualify.
 */
using System;
using System.Collections;
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    [HarmonyPatch(typeof(GrabbableObject), "GrabItemOnClient")]
    internal static class FunMissclickPickupPatch
    {
        private static void Postfix(GrabbableObject __instance)
        {
            // Ownership and the unlock state are checked first; once the achievement is unlocked,
            // no pickup is recorded.
            if (!__instance.IsOwner ||
                AchievementManager.IsUnlocked("fun_missclick"))
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                __instance.playerHeldBy != player)
            {
                return;
            }

            FunMissclickTracker.RecordPickup(__instance);
        }
    }

    [HarmonyPatch(typeof(PlayerControllerB), "waitToEndOfFrameToDiscard")]
    internal static class FunMissclickDropPatch
    {
        private static void Postfix(PlayerControllerB __instance, ref IEnumerator __result)
        {
            if (AchievementManager.IsUnlocked("fun_missclick"))
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                __instance != player ||
                player.isPlayerDead ||
                !player.isPlayerControlled)
            {
                return;
            }

            // The held item is sampled when the coroutine is created, before any of its body runs,
            // and is then passed into the wrapper.
            GrabbableObject item = player.currentlyHeldObjectServer;
            if (!FunMissclickTracker.CanQualify(item))
            {
                return;
            }

            // Replaces the returned enumerator with a wrapper that yields every step of the
            // original in order.
            __result = TrackDrop(__result, player, item);
        }

        private static IEnumerator TrackDrop(
            IEnumerator original,
            PlayerControllerB player,
            GrabbableObject item)
        {
            // Disposing the wrapper early runs this finally block, so the original enumerator is
            // disposed along that path too.
            try
            {
                while (original.MoveNext())
                {
                    yield return original.Current;
                }
            }
            finally
            {
                (original as IDisposable)?.Dispose();
            }

            // Reached only when the original has finished normally. The player is checked again
            // because frames have passed, and an item that is no longer held counts as dropped.
            if (player != null &&
                !player.isPlayerDead &&
                player.isPlayerControlled &&
                item != null &&
                !item.isHeld)
            {
                FunMissclickTracker.RecordDrop(item);
            }
        }
    }
}
