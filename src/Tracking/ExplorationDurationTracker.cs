/*
 * Measures real seconds, from Time.realtimeSinceStartup, spent inside the facility per visit and
 * away from the ship per trip, and unlocks achievements when these spans reach fixed thresholds. A
 * late return to the ship can also unlock an achievement. BeginDay arms the tracker only on levels
 * that spawn enemies and scrap and have a day clock; otherwise every Record method does nothing.
 * Death and resets drop any span in progress without unlocking.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    public static class ExplorationDurationTracker
    {
        /// <summary>
        /// 300 seconds is five minutes; the two constants below are 600 seconds.
        /// </summary>
        private const float LocataireDuration = 300f;
        private const float AirbnbDuration = 10f * 60f;
        private const float RandonneurDuration = 10f * 60f;
        /// <summary>
        /// A fraction of TimeOfDay.normalizedTimeOfDay, where the day runs from 0 to 1.
        /// </summary>
        private const float LateReturnThreshold = 0.9f;

        /// <summary>
        /// Each start time is null when no span is in progress.
        /// </summary>
        private static float? facilityEntryTime;
        private static float? shipExitTime;
        private static bool dayActive;

        public static void BeginDay(SelectableLevel level)
        {
            ResetDay();
            if (level == null || !level.spawnEnemiesAndScrap || !level.planetHasTime) return;
            dayActive = true;
        }

        public static void RecordFacilityEntry()
        {
            if (!dayActive) return;
            // A second entry without an exit restarts the timer.
            facilityEntryTime = Time.realtimeSinceStartup;
        }

        public static void RecordFacilityExit()
        {
            if (!dayActive || !facilityEntryTime.HasValue) return;
            // For example, entering at 100 s and exiting at 760 s gives 660, which passes both the
            // 300 s and the 600 s thresholds.
            var duration = Time.realtimeSinceStartup - facilityEntryTime.Value;
            // Cleared so that a repeated exit event cannot reuse the same start time.
            facilityEntryTime = null;
            if (duration >= LocataireDuration) AchievementManager.Unlock("exploration_locataire");
            if (duration >= AirbnbDuration) AchievementManager.Unlock("exploration_airbnb");
        }

        public static void RecordShipPosition(bool inElevator)
        {
            if (!dayActive) return;
            if (!inElevator)
            {
                // Only the first step off the ship sets the start; later calls while still outside
                // keep the original time.
                if (!shipExitTime.HasValue) shipExitTime = Time.realtimeSinceStartup;
                return;
            }
            // A return with no recorded departure is ignored, so the late-return check also runs
            // only after a trip.
            if (!shipExitTime.HasValue) return;
            var duration = Time.realtimeSinceStartup - shipExitTime.Value;
            shipExitTime = null;
            if (duration >= RandonneurDuration) AchievementManager.Unlock("exploration_randonneur");
            CheckLateReturn();
        }

        private static void CheckLateReturn()
        {
            var timeOfDay = TimeOfDay.Instance;
            var startOfRound = StartOfRound.Instance;
            // Skipped while the ship is leaving or in the ship phase.
            if (timeOfDay == null || startOfRound == null || startOfRound.shipIsLeaving || startOfRound.inShipPhase) return;
            var normalised = timeOfDay.normalizedTimeOfDay;
            // The return must come at or after 90% of the day but before the automatic leave time.
            if (normalised >= LateReturnThreshold && normalised < timeOfDay.shipLeaveAutomaticallyTime)
                AchievementManager.Unlock("exploration_mission_impossible");
        }

        public static void ResetFacilityVisit() => facilityEntryTime = null;

        public static void RecordDeath()
        {
            // dayActive stays true, so tracking resumes with fresh spans after death.
            facilityEntryTime = null;
            shipExitTime = null;
        }

        public static void ResetDay()
        {
            facilityEntryTime = null;
            shipExitTime = null;
            dayActive = false;
        }
    }
}
