/*
 * Feeds local emote starts and player deaths into two emote trackers. The emote Prefix and Postfix
 * bracket PerformEmote: the Prefix samples the player and emote timer before vanilla runs, and the
 * Postfix reads them again to decide whether a new emote began. The death patch looks the player
 * up by RPC index and reports only confirmed deaths to the team tracker.
 */
using GameNetcodeStuff;
using HarmonyLib;
using LethalLegends.Tracking;

namespace LethalLegends.Patches
{
    [HarmonyPatch(typeof(PlayerControllerB), "PerformEmote")]
    internal static class FunEmotePatch
    {
        private static void Prefix(
            PlayerControllerB __instance,
            float ___timeSinceStartingEmote,
            out bool __state)
        {
            // The timer is read before vanilla runs and must be at least 0.5; at 0.3 the call is
            // ignored even if an emote starts.
            __state =
                __instance == GameNetworkManager.Instance?.localPlayerController &&
                !__instance.isPlayerDead &&
                __instance.isPlayerControlled &&
                ___timeSinceStartingEmote >= 0.5f;
        }

        private static void Postfix(
            PlayerControllerB __instance,
            int emoteID,
            float ___timeSinceStartingEmote,
            bool __state)
        {
            // After the call, a timer of exactly 0 with performingEmote set is the sign that this
            // call began an emote; any other value means it did not.
            if (!__state ||
                !__instance.performingEmote ||
                ___timeSinceStartingEmote != 0f)
            {
                return;
            }

            FunEmoteTracker.RecordEmote(__instance, emoteID);
            FunTeamEmoteTracker.RecordEmote(__instance, emoteID);
        }
    }

    [HarmonyPatch(typeof(PlayerControllerB), "KillPlayerClientRpc")]
    internal static class FunTeamEmoteDeathPatch
    {
        private static void Postfix(int playerId)
        {
            PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
            // Guards the index before it is used, so a negative or too large id returns instead of
            // throwing.
            if (players == null || playerId < 0 || playerId >= players.Length)
            {
                return;
            }

            PlayerControllerB player = players[playerId];
            // Only a player whose isPlayerDead flag is set once the RPC has run counts as a death.
            if (player == null || !player.isPlayerDead)
            {
                return;
            }

            FunTeamEmoteTracker.RecordDeath(player);
        }
    }
}
