/*
 * Keeps a streak of quotas completed without a death, stored in the host's save file as [streak,
 * died flag], along with a lifetime count of completed quotas. InitializeSession loads the pair.
 * RecordDeath sets the flag and zeroes the streak, and RecordCompletedQuota counts the quota, then
 * advances or restarts the streak and clears the flag. The remaining Check methods are threshold
 * tests on a quota and its fulfilled amount, with no state.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class ScrapQuotaTracker
{
    private const string SaveKey = "LethalLegends_ScrapQuotaStreak";
    private static string? activeSaveFile;
    private static bool sessionInitialized;
    /// <summary>
    /// Set by the first death within the current quota and cleared when that quota is completed.
    /// </summary>
    private static bool diedDuringQuota;
    private static long streak;

    public static void InitializeSession()
    {
        Clear();
        // Initialized for every player, unlike the legendary streaks; only the host loads and
        // saves.
        sessionInitialized = true;

        StartOfRound startOfRound = StartOfRound.Instance;
        var networkManager = GameNetworkManager.Instance;
        if (startOfRound != null && networkManager != null && startOfRound.IsHost &&
            !startOfRound.isChallengeFile && !string.IsNullOrWhiteSpace(networkManager.currentSaveFileName))
        {
            activeSaveFile = networkManager.currentSaveFileName;
            try
            {
                long[] state = ES3.Load(SaveKey, activeSaveFile, new long[2]);
                // The flag entry must be exactly 0 or 1, and anything else is treated as
                // malformed.
                if (state.Length != 2 || state[0] < 0 || (state[1] != 0 && state[1] != 1))
                    throw new System.FormatException("Invalid quota streak save data.");
                diedDuringQuota = state[1] == 1;
                // A saved death flag forces the streak to zero whatever number was stored.
                streak = diedDuringQuota ? 0 : state[0];
            }
            catch (System.Exception ex)
            {
                streak = 0;
                diedDuringQuota = false;
                activeSaveFile = null;
                LethalLegendsPlugin.Log.LogWarning($"[SCRAP][QUOTA] Load failed: {ex}");
            }
        }
        UpdateProgress();
        CheckStreakAchievements();
    }

    /// <summary>
    /// Records a satisfied quota and advances the unbroken streak, restarting it if a crewmate died during the quota.
    /// </summary>
    public static void RecordCompletedQuota()
    {
        if (!sessionInitialized) return;
        // The legendary tracker call and the lifetime count happen whether or not a death
        // occurred.
        LegendaryQuotaTracker.RecordCompletedQuota();
        long completedQuotas = AchievementProgressManager.Increment(
            ProgressKeys.TotalCompletedQuotas, 1);
        if (completedQuotas >= 1) AchievementManager.Unlock("scrap_stagiaire");
        if (completedQuotas >= 5) AchievementManager.Unlock("scrap_cdi");
        if (completedQuotas >= 20) AchievementManager.Unlock("scrap_ceo");

        // Example: a streak of 4 with no death becomes 5 and unlocks the first tier; after a death
        // it stays 0 and, with the flag cleared, the next clean quota counts from 1.
        if (!diedDuringQuota)
        {
            if (streak < long.MaxValue) streak++;
        }
        else streak = 0;
        diedDuringQuota = false;

        UpdateProgress();
        CheckStreakAchievements();
        SaveRun();
    }

    /// <summary>
    /// Breaks the quota streak when any crewmate dies without satisfying the current quota.
    /// </summary>
    public static void RecordDeath()
    {
        // Only the first death in a quota acts, so repeated deaths cause no extra saves.
        if (!sessionInitialized || diedDuringQuota) return;
        diedDuringQuota = true;
        streak = 0;
        UpdateProgress();
        SaveRun();
    }

    private static void UpdateProgress()
    {
        AchievementProgressManager.SetCounter(ProgressKeys.QuotasWithoutDeath, streak);
    }

    private static void CheckStreakAchievements()
    {
        if (streak >= 5) AchievementManager.Unlock("scrap_plot_armor");
        if (streak >= 10) AchievementManager.Unlock("scrap_pro_player");
    }

    /// <summary>
    /// Rewards reaching a quota of at least 1000.
    /// </summary>
    public static void CheckQuotaTarget(int quota)
    {
        if (quota >= 1000) AchievementManager.Unlock("scrap_employe_du_mois");
    }

    public static void CheckQuotaFulfillment(int quota, int fulfilled)
    {
        if (quota <= 0) return;
        // Multiplying by a long keeps large quotas from overflowing int; a quota of 300 needs more
        // than 600, so exactly 600 does not unlock.
        if (fulfilled > quota * 2L) AchievementManager.Unlock("scrap_no_limit");
        if (fulfilled > quota * 5L) AchievementManager.Unlock("scrap_sans_limites");
        if (fulfilled > quota * 10L) AchievementManager.Unlock("scrap_overkill");
    }

    public static void CheckExactQuota(int quota, int fulfilled)
    {
        if (quota > 0 && fulfilled == quota) AchievementManager.Unlock("scrap_mathematicien");
    }

    private static void SaveRun()
    {
        if (!sessionInitialized || string.IsNullOrWhiteSpace(activeSaveFile)) return;
        StartOfRound startOfRound = StartOfRound.Instance;
        GameNetworkManager networkManager = GameNetworkManager.Instance;
        if (startOfRound == null || networkManager == null || !startOfRound.IsHost ||
            networkManager.currentSaveFileName != activeSaveFile)
            return;
        try
        {
            // The flag is stored as 1 or 0 to match the load-time validation.
            ES3.Save(SaveKey, new[] { streak, diedDuringQuota ? 1L : 0L }, activeSaveFile);
        }
        catch (System.Exception ex)
        {
            LethalLegendsPlugin.Log.LogWarning($"[SCRAP][QUOTA] Save failed: {ex}");
        }
    }

    /// <summary>
    /// Starts the quota streak over when the host destructively restarts the run.
    /// </summary>
    public static void ResetRun()
    {
        if (!sessionInitialized) return;
        streak = 0;
        diedDuringQuota = false;
        UpdateProgress();
        SaveRun();
    }

    public static void EndSession()
    {
        Clear();
        // Runs after Clear, so the displayed streak becomes zero.
        UpdateProgress();
    }

    private static void Clear()
    {
        streak = 0;
        diedDuringQuota = false;
        activeSaveFile = null;
        sessionInitialized = false;
    }
}
