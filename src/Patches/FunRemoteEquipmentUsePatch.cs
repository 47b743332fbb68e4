using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Observes item activations confirmed by RPC on clients that do not own
    /// the item. Each button-down activation of an item held by a living,
    /// controlled player is recorded as a use by that player.
    /// </summary>
    [HarmonyPatch(typeof(GrabbableObject), "ActivateItemRpc")]
    internal static class FunRemoteEquipmentUsePatch
    {
        /// <summary>
        /// Owners are skipped because this path records activations seen by clients that do not own
        /// the item. Releases are ignored, and tracking stops once fun_gign is unlocked.
        /// </summary>
        private static void Prefix(GrabbableObject __instance, bool buttonDown)
        {
            if (!buttonDown ||
                __instance.IsOwner ||
                AchievementManager.IsUnlocked("fun_gign"))
            {
                return;
            }

            // Without a listening NetworkManager there is no running session to attribute the use
            // to.
            if (__instance.NetworkManager == null ||
                !__instance.NetworkManager.IsListening)
            {
                return;
            }

            PlayerControllerB player = __instance.playerHeldBy;
            if (player == null || player.isPlayerDead || !player.isPlayerControlled)
            {
                return;
            }

            FunEquipmentTracker.RecordUse(player, __instance);
        }
    }
}
