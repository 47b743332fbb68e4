/*
 * Routes each entrance teleport to an entry or exit path. Each path first forwards the event to
 * LegendaryDayTracker, ExplorationDurationTracker and ExplorationEquipmentTracker, then applies
 * this tracker's own counters and unlocks. Entrance id 0 is handled apart from all other ids, and
 * every use of a non-zero id, in either direction, raises the lifetime fire-exit counter. Between
 * an entry and an exit the tracker remembers the entrance used and whether damage was taken.
 * ResetVisit clears that together with the other trackers' visit state.
 */
using LethalLegends.Achievements;

namespace LethalLegends.Tracking
{
    public static class ExplorationFacilityTracker
    {
        private static int? entryEntranceId;
        private static bool tookDamageInside;

        public static void RecordTeleport(int entranceId, bool entering)
        {
            // Counted before the direction is handled, so going in and coming out both count.
            if (entranceId != 0) RecordFireExitUse();
            if (entering) RecordEntry(entranceId);
            else RecordExit(entranceId);
        }

        private static void RecordEntry(int entranceId)
        {
            LegendaryDayTracker.RecordFacilityEntry();
            ExplorationDurationTracker.RecordFacilityEntry();
            ExplorationEquipmentTracker.RecordFacilityEntry();
            entryEntranceId = entranceId;
            tookDamageInside = false;
            // Increment returns the new lifetime total, and every threshold below is tested on
            // each entry.
            var entries = AchievementProgressManager.Increment(ProgressKeys.TotalFacilityEntries);
            if (entries >= 1) AchievementManager.Unlock("exploration_visiteur");
            if (entries >= 50) AchievementManager.Unlock("exploration_explorateur_aguerri");
            if (entries >= 500) AchievementManager.Unlock("exploration_company_enjoyer");
            if (entranceId == 0) AchievementManager.Unlock("exploration_premier_jour");
            else AchievementManager.Unlock("exploration_habitue");
        }

        private static void RecordExit(int entranceId)
        {
            ExplorationDurationTracker.RecordFacilityExit();
            ExplorationEquipmentTracker.RecordFacilityExit();
            LegendaryDayTracker.RecordFacilityExit();
            // Skipped when no entry was recorded since the last ResetVisit.
            if (entryEntranceId.HasValue)
            {
                // Unlocks when the exit entrance differs from the entry entrance.
                if (entryEntranceId.Value != entranceId) AchievementManager.Unlock("exploration_passe_partout");
                // For example, entering by id 2 and leaving by id 0 with no damage unlocks; any
                // RecordDamage call during the visit blocks it.
                if (entryEntranceId.Value != 0 && entranceId == 0 && !tookDamageInside)
                    AchievementManager.Unlock("exploration_par_derriere");
            }
            ResetVisit();
        }

        private static void RecordFireExitUse()
        {
            var uses = AchievementProgressManager.Increment(ProgressKeys.TotalFireExitUses);
            if (uses >= 1) AchievementManager.Unlock("exploration_prudent");
            if (uses >= 25) AchievementManager.Unlock("exploration_pompier");
            if (uses >= 100) AchievementManager.Unlock("exploration_magicien");
        }

        public static void RecordDamage()
        {
            // Damage outside a recorded visit is ignored.
            if (!entryEntranceId.HasValue) return;
            tookDamageInside = true;
        }

        public static void ResetVisit()
        {
            entryEntranceId = null;
            tookDamageInside = false;
            ExplorationDurationTracker.ResetFacilityVisit();
            ExplorationEquipmentTracker.ResetFacilityVisit();
        }
    }
}
