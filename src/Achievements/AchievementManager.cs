/*
 * Holds the registry of achievement definitions and the set of unlocked ids as shared static
 * state. Initialize must run before any other call. It fills the registry from six catalog classes
 * and rebuilds two count counters from their stored collections. It then reloads unlocked ids from
 * AchievementStorage, keeping only those that are registered. Unlock records an id once, saves the
 * whole unlocked set, logs it and shows a notification. IsUnlocked and GetAll only read the shared
 * state.
 */
using System;
using System.Collections.Generic;
using LethalLegends.Achievements.Catalog;
using LethalLegends.Persistence;
using LethalLegends.UI;

namespace LethalLegends.Achievements
{
    public static class AchievementManager
    {
        /// <summary>
        /// Keyed by achievement Id. Register keeps the first definition seen for an id, and later
        /// duplicates are only logged.
        /// </summary>
        private static readonly Dictionary<string, AchievementDefinition> Achievements =
            new Dictionary<string, AchievementDefinition>();

        /// <summary>
        /// Holds only ids that have a registered definition. Initialize filters the loaded ids, and
        /// Unlock rejects unknown ids before adding.
        /// </summary>
        private static readonly System.Collections.Generic.HashSet<string> UnlockedAchievements =
            new System.Collections.Generic.HashSet<string>();
        /// <summary>
        /// A second call would log a duplicate warning for every catalog entry. It also clears the
        /// unlocked set and reloads it from storage.
        /// </summary>
        public static void Initialize()
        {
            foreach (AchievementDefinition achievement in DeathAchievements.GetAll())
            {
                Register(achievement);
            }

            foreach (AchievementDefinition achievement in KillAchievements.GetAll())
            {
                Register(achievement);
            }

            foreach (AchievementDefinition achievement in ExplorationAchievements.GetAll())
            {
                Register(achievement);
            }


            foreach (AchievementDefinition achievement in ScrapEconomyAchievements.GetAll())
            {
                Register(achievement);
            }


            foreach (AchievementDefinition achievement in FunSecretsAchievements.GetAll())
            {
                Register(achievement);
            }


            foreach (AchievementDefinition achievement in LegendaryAchievements.GetAll())
            {
                Register(achievement);
            }

            // Each count counter is overwritten with the number of distinct entries in its
            // collection. Example: a stored moon list "A,B" sets the count to 2, even if the saved
            // counter held another value.
            AchievementProgressManager.SetCounter(
                ProgressKeys.UniqueMoonsVisitedCount,
                AchievementProgressManager.GetCollectionCount(
                    ProgressKeys.UniqueMoonsVisited
                )
            );
            AchievementProgressManager.SetCounter(
                ProgressKeys.PaidMoonsSurvivedCount,
                AchievementProgressManager.GetCollectionCount(
                    ProgressKeys.PaidMoonsSurvived
                )
            );


            // Clearing first makes the set reflect storage alone, dropping any unlocks held in
            // memory.
            UnlockedAchievements.Clear();

            foreach (string achievementId in AchievementStorage.Load())
            {
                // Stored ids with no registered definition are skipped, so they are neither
                // reported nor counted as unlocked.
                if (Achievements.ContainsKey(achievementId))
                {
                    UnlockedAchievements.Add(achievementId);
                }
            }

            LethalLegendsPlugin.Log.LogInfo($"{Achievements.Count} succès enregistrés.");
            LethalLegendsPlugin.Log.LogInfo($"{UnlockedAchievements.Count} succès chargés depuis la sauvegarde.");
        }

        /// <summary>
        /// The duplicate check runs before Add, which would otherwise throw on a repeated id.
        /// </summary>
        private static void Register(AchievementDefinition achievement)
        {
            if (Achievements.ContainsKey(achievement.Id))
            {
                LethalLegendsPlugin.Log.LogWarning(
                    "Succès déjà enregistré : " + achievement.Id
                );
                return;
            }

            Achievements.Add(achievement.Id, achievement);
        }

        /// <summary>
        /// Returns true only the first time a registered id is unlocked. An unknown id logs a
        /// warning and returns false. An id that is already unlocked returns false with no save,
        /// log or notification.
        /// </summary>
        public static bool Unlock(string achievementId)
        {
            if (!Achievements.TryGetValue(achievementId, out AchievementDefinition achievement))
            {
                LethalLegendsPlugin.Log.LogWarning(
                    "Succès inconnu : " + achievementId
                );
                return false;
            }

            if (!UnlockedAchievements.Add(achievementId))
            {
                return false;
            }

            // The whole set is saved on every new unlock, before the notification is shown.
            AchievementStorage.Save(UnlockedAchievements);

            LethalLegendsPlugin.Log.LogInfo(
                "Succès débloqué : " + achievement.Name + " | Titre : " + achievement.Title
            );

            AchievementNotification.Show(achievement);

            return true;
        }

        public static bool IsUnlocked(string achievementId)
        {
            return UnlockedAchievements.Contains(achievementId);
        }
        /// <summary>
        /// Returns the dictionary's live Values view rather than a copy.
        /// </summary>
        public static IEnumerable<AchievementDefinition> GetAll()
        {
            return Achievements.Values;
        }
    }
}
