/*
 * Credits the living local player with starting the ship horn, recording it for the legendary day
 * tracker and unlocking the horn achievement.
 */
using HarmonyLib;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    /// <summary>
    /// Detects the ship horn starting to blare while this client holds the
    /// cord and the living local player is in the ship room.
    /// </summary>
    [HarmonyPatch(typeof(ShipAlarmCord), "HoldCordDown")]
    internal static class FunShipHornPatch
    {
        private static void Prefix(bool ___hornBlaring, out bool __state)
        {
            // The Prefix runs only if the horn was silent before the call, and only while the
            // achievement is locked or the legendary day tracker still needs a horn.
            __state = !___hornBlaring &&
                      (!AchievementManager.IsUnlocked("fun_tut_tut_fdp") ||
                       LegendaryDayTracker.NeedsHorn);
        }

        private static void Postfix(
            bool ___hornBlaring,
            bool ___localClientHoldingCord,
            bool __state)
        {
            // The horn must now be blaring and the cord held by this client. Together with the
            // Prefix, this means this call is the one that started the horn.
            if (!__state ||
                !___hornBlaring ||
                !___localClientHoldingCord)
            {
                return;
            }

            PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
            if (player == null ||
                player.isPlayerDead ||
                !player.isPlayerControlled ||
                !player.isInHangarShipRoom)
            {
                return;
            }

            // The tracker is updated even when the achievement is already unlocked, because
            // NeedsHorn alone can open the Prefix.
            LegendaryDayTracker.RecordHorn();
            AchievementManager.Unlock("fun_tut_tut_fdp");
        }
    }
}
