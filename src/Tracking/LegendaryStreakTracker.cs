/*
 * Keeps two consecutive-day counters for two legendary achievements and stores them in the host's
 * save file through ES3, so a streak carries across sessions of the same run. InitializeSession
 * loads the saved pair and clamps it. RecordDay then advances or zeroes each counter from the
 * day's qualification flags, while InvalidateStreaks and ResetRun zero them outside the daily
 * flow. Each change is pushed to the progress display, checked against its target, and written
 * back only while the same host save is still loaded. Once an achievement is unlocked, its counter
 * is no longer changed or displayed.
 */
using LethalLegends.Achievements;
using UnityEngine;
namespace LethalLegends.Tracking;
internal static class LegendaryStreakTracker
{
    /// <summary>
    /// Stored value is a two-element long array laid out as [chosen-one streak, immortal streak].
    /// </summary>
    private const string SaveKey = "LethalLegends_LegendaryDayStreaks";
    private const string ChosenOneId = "legendary_the_chosen_one";
    private const string ImmortalId = "legendary_the_immortal";
    private const long ChosenOneTarget = 5;
    private const long ImmortalTarget = 20;
    /// <summary>
    /// Save file captured at load time; null disables SaveRun, which is the case for clients,
    /// challenge files, blank save names and failed loads.
    /// </summary>
    private static string? activeSaveFile;
    /// <summary>
    /// Set only when at least one of the two achievements was still locked at session start; the
    /// guarded public methods do nothing while it is false.
    /// </summary>
    private static bool sessionInitialized;
    private static long chosenOneStreak;
    private static long immortalStreak;

    public static void InitializeSession()
    {
        Clear();
        // With both achievements already unlocked the session stays uninitialized and even the
        // progress update below is skipped.
        if (!HasPendingAchievements()) return;
        sessionInitialized = true;

        StartOfRound startOfRound = StartOfRound.Instance;
        GameNetworkManager networkManager = GameNetworkManager.Instance;
        if (startOfRound != null && networkManager != null && startOfRound.IsHost &&
            !startOfRound.isChallengeFile && !string.IsNullOrWhiteSpace(networkManager.currentSaveFileName))
        {
            activeSaveFile = networkManager.currentSaveFileName;
            try
            {
                // The default of new long[2] makes a missing key read as two zero streaks.
                long[] state = ES3.Load(SaveKey, activeSaveFile, new long[2]);
                // Throwing here routes malformed data into the catch block below, which resets
                // both counters.
                if (state.Length != 2 || state[0] < 0 || state[1] < 0)
                    throw new System.FormatException("Invalid legendary streak data.");
                // Clamped so an oversized saved value cannot pass the target; a saved 7 becomes 5.
                chosenOneStreak = System.Math.Min(state[0], ChosenOneTarget);
                immortalStreak = System.Math.Min(state[1], ImmortalTarget);
            }
            catch (System.Exception ex)
            {
                chosenOneStreak = 0;
                immortalStreak = 0;
                // Dropping the save file name lets the session keep counting in memory while
                // SaveRun never overwrites the unreadable entry.
                activeSaveFile = null;
                LethalLegendsPlugin.Log.LogWarning($"[LEGENDARY][STREAK] Load failed: {ex}");
            }
        }
        UpdateProgress();
        // A loaded streak that already meets its target unlocks the achievement at session start.
        CheckAchievements();
    }

    /// <summary>
    /// Discards streaks invalidated by events outside the normal day summary, before their next record.
    /// </summary>
    public static void InvalidateStreaks(bool invalidateChosenOne, bool invalidateImmortal)
    {
        if (!sessionInitialized) return;
        bool changed = false;
        // Zeroing is skipped for streaks already at zero or for unlocked achievements, and the
        // changed flag avoids a needless save.
        if (invalidateChosenOne && chosenOneStreak > 0 && !AchievementManager.IsUnlocked(ChosenOneId))
        {
            chosenOneStreak = 0;
            changed = true;
        }
        if (invalidateImmortal && immortalStreak > 0 && !AchievementManager.IsUnlocked(ImmortalId))
        {
            immortalStreak = 0;
            changed = true;
        }
        if (!changed) return;
        UpdateProgress();
        SaveRun();
    }

    public static void RecordDay(bool chosenOneQualified, bool immortalQualified)
    {
        if (!sessionInitialized) return;
        long previousChosenOne = chosenOneStreak;
        long previousImmortal = immortalStreak;

        // Example: a chosen-one streak of 4 on a qualifying day becomes Min(5, 5) = 5 and unlocks
        // below; a non-qualifying day drops it to 0.
        if (!AchievementManager.IsUnlocked(ChosenOneId))
            chosenOneStreak = chosenOneQualified ? System.Math.Min(chosenOneStreak + 1, ChosenOneTarget) : 0;
        if (!AchievementManager.IsUnlocked(ImmortalId))
            immortalStreak = immortalQualified ? System.Math.Min(immortalStreak + 1, ImmortalTarget) : 0;

        // Nothing changed, for example both streaks at zero on a non-qualifying day, so no
        // progress, check or save is needed.
        if (previousChosenOne == chosenOneStreak && previousImmortal == immortalStreak) return;
        UpdateProgress();
        CheckAchievements();
        SaveRun();
    }

    private static void CheckAchievements()
    {
        if (chosenOneStreak >= ChosenOneTarget) AchievementManager.Unlock(ChosenOneId);
        if (immortalStreak >= ImmortalTarget) AchievementManager.Unlock(ImmortalId);
    }

    private static void UpdateProgress()
    {
        if (!AchievementManager.IsUnlocked(ChosenOneId))
            AchievementProgressManager.SetCounter(ProgressKeys.LegendaryChosenOneStreak, chosenOneStreak);
        if (!AchievementManager.IsUnlocked(ImmortalId))
            AchievementProgressManager.SetCounter(ProgressKeys.LegendaryImmortalStreak, immortalStreak);
    }

    private static void SaveRun()
    {
        // Host status and the current save name are checked again so streaks are never written
        // into a save file other than the one they were loaded from.
        if (!sessionInitialized || string.IsNullOrWhiteSpace(activeSaveFile)) return;
        StartOfRound startOfRound = StartOfRound.Instance;
        GameNetworkManager networkManager = GameNetworkManager.Instance;
        if (startOfRound == null || networkManager == null || !startOfRound.IsHost ||
            networkManager.currentSaveFileName != activeSaveFile)
            return;
        try
        {
            ES3.Save(SaveKey, new[] { chosenOneStreak, immortalStreak }, activeSaveFile);
        }
        catch (System.Exception ex)
        {
            LethalLegendsPlugin.Log.LogWarning($"[LEGENDARY][STREAK] Save failed: {ex}");
        }
    }

    /// <summary>
    /// Starts both streaks over when the host destructively restarts the run.
    /// </summary>
    public static void ResetRun()
    {
        // Resetting is skipped once both achievements are unlocked, since their counters are
        // frozen.
        if (!sessionInitialized || !HasPendingAchievements()) return;
        chosenOneStreak = 0;
        immortalStreak = 0;
        UpdateProgress();
        SaveRun();
    }

    public static void EndSession()
    {
        Clear();
        // Runs after Clear, so any still-locked achievement's displayed streak is set to zero.
        UpdateProgress();
    }

    private static void Clear()
    {
        sessionInitialized = false;
        activeSaveFile = null;
        chosenOneStreak = 0;
        immortalStreak = 0;
    }

    private static bool HasPendingAchievements()
        => !AchievementManager.IsUnlocked(ChosenOneId) || !AchievementManager.IsUnlocked(ImmortalId);
}
