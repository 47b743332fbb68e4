/*
 * Unlocks one achievement on any ladder deployment. A second unlocks when 3 distinct ladders,
 * identified by NetworkObjectId, are deployed during one day on a level that has time and spawns
 * enemies and scrap.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

internal static class FunLadderTracker
{
    private static readonly HashSet<ulong> DeployedLadders = new();
    private const int RequiredLadders = 3;
    private static bool dayActive;

    public static void BeginDay(SelectableLevel level)
    {
        ResetDay();
        dayActive = level != null && level.planetHasTime && level.spawnEnemiesAndScrap;
    }

    public static void RecordDeployment(ExtensionLadderItem ladder)
    {
        // This unlock happens whether or not a day is active.
        if (!AchievementManager.IsUnlocked("fun_architecte"))
            AchievementManager.Unlock("fun_architecte");

        if (!dayActive || AchievementManager.IsUnlocked("fun_ingenieur_autrement"))
            return;

        // Deploying the same ladder again does not add to the count.
        if (!DeployedLadders.Add(ladder.NetworkObjectId))
            return;

        if (DeployedLadders.Count >= RequiredLadders)
        {
            AchievementManager.Unlock("fun_ingenieur_autrement");
            // The set is cleared after the unlock; from then on the early return above skips
            // counting.
            DeployedLadders.Clear();
        }
    }

    public static void ResetDay()
    {
        dayActive = false;
        DeployedLadders.Clear();
    }
}
