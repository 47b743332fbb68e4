using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Every StartMusic call is reported as a possible stop for this boombox.
    /// A start is recorded only when music is actually playing on a boombox
    /// owned and held by the living local player.
    /// </summary>
    [HarmonyPatch(typeof(BoomboxItem), "StartMusic")]
    internal static class FunBoomboxMusicPatch
    {
        private static void Postfix(BoomboxItem __instance, bool startMusic)
        {
            // Runs before the start checks, so every call, start or stop, first closes any run
            // this boombox had.
            FunBoomboxTracker.RecordStop(__instance);

            if (!startMusic ||
                !__instance.isPlayingMusic ||
                !__instance.IsOwner)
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

            // Counts only a start that left music playing on an owned boombox in the local
            // player's hands.
            FunBoomboxTracker.RecordStart(__instance);
        }
    }
}
