/*
 * Keeps a streak of completed quotas for one legendary achievement. A quota counts only if every
 * qualifying day was on an allowed moon (Titan, Dine or Rend), at least one such day happened and
 * there was no death. On a host's non-challenge save the streak is loaded and saved through ES3 as
 * three longs: streak, invalidated flag and visited flag. Elsewhere it lives only in memory.
 * InitializeSession must run first, because sessionInitialized gates every other method. Each
 * change also updates the progress counter while the achievement is locked.
 */
using System;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

internal static class LegendaryQuotaTracker
{
    private const string AchievementId = "legendary_the_perfect_run";
    private const string SaveKey = "LethalLegends_LegendaryQuotaStreak";
    /// <summary>
    /// The streak is capped at this value, and reaching it unlocks the achievement.
    /// </summary>
    private const long RequiredQuotas = 3;

    /// <summary>
    /// The save file the streak is bound to. While it is null, SaveRun writes nothing.
    /// </summary>
    private static string activeSaveFile;
    private static bool sessionInitialized;
    private static bool quotaInvalidated;
    private static bool visitedAllowedMoon;
    private static long streak;

    /// <summary>
    /// Clear runs first, so an achievement that is already unlocked leaves sessionInitialized
    /// false, and every later call returns early.
    /// </summary>
    public static void InitializeSession()
    {
        Clear();
        if (AchievementManager.IsUnlocked(AchievementId))
        {
            return;
        }

        sessionInitialized = true;
        var round = StartOfRound.Instance;
        var network = GameNetworkManager.Instance;
        if (round != null && network != null && round.IsHost
            && !round.isChallengeFile && !string.IsNullOrWhiteSpace(network.currentSaveFileName))
        {
            activeSaveFile = network.currentSaveFileName;
            try
            {
                // Missing data loads as the default {0, 0, 0}. Anything that is not three longs
                // with a non-negative streak and 0/1 flags goes to the catch block.
                long[] data = ES3.Load(SaveKey, activeSaveFile, new[] { 0L, 0L, 0L });
                if (data.Length != 3 || data[0] < 0L || (data[1] != 0L && data[1] != 1L)
                    || (data[2] != 0L && data[2] != 1L))
                {
                    throw new FormatException("Invalid legendary quota data.");
                }
                quotaInvalidated = data[1] == 1L;
                visitedAllowedMoon = data[2] == 1L;
                // Example: stored {5, 0, 1} loads streak 3, capped at RequiredQuotas. An
                // invalidated record loads streak 0.
                streak = quotaInvalidated ? 0L : Math.Min(data[0], RequiredQuotas);
            }
            catch (Exception exception)
            {
                // A failed load keeps tracking in memory only, because the null activeSaveFile
                // turns off SaveRun.
                streak = 0L;
                quotaInvalidated = false;
                visitedAllowedMoon = false;
                activeSaveFile = null;
                LethalLegendsPlugin.Log.LogWarning($"[LEGENDARY][QUOTA] Load failed: {exception}");
            }
        }

        UpdateProgress();
        CheckAchievement();
    }

    public static void BeginDay(SelectableLevel level)
    {
        if (!sessionInitialized || quotaInvalidated || AchievementManager.IsUnlocked(AchievementId)
            || level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap)
        {
            return;
        }

        string moonName = MoonCatalog.Normalize(level.PlanetName);
        // Any other moon invalidates the whole current quota. The first allowed-moon day marks the
        // quota as visited and saves it.
        if (!(string.Equals(moonName, "Titan", StringComparison.OrdinalIgnoreCase)
            || string.Equals(moonName, "Dine", StringComparison.OrdinalIgnoreCase)
            || string.Equals(moonName, "Rend", StringComparison.OrdinalIgnoreCase)))
        {
            InvalidateQuota();
            return;
        }
        if (!visitedAllowedMoon)
        {
            visitedAllowedMoon = true;
            SaveRun();
        }
    }

    public static void RecordDeath() => InvalidateQuota();

    private static void InvalidateQuota()
    {
        if (!sessionInitialized || quotaInvalidated || AchievementManager.IsUnlocked(AchievementId))
        {
            return;
        }
        quotaInvalidated = true;
        streak = 0L;
        UpdateProgress();
        // The invalidation is saved, so reloading the save does not undo it.
        SaveRun();
    }

    /// <summary>
    /// Example: streak 2 with no invalidation and a visited allowed moon becomes 3 and unlocks. An
    /// invalidated quota, or one with no allowed-moon day, drops the streak to 0. The flags are
    /// then cleared for the next quota either way.
    /// </summary>
    public static void RecordCompletedQuota()
    {
        if (!sessionInitialized || AchievementManager.IsUnlocked(AchievementId))
        {
            return;
        }

        if (!quotaInvalidated && visitedAllowedMoon)
        {
            streak = Math.Min(streak + 1L, RequiredQuotas);
        }
        else
        {
            streak = 0L;
        }
        quotaInvalidated = false;
        visitedAllowedMoon = false;
        UpdateProgress();
        CheckAchievement();
        SaveRun();
    }

    private static void CheckAchievement()
    {
        if (streak >= RequiredQuotas)
        {
            AchievementManager.Unlock(AchievementId);
        }
    }

    private static void UpdateProgress()
    {
        if (!AchievementManager.IsUnlocked(AchievementId))
        {
            AchievementProgressManager.SetCounter(ProgressKeys.LegendaryPerfectRunStreak, streak);
        }
    }

    private static void SaveRun()
    {
        if (!sessionInitialized || string.IsNullOrWhiteSpace(activeSaveFile))
        {
            return;
        }
        var round = StartOfRound.Instance;
        var network = GameNetworkManager.Instance;
        // Writes only while still host on the same save, so a different loaded save is never
        // overwritten.
        if (round == null || network == null || !round.IsHost || network.currentSaveFileName != activeSaveFile)
        {
            return;
        }

        try
        {
            ES3.Save(SaveKey, new[] { streak, quotaInvalidated ? 1L : 0L, visitedAllowedMoon ? 1L : 0L }, activeSaveFile);
        }
        catch (Exception exception)
        {
            LethalLegendsPlugin.Log.LogWarning($"[LEGENDARY][QUOTA] Save failed: {exception}");
        }
    }

    public static void ResetRun()
    {
        if (!sessionInitialized)
        {
            return;
        }
        streak = 0L;
        quotaInvalidated = false;
        visitedAllowedMoon = false;
        UpdateProgress();
        SaveRun();
    }

    /// <summary>
    /// After Clear the streak is 0, so the progress counter also reads 0 unless the achievement is
    /// already unlocked.
    /// </summary>
    public static void EndSession()
    {
        Clear();
        UpdateProgress();
    }

    private static void Clear()
    {
        streak = 0L;
        quotaInvalidated = false;
        visitedAllowedMoon = false;
        sessionInitialized = false;
        activeSaveFile = null;
    }
}
