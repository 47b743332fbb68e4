/*
 * Counts landings on levels that have time and spawn enemies and scrap, and unlocks achievements
 * at 1, 10 and 100 total landings. It also unlocks a per-moon achievement for each moon in its
 * table and forwards every counted landing to ExplorationRunTracker. For table moons, it keeps a
 * set of distinct moons visited. That set is read from stored progress on first use and written
 * back as a comma-joined string whenever it grows. Once MoonCatalog reports the set complete, a
 * further achievement unlocks.
 */
using System;
using System.Collections.Generic;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

public static class ExplorationTracker
{
    /// <summary>
    /// Keys match the normalized moon name without regard to case. Only moons listed here unlock a
    /// per-moon achievement and enter the unique-moon set.
    /// </summary>
    private static readonly Dictionary<string, string> MoonAchievements = new(StringComparer.OrdinalIgnoreCase)
    {
        ["Experimentation"] = "exploration_rat_de_laboratoire",
        ["Assurance"] = "exploration_assurance_tous_risques",
        ["Vow"] = "exploration_junggler",
        ["Offense"] = "exploration_offense",
        ["March"] = "exploration_martien",
        ["Adamance"] = "exploration_intransigeant",
        ["Rend"] = "exploration_rends_l_argent",
        ["Dine"] = "exploration_amateur_de_manoirs",
        ["Titan"] = "exploration_gout_de_luxe",
        ["Artifice"] = "exploration_14_juillet",
        ["Embrion"] = "exploration_baby_boss"
    };

    /// <summary>
    /// Null until the first listed moon is landed on, then loaded once from stored progress and
    /// kept for the rest of the process.
    /// </summary>
    private static HashSet<string> visitedMoons;

    public static void RecordLanding(SelectableLevel level)
    {
        // Levels without time or without enemy and scrap spawns return here, so they add nothing
        // to the landing count.
        if (level == null || !level.spawnEnemiesAndScrap || !level.planetHasTime)
            return;

        string moonName = MoonCatalog.Normalize(level.PlanetName);
        // An empty normalized name stops the method before any counter changes.
        if (string.IsNullOrEmpty(moonName))
            return;

        // Increment returns the new total, which drives the thresholds; on the 10th landing, total
        // is 10 and both the first and second checks pass.
        long total = AchievementProgressManager.Increment(ProgressKeys.TotalLandings, 1);
        CheckLandingAchievements(total);
        ExplorationRunTracker.RecordLanding(moonName);

        if (MoonAchievements.TryGetValue(moonName, out string achievementId))
        {
            AchievementManager.Unlock(achievementId);
            RecordUniqueMoon(moonName);
        }
    }

    private static void CheckLandingAchievements(long total)
    {
        // The checks use >= on every landing, so Unlock is called again for thresholds already
        // passed.
        if (total >= 1) AchievementManager.Unlock("exploration_astronaute");
        if (total >= 10) AchievementManager.Unlock("exploration_voyageur_spatial");
        if (total >= 100) AchievementManager.Unlock("exploration_neil_armstrong");
    }

    private static void RecordUniqueMoon(string moonName)
    {
        visitedMoons ??= new HashSet<string>(
            AchievementProgressManager.GetCollection(ProgressKeys.UniqueMoonsVisited),
            StringComparer.OrdinalIgnoreCase);

        // Add returns false for a moon already in the set, so storage is rewritten only when the
        // set grows.
        if (visitedMoons.Add(moonName))
        {
            AchievementProgressManager.SetValue(ProgressKeys.UniqueMoonsVisited, string.Join(",", visitedMoons));
            AchievementProgressManager.SetCounter(ProgressKeys.UniqueMoonsVisitedCount, visitedMoons.Count);
        }

        // This check also runs on repeat visits, not only when a new moon is added.
        if (MoonCatalog.ContainsAll(visitedMoons))
            AchievementManager.Unlock("exploration_globe_trotter");
    }
}
