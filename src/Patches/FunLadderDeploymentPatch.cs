/*
 * Reports ladder deployments to the ladder tracker after vanilla StartLadderAnimation has run. A
 * deployment counts only when the animation flag is set, the ladder is owned, and its previous
 * holder was the living local player.
 */
using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Records a ladder deployment once the ladder animation has begun on an
    /// owned ladder last held by the living local player.
    /// </summary>
    [HarmonyPatch(typeof(ExtensionLadderItem), "StartLadderAnimation")]
    internal static class FunLadderDeploymentPatch
    {
        private static void Postfix(
            ExtensionLadderItem __instance,
            PlayerControllerB ___previousPlayerHeldBy,
            bool ___ladderAnimationBegun)
        {
            // Both private fields are read after the call. A ladder whose animation did not begin
            // is not counted.
            if (!___ladderAnimationBegun || !__instance.IsOwner)
            {
                return;
            }

            // Tracking continues while either of the two achievements is still locked and stops
            // only when both are unlocked.
            if (AchievementManager.IsUnlocked("fun_architecte") &&
                AchievementManager.IsUnlocked("fun_ingenieur_autrement"))
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            // The ladder is matched against its previous holder, not its current one.
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                ___previousPlayerHeldBy != player)
            {
                return;
            }

            FunLadderTracker.RecordDeployment(__instance);
        }
    }
}
