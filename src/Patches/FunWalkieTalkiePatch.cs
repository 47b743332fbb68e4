/*
 * Unlocks an achievement when the local player begins talking into an owned walkie-talkie while a
 * distant teammate listens on another one. The Prefix records whether the player was eligible and
 * not yet speaking before vanilla runs. The Postfix confirms that speaking started, then scans
 * every walkie-talkie for a qualifying listener.
 */
using HarmonyLib;
using GameNetcodeStuff;
using UnityEngine;
using LethalLegends.Achievements;

namespace LethalLegends.Patches
{
    /// <summary>
    /// When the local player starts speaking into an active walkie-talkie,
    /// unlock the achievement if another living player holding an active
    /// walkie-talkie is more than 30 meters away. The speaking flags are
    /// captured before the vanilla method runs.
    /// </summary>
    [HarmonyPatch(typeof(WalkieTalkie), nameof(WalkieTalkie.SetLocalClientSpeaking))]
    internal static class FunWalkieTalkiePatch
    {
        /// <summary>
        /// Squared distances avoid a square root: 30 m gives 900. A listener at 31 m gives 961,
        /// which is more than 900 and qualifies; one at exactly 30 m gives 900 and does not.
        /// </summary>
        private const float RequiredDistanceSquared = 30f * 30f;

        private static void Prefix(
            WalkieTalkie __instance,
            bool speaking,
            PlayerControllerB ___previousPlayerHeldBy,
            out bool __state)
        {
            __state = false;
            // Only a request to start speaking on an owned walkie-talkie that is in use is
            // considered, and only while the achievement is locked.
            if (!speaking ||
                !__instance.IsOwner ||
                !__instance.isBeingUsed ||
                AchievementManager.IsUnlocked("fun_action_man"))
            {
                return;
            }

            PlayerControllerB player =
                GameNetworkManager.Instance?.localPlayerController;
            // The player must be both the current and previous holder and not yet speaking.
            // Repeated calls while already speaking leave the state false, so only the switch from
            // silent to speaking counts.
            __state = player != null &&
                      !player.isPlayerDead &&
                      player.isPlayerControlled &&
                      __instance.playerHeldBy == player &&
                      ___previousPlayerHeldBy == player &&
                      !player.speakingToWalkieTalkie;
        }

        private static void Postfix(WalkieTalkie __instance, bool __state)
        {
            if (!__state)
            {
                return;
            }

            PlayerControllerB player =
                GameNetworkManager.Instance?.localPlayerController;
            // After vanilla runs, the speaking flag must be set; otherwise the call did not start
            // speech.
            if (player == null || !player.speakingToWalkieTalkie)
            {
                return;
            }

            Vector3 playerPosition = player.transform.position;
            // The local walkie-talkie and any idle or unheld one are skipped. The first qualifying
            // listener is enough.
            foreach (WalkieTalkie walkie in WalkieTalkie.allWalkieTalkies)
            {
                if (walkie == null ||
                    walkie == __instance ||
                    !walkie.isBeingUsed ||
                    !walkie.isHeld)
                {
                    continue;
                }

                PlayerControllerB listener = walkie.playerHeldBy;
                // The listener must be a different living, controlled player who is still holding
                // a walkie-talkie.
                if (listener == null ||
                    listener == player ||
                    listener.isPlayerDead ||
                    !listener.isPlayerControlled ||
                    !listener.holdingWalkieTalkie)
                {
                    continue;
                }

                // Listeners within 30 m, including exactly 30 m, are skipped.
                if ((listener.transform.position - playerPosition).sqrMagnitude <=
                    RequiredDistanceSquared)
                {
                    continue;
                }

                // After the unlock the loop ends, so the achievement is unlocked at most once per
                // call.
                AchievementManager.Unlock("fun_action_man");
                break;
            }
        }
    }
}
