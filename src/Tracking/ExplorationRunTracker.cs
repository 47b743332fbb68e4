/*
 * Keeps four things per save file: catalogued moons landed on during a run, the free moons among
 * them, moons landed on since the last death, and eclipsed days survived since the last death. It
 * turns these into progress counters and achievement unlocks. RecordLanding starts the session on
 * demand. InitializeSession loads three separate ES3 keys, but only for a host on a non-challenge
 * file. CommitDay forwards to ExplorationWeatherTracker, passes every run moon to
 * ExplorationCollectionTracker as visited, checks thresholds and saves. EndSession clears
 * everything without saving.
 */
using LethalLegends.Achievements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LethalLegends.Tracking
{
    /// <summary>
    /// Tracks the moons of a run.
    /// A run is anchored by its ES3 save file name.
    /// </summary>
    public static class ExplorationRunTracker
    {
        private const string RunMoonsSaveKey = "LethalLegends_RunMoons";
        private const string MoonsWithoutDeathSaveKey = "LethalLegends_MoonsWithoutDeath";
        /// <summary>
        /// All three sets compare case-insensitively; RunFreeMoons is not saved but rebuilt from
        /// RunMoons on load.
        /// </summary>
        private static readonly HashSet<string> RunMoons = new(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> RunFreeMoons = new(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> MoonsWithoutDeath = new(StringComparer.OrdinalIgnoreCase);
        private static string activeSaveFile;
        private static bool sessionInitialized;
        private static bool isDirty;

        public static void RecordLanding(string moonName)
        {
            // A landing before any explicit InitializeSession starts the session and binds the
            // current save file.
            if (!sessionInitialized) InitializeSession();
            var isFree = MoonCatalog.IsFree(moonName);
            var isPaid = MoonCatalog.IsPaid(moonName);
            // Moons that MoonCatalog lists as neither free nor paid are ignored, including for the
            // death streak.
            if (!isFree && !isPaid) return;
            // Runs on every paid landing, even when the moon is already recorded.
            if (isPaid) AchievementManager.Unlock("exploration_premium");
            var changed = RunMoons.Add(moonName);
            if (isFree) changed |= RunFreeMoons.Add(moonName);
            // Changes accumulate with |=; for example, a moon already in RunMoons but cleared from
            // MoonsWithoutDeath by a death still counts as a change.
            changed |= MoonsWithoutDeath.Add(moonName);
            if (!changed) return;
            isDirty = true;
            // Thresholds are not checked here; that waits for CommitDay or InitializeSession.
            UpdateProgress();
        }

        private static void UpdateProgress()
        {
            AchievementProgressManager.SetCounter(ProgressKeys.RunUniqueMoonsCount, RunMoons.Count);
            AchievementProgressManager.SetCounter(ProgressKeys.RunFreeMoonsCount, RunFreeMoons.Count);
            AchievementProgressManager.SetCounter(ProgressKeys.MoonsWithoutDeathCount, MoonsWithoutDeath.Count);
            AchievementProgressManager.SetCounter(ProgressKeys.EclipsedDaysWithoutDeath, eclipsedDaysWithoutDeath);
        }

        private static void CheckAchievements()
        {
            // Distinct run moons are tested against 5 and 11, free moons against 6, the death-free
            // streak against 3, 5 and 11, and eclipsed days against 5.
            if (RunMoons.Count >= 5) AchievementManager.Unlock("exploration_tour_du_monde");
            if (RunFreeMoons.Count >= 6) AchievementManager.Unlock("exploration_sale_pauvre");
            if (RunMoons.Count >= 11) AchievementManager.Unlock("exploration_vers_l_infini");
            if (MoonsWithoutDeath.Count >= 3) AchievementManager.Unlock("exploration_quota_parfait");
            if (MoonsWithoutDeath.Count >= 5) AchievementManager.Unlock("exploration_the_mandalorian");
            if (MoonsWithoutDeath.Count >= 11) AchievementManager.Unlock("exploration_star_lord");
            if (eclipsedDaysWithoutDeath >= 5L) AchievementManager.Unlock("exploration_eclipse_lord");
        }

        public static void RecordDeath()
        {
            // Called before the session check, so the weather tracker hears of deaths even without
            // a session.
            ExplorationWeatherTracker.RecordDeath();
            if (!sessionInitialized) return;
            // When both streaks are already empty, nothing is marked dirty and no counters are
            // reset.
            if (MoonsWithoutDeath.Count == 0 && eclipsedDaysWithoutDeath == 0L) return;
            MoonsWithoutDeath.Clear();
            eclipsedDaysWithoutDeath = 0L;
            isDirty = true;
            AchievementProgressManager.ResetCounter(ProgressKeys.MoonsWithoutDeathCount);
            AchievementProgressManager.ResetCounter(ProgressKeys.EclipsedDaysWithoutDeath);
        }

        public static void ResetRun()
        {
            if (!sessionInitialized) return;
            isDirty = true;
            RunMoons.Clear();
            RunFreeMoons.Clear();
            MoonsWithoutDeath.Clear();
            eclipsedDaysWithoutDeath = 0L;
            // Also resets the weather tracker's day; no achievements are checked after the reset.
            ExplorationWeatherTracker.ResetDay();
            UpdateProgress();
            SaveRun();
        }

        public static void InitializeSession()
        {
            isDirty = false;
            RunMoons.Clear();
            RunFreeMoons.Clear();
            MoonsWithoutDeath.Clear();
            eclipsedDaysWithoutDeath = 0L;
            ExplorationWeatherTracker.ResetDay();
            activeSaveFile = null;
            sessionInitialized = true;
            var startOfRound = StartOfRound.Instance;
            var networkManager = GameNetworkManager.Instance;
            if (startOfRound != null && networkManager != null && startOfRound.IsHost && !startOfRound.isChallengeFile
                && !string.IsNullOrWhiteSpace(networkManager.currentSaveFileName))
            {
                activeSaveFile = networkManager.currentSaveFileName;
                try
                {
                    // Absent keys give an empty array or 0; the sets were cleared above, so
                    // UnionWith only fills them.
                    RunMoons.UnionWith(ES3.Load(RunMoonsSaveKey, activeSaveFile, Array.Empty<string>()));
                    MoonsWithoutDeath.UnionWith(ES3.Load(MoonsWithoutDeathSaveKey, activeSaveFile, Array.Empty<string>()));
                    eclipsedDaysWithoutDeath = ES3.Load(EclipsedDaysSaveKey, activeSaveFile, 0L);
                    // Free moons are rebuilt from the loaded run moons using the catalog.
                    foreach (var moon in RunMoons)
                        if (MoonCatalog.IsFree(moon)) RunFreeMoons.Add(moon);
                }
                catch (Exception exception)
                {
                    // Undoes any partial load; the null activeSaveFile disables saving for this
                    // session.
                    RunMoons.Clear();
                    RunFreeMoons.Clear();
                    MoonsWithoutDeath.Clear();
                    eclipsedDaysWithoutDeath = 0L;
                    activeSaveFile = null;
                    LethalLegendsPlugin.Log.LogWarning($"[EXPLORATION][RUN] Load failed: {exception.Message}");
                }
            }
            UpdateProgress();
            CheckAchievements();
        }

        public static void SaveRun()
        {
            // Nothing is written while the data is clean, before a session, or when no save file
            // is bound.
            if (!isDirty || !sessionInitialized || activeSaveFile == null) return;
            var startOfRound = StartOfRound.Instance;
            var networkManager = GameNetworkManager.Instance;
            // Requires hosting and that the current save name still matches the loaded one.
            if (startOfRound == null || networkManager == null || !startOfRound.IsHost ||
                networkManager.currentSaveFileName != activeSaveFile) return;
            try
            {
                // Three separate writes; if a later one throws, earlier ones are already stored,
                // and isDirty stays true, so the next SaveRun writes all three again.
                ES3.Save(RunMoonsSaveKey, RunMoons.ToArray(), activeSaveFile);
                ES3.Save(MoonsWithoutDeathSaveKey, MoonsWithoutDeath.ToArray(), activeSaveFile);
                ES3.Save(EclipsedDaysSaveKey, eclipsedDaysWithoutDeath, activeSaveFile);
                isDirty = false;
            }
            catch (Exception exception)
            {
                LethalLegendsPlugin.Log.LogWarning($"[EXPLORATION][RUN] Save failed: {exception.Message}");
            }
        }

        /// <summary>
        /// Reset by every clearing path and raised only by RecordEclipseSurvived.
        /// </summary>
        private static long eclipsedDaysWithoutDeath;
        private const string EclipsedDaysSaveKey = "LethalLegends_EclipsedDaysWithoutDeath";

        public static void EndSession()
        {
            isDirty = false;
            sessionInitialized = false;
            activeSaveFile = null;
            RunMoons.Clear();
            RunFreeMoons.Clear();
            MoonsWithoutDeath.Clear();
            eclipsedDaysWithoutDeath = 0L;
            // No SaveRun call, so unsaved changes are dropped.
            ExplorationWeatherTracker.ResetDay();
            UpdateProgress();
        }

        public static void CommitDay()
        {
            if (!sessionInitialized) return;
            ExplorationWeatherTracker.CommitDay();
            // Every run moon is forwarded each day, and the collection tracker keeps only vanilla
            // moons it does not already have.
            foreach (var moon in RunMoons) ExplorationCollectionTracker.RecordVisitedMoon(moon);
            CheckAchievements();
            SaveRun();
        }

        public static void RecordEclipseSurvived()
        {
            if (!sessionInitialized) return;
            // The 5-day threshold is tested at the next CheckAchievements; the count reaches the
            // save file at the next SaveRun.
            eclipsedDaysWithoutDeath++;
            isDirty = true;
            AchievementProgressManager.SetCounter(ProgressKeys.EclipsedDaysWithoutDeath, eclipsedDaysWithoutDeath);
        }
    }
}
