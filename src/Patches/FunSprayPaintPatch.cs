using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Every successful TrySpraying of an owned spray paint can (not the weed
    /// killer bottle) held by the living local player unlocks the achievement.
    /// </summary>
    [HarmonyPatch(typeof(SprayPaintItem), nameof(SprayPaintItem.TrySpraying))]
    internal static class FunSprayPaintPatch
    {
        private static void Postfix(SprayPaintItem __instance, bool __result)
        {
            // __result is TrySpraying's return, so a failed attempt does not count. The weed
            // killer bottle shares the class and is excluded.
            if (!__result ||
                !__instance.IsOwner ||
                __instance.isWeedKillerSprayBottle ||
                AchievementManager.IsUnlocked("fun_les_fleches"))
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

            // A single successful spray is enough.
            AchievementManager.Unlock("fun_les_fleches");
        }
    }
}
