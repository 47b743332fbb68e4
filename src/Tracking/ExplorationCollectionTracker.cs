/*
 * Keeps per-run sets of vanilla moons: moons where scrap was delivered, moons where scrap was
 * delivered since the last death, and moons visited. It also keeps a completed-quota count and
 * turns all of these into achievement progress counters and unlocks. InitializeSession must run
 * first. It clears state and then loads the four-element string array stored under SaveKey, but
 * only for a host on a non-challenge file that has a save name. The Record methods change the sets
 * and set isDirty. SaveRun writes them back only while that same save file is still current, and
 * EndSession clears everything and pushes zeroed counters.
 */
using LethalLegends.Achievements;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LethalLegends.Tracking
{
    public static class ExplorationCollectionTracker
    {
        private const string SaveKey = "LethalLegends_ExplorationCollections";
        /// <summary>
        /// Sets compare names case-insensitively, so "titan" and "Titan" are one moon;
        /// RunScrapMoons only grows during a run, while ScrapMoonsWithoutDeath is emptied by
        /// RecordDeath.
        /// </summary>
        private static readonly HashSet<string> RunScrapMoons = new(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> ScrapMoonsWithoutDeath = new(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> RunVisitedMoons = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Save file the data was loaded from; it stays null when not hosting, on a challenge file,
        /// or after a failed load, and SaveRun then does nothing.
        /// </summary>
        private static string activeSaveFile;
        /// <summary>
        /// Gates every Record method, so events arriving before InitializeSession or after
        /// EndSession are ignored.
        /// </summary>
        private static bool sessionInitialized;
        private static bool isDirty;
        private static int completedQuotas;

        public static void InitializeSession()
        {
            // Clearing first means a new session never inherits sets from a previous one, even
            // when the load below is skipped.
            Clear();
            sessionInitialized = true;
            var startOfRound = StartOfRound.Instance;
            var networkManager = GameNetworkManager.Instance;
            if (startOfRound != null && networkManager != null && startOfRound.IsHost && !startOfRound.isChallengeFile
                && !string.IsNullOrWhiteSpace(networkManager.currentSaveFileName))
            {
                activeSaveFile = networkManager.currentSaveFileName;
                try
                {
                    // The empty-array default means the key is absent, which leaves the freshly
                    // cleared state in place.
                    var saved = ES3.Load(SaveKey, activeSaveFile, Array.Empty<string>());
                    if (saved.Length > 0)
                    {
                        // Indexes 0 to 2 hold comma-joined moon lists in the order SaveRun writes
                        // them, and index 3 holds the quota count; a wrong length, an unparsable
                        // count or a negative count throws, so the catch discards anything partly
                        // read.
                        if (saved.Length != 4 || !int.TryParse(saved[3], out completedQuotas) || completedQuotas < 0)
                            throw new FormatException("Invalid exploration collection save data.");

                        LoadMoons(RunScrapMoons, saved[0]);
                        LoadMoons(ScrapMoonsWithoutDeath, saved[1]);
                        LoadMoons(RunVisitedMoons, saved[2]);
                    }
                }
                catch (Exception exception)
                {
                    // Undoes any partial load and nulls activeSaveFile, so SaveRun cannot
                    // overwrite the stored entry for the rest of this session.
                    RunScrapMoons.Clear();
                    ScrapMoonsWithoutDeath.Clear();
                    RunVisitedMoons.Clear();
                    completedQuotas = 0;
                    activeSaveFile = null;
                    LethalLegendsPlugin.Log.LogWarning($"[EXPLORATION][COLLECTION] Load failed: {exception}");
                }
            }
            // Runs even when nothing was loaded, so the counters show zero for a fresh run.
            UpdateProgress();
            CheckAchievements();
        }

        private static void LoadMoons(HashSet<string> destination, string value)
        {
            // Entries that MoonCatalog.IsVanilla rejects are dropped rather than failing the load.
            foreach (var moon in value.Split(','))
                if (MoonCatalog.IsVanilla(moon)) destination.Add(moon);
        }

        public static void RecordScrapMoon(string moon)
        {
            if (!sessionInitialized || !MoonCatalog.IsVanilla(moon)) return;
            // The non-short-circuit | adds the moon to both sets even when the first Add already
            // returned true; for example, after a death a moon already in RunScrapMoons still
            // counts as a change because it is re-added to ScrapMoonsWithoutDeath.
            if (!(RunScrapMoons.Add(moon) | ScrapMoonsWithoutDeath.Add(moon))) return;
            isDirty = true;
            UpdateProgress();
            CheckAchievements();
        }

        public static void RecordVisitedMoon(string moon)
        {
            if (!sessionInitialized || !MoonCatalog.IsVanilla(moon)) return;
            // Only marks the data dirty; visited moons are evaluated at the next CheckAchievements
            // call, made from CommitDay or another Record method.
            if (RunVisitedMoons.Add(moon)) isDirty = true;
        }

        public static void RecordDeath()
        {
            // Returning when the set is already empty avoids marking dirty and resetting the
            // counter on every death.
            if (!sessionInitialized || ScrapMoonsWithoutDeath.Count == 0) return;
            ScrapMoonsWithoutDeath.Clear();
            isDirty = true;
            AchievementProgressManager.ResetCounter(ProgressKeys.ScrapMoonsWithoutDeath);
        }

        public static void RecordCompletedQuota()
        {
            if (!sessionInitialized) return;
            completedQuotas++;
            isDirty = true;
            UpdateProgress();
            CheckAchievements();
            // A quota is saved at once instead of waiting for the next CommitDay.
            SaveRun();
        }

        private static void UpdateProgress()
        {
            AchievementProgressManager.SetCounter(ProgressKeys.ScrapMoonsWithoutDeath, ScrapMoonsWithoutDeath.Count);
            AchievementProgressManager.SetCounter(ProgressKeys.RunScrapMoonsCount, RunScrapMoons.Count);
            AchievementProgressManager.SetCounter(ProgressKeys.RunCompletedQuotas, completedQuotas);
        }

        private static void CheckAchievements()
        {
            if (ScrapMoonsWithoutDeath.Count >= 3) AchievementManager.Unlock("exploration_lara_croft");
            if (MoonCatalog.ContainsAll(RunScrapMoons)) AchievementManager.Unlock("exploration_galactic_collector");
            // Needs both ten completed quotas and ten distinct visited moons in the same run.
            if (completedQuotas >= 10 && RunVisitedMoons.Count >= 10) AchievementManager.Unlock("exploration_the_goat");
        }

        public static void CommitDay()
        {
            if (!sessionInitialized) return;
            UpdateProgress();
            CheckAchievements();
            SaveRun();
        }

        private static void SaveRun()
        {
            // Nothing is written while the data is clean, before InitializeSession, or when no
            // save file was bound.
            if (!isDirty || !sessionInitialized || string.IsNullOrWhiteSpace(activeSaveFile)) return;
            var startOfRound = StartOfRound.Instance;
            var networkManager = GameNetworkManager.Instance;
            // Requires hosting and that the game's current save name still matches the loaded one,
            // so run data never lands in a different save.
            if (startOfRound == null || networkManager == null || !startOfRound.IsHost ||
                networkManager.currentSaveFileName != activeSaveFile) return;
            try
            {
                // Element order must match the indexes InitializeSession reads back.
                ES3.Save(SaveKey, new[] {
                    string.Join(",", RunScrapMoons), string.Join(",", ScrapMoonsWithoutDeath),
                    string.Join(",", RunVisitedMoons), completedQuotas.ToString()
                }, activeSaveFile);
                // Cleared only on success, so a failed save is tried again by the next SaveRun.
                isDirty = false;
            }
            catch (Exception exception)
            {
                LethalLegendsPlugin.Log.LogWarning($"[EXPLORATION][COLLECTION] Save failed: {exception}");
            }
        }

        public static void ResetRun()
        {
            if (!sessionInitialized) return;
            // Setting dirty makes the emptied state overwrite the saved entry; unlike Clear, this
            // keeps activeSaveFile and sessionInitialized, and it checks no achievements.
            isDirty = true;
            RunScrapMoons.Clear();
            ScrapMoonsWithoutDeath.Clear();
            RunVisitedMoons.Clear();
            completedQuotas = 0;
            UpdateProgress();
            SaveRun();
        }

        public static void EndSession()
        {
            Clear();
            // Clear leaves everything at zero, so this pushes zeroed counters.
            UpdateProgress();
        }

        private static void Clear()
        {
            isDirty = false;
            RunScrapMoons.Clear();
            ScrapMoonsWithoutDeath.Clear();
            RunVisitedMoons.Clear();
            completedQuotas = 0;
            activeSaveFile = null;
            sessionInitialized = false;
        }
    }
}
