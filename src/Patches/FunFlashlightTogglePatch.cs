/*
 * Forwards each qualifying press to the flashlight tracker after vanilla ItemActivate has run,
 * passing the used flag through unchanged.
 */
using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Records flashlight toggles by the local player on a held, owned
    /// flashlight. Interference level 2 and above is skipped.
    /// </summary>
    [HarmonyPatch(typeof(FlashlightItem), "ItemActivate")]
    internal static class FunFlashlightTogglePatch
    {
        private static void Postfix(
            FlashlightItem __instance,
            bool used,
            bool buttonDown,
            int ___flashlightInterferenceLevel)
        {
            // Only button-down presses count, and the interference value is the private field read
            // after vanilla ran. Once the achievement is unlocked, tracking stops here.
            if (!buttonDown ||
                !__instance.IsOwner ||
                ___flashlightInterferenceLevel >= 2 ||
                AchievementManager.IsUnlocked("fun_versailles"))
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            // An owned flashlight that the local player is not holding in hand is ignored.
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                __instance.playerHeldBy != player)
            {
                return;
            }

            FunFlashlightTracker.RecordToggle(__instance, used);
        }
    }
}
