using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// HauntedMaskItem.ItemActivate is the local put-on/take-off path. A hold
    /// is tracked only for an owned haunted mask held by the living local
    /// player while it is neither attaching nor attached; otherwise the
    /// tracked hold is cancelled.
    /// </summary>
    [HarmonyPatch(typeof(HauntedMaskItem), nameof(HauntedMaskItem.ItemActivate))]
    internal static class FunMaskActivationPatch
    {
        private static void Postfix(
            HauntedMaskItem __instance,
            bool buttonDown,
            bool ___maskOn,
            bool ___attaching,
            bool ___finishedAttaching)
        {
            // Once fun_selection_naturelle is unlocked, nothing is tracked or cancelled.
            if (AchievementManager.IsUnlocked("fun_selection_naturelle"))
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            bool completeActivation =
                __instance.IsOwner &&
                __instance.maskIsHaunted &&
                player != null &&
                !player.isPlayerDead &&
                player.isPlayerControlled &&
                __instance.playerHeldBy == player &&
                !___attaching &&
                !___finishedAttaching;

            // Any activation outside these conditions drops the tracked hold, so a hold cannot
            // span an attach or a change of holder.
            if (!completeActivation)
            {
                FunMaskTracker.Cancel(__instance);
                return;
            }

            // A press with the mask on begins a hold, and a release with the mask off ends it. Any
            // other combination leaves the hold as it is.
            if (buttonDown && ___maskOn)
            {
                FunMaskTracker.BeginHold(__instance);
            }
            else if (!buttonDown && !___maskOn)
            {
                FunMaskTracker.EndHold(__instance);
            }
        }
    }

    /// <summary>
    /// Attaching the mask to a player cancels the tracked hold.
    /// </summary>
    [HarmonyPatch(typeof(HauntedMaskItem), "AttachToPlayerOnLocalClient")]
    internal static class FunMaskAttachmentPatch
    {
        /// <summary>
        /// Both attaching and cancelling an attachment clear the hold for this mask.
        /// </summary>
        private static void Postfix(HauntedMaskItem __instance)
        {
            FunMaskTracker.Cancel(__instance);
        }
    }

    /// <summary>
    /// Cancelling an attachment also cancels the tracked hold.
    /// </summary>
    [HarmonyPatch(typeof(HauntedMaskItem), "CancelAttachToPlayerOnLocalClient")]
    internal static class FunMaskCancelPatch
    {
        private static void Postfix(HauntedMaskItem __instance)
        {
            FunMaskTracker.Cancel(__instance);
        }
    }
}
