using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

/// <summary>
/// Unlocks achievements from the crew's credit balance, read from the terminal or passed in
/// directly. Checks run only while a local player exists and is controlled. The terminal is found
/// once and kept until Reset clears it.
/// </summary>
internal static class ScrapWealthTracker
{
    private static Terminal cachedTerminal;

    public static void CheckCurrentCredits()
    {
        // The scene search runs only while nothing is cached; with no terminal in the scene the
        // check is skipped.
        if (cachedTerminal == null) cachedTerminal = Object.FindFirstObjectByType<Terminal>();
        if (cachedTerminal == null) return;
        CheckCredits(cachedTerminal.groupCredits);
    }

    public static void CheckCredits(int credits)
    {
        GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player == null || !player.isPlayerControlled)
        {
            return;
        }

        // Exactly zero unlocks one achievement, and the other thresholds are strict, so 6000
        // credits unlocks the 1000 and 5000 tiers but not 10000.
        if (credits == 0) AchievementManager.Unlock("scrap_rsa");
        if (credits > 1000) AchievementManager.Unlock("scrap_nouveau_riche");
        if (credits > 5000) AchievementManager.Unlock("scrap_capitaliste");
        if (credits > 10000) AchievementManager.Unlock("scrap_jeff_bezos");
    }

    public static void Reset()
    {
        // Clearing the cache makes the next check search for the terminal again.
        cachedTerminal = null;
    }
}
