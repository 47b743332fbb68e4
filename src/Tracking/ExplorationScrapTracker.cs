/*
 * Records, for one day on a level with enemies, scrap and a clock, the scrap items delivered to
 * the ship, keyed by network object id. At day end it counts and sums the recorded items still in
 * the ship room. BeginDay arms the tracker, and RecordDelivery and RecordRemoval edit the set.
 * CaptureDayResult then freezes the result once, and CommitDay passes the totals to
 * ScrapDeliveryTracker, ExplorationCollectionTracker and LegendaryDayTracker before ResetDay runs.
 * The day counts as survived only if the local player is alive at capture and no death was
 * recorded earlier that day.
 */
using LethalLegends.Achievements;
using System;
using System.Collections.Generic;

namespace LethalLegends.Tracking
{
    /// <summary>
    /// Evaluates scrap brought to the ship during the day.
    /// Scrap persisted from earlier rounds does not count.
    /// </summary>
    public static class ExplorationScrapTracker
    {
        /// <summary>
        /// Keying by NetworkObjectId means an item delivered twice is counted once.
        /// </summary>
        private static readonly Dictionary<ulong, GrabbableObject> deliveredScrap = new();
        private static string currentMoon;
        private static bool dayActive;
        private static bool diedDuringDay;
        private static bool dayEnded;
        private static bool survivedDay;
        private static long deliveredValue;
        private static int deliveredCount;

        public static void BeginDay(SelectableLevel level)
        {
            ResetDay();
            if (level == null || !level.spawnEnemiesAndScrap || !level.planetHasTime) return;
            // The normalized name is compared with "Titan" and "Artifice" in CommitDay.
            currentMoon = MoonCatalog.Normalize(level.PlanetName);
            dayActive = true;
        }

        public static void RecordDelivery(GrabbableObject item)
        {
            if (!dayActive || dayEnded || item == null) return;
            if (!item.itemProperties.isScrap || item.scrapPersistedThroughRounds) return;
            deliveredScrap[item.NetworkObjectId] = item;

            var localPlayer = GameNetworkManager.Instance?.localPlayerController;
            // Health is forwarded only while the local player is alive, but the item above is
            // recorded either way.
            if (localPlayer != null && !localPlayer.isPlayerDead)
                ScrapDeliveryTracker.RecordDelivery(localPlayer.health);
        }

        public static void RecordRemoval(GrabbableObject item)
        {
            if (!dayActive || dayEnded || item == null) return;
            // An item taken out before capture stops counting; removing an absent id has no
            // effect.
            deliveredScrap.Remove(item.NetworkObjectId);
        }

        public static void RecordDeath()
        {
            if (dayActive) diedDuringDay = true;
        }

        /// <summary>Captures the delivered scrap still in the ship room at the end of the day.</summary>
        public static void CaptureDayResult()
        {
            // dayEnded makes the capture happen once; after it, deliveries and removals are
            // ignored.
            if (!dayActive || dayEnded) return;
            dayEnded = true;
            var localPlayer = GameNetworkManager.Instance?.localPlayerController;
            survivedDay = localPlayer != null && !localPlayer.isPlayerDead && !diedDuringDay;

            foreach (var item in deliveredScrap.Values)
            {
                // Null entries and items no longer in the ship room are skipped even without a
                // RecordRemoval call.
                if (item == null || !item.isInShipRoom) continue;
                deliveredCount++;
                // Negative values count as 0; for example, items worth 120, 80 and -5 give a count
                // of 3 and a value of 200.
                deliveredValue += Math.Max(0, item.scrapValue);
            }
        }

        public static void CommitDay()
        {
            // Without a prior CaptureDayResult nothing is committed and the day state is kept.
            if (!dayActive || !dayEnded) return;
            ScrapDeliveryTracker.CommitDay(deliveredValue, survivedDay);
            // A scrap moon is recorded only for a survived day with at least one item delivered.
            if (survivedDay && deliveredCount > 0 && currentMoon != null)
            {
                ExplorationCollectionTracker.RecordScrapMoon(currentMoon);
                if (deliveredValue >= 500L)
                {
                    if (string.Equals(currentMoon, "Titan", StringComparison.OrdinalIgnoreCase))
                        AchievementManager.Unlock("exploration_ackerman");
                    if (string.Equals(currentMoon, "Artifice", StringComparison.OrdinalIgnoreCase))
                        AchievementManager.Unlock("exploration_rambo");
                }
            }
            // LegendaryDayTracker receives the totals even on a day that was not survived.
            LegendaryDayTracker.CommitDay(deliveredCount, deliveredValue, survivedDay);
            // The reset clears dayActive, so a second CommitDay returns early.
            ResetDay();
        }

        public static void ResetDay()
        {
            deliveredScrap.Clear();
            currentMoon = null;
            dayActive = false;
            dayEnded = false;
            diedDuringDay = false;
            deliveredValue = 0L;
            deliveredCount = 0;
            survivedDay = false;
            ScrapDeliveryTracker.ResetDay();
        }
    }
}
