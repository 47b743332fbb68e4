/*
 * Counts first pickups of scrap during an on-moon day by network object id. Each new pickup
 * updates the total and daily pickup achievements, checks value and type achievements, and
 * forwards the item to the legendary day and collection trackers. BeginDay has to run for counting
 * to start, and ResetDay clears the day's ids and stops counting.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

internal static class ScrapPickupTracker
{
    /// <summary>
    /// Ids picked up during the current day; its size also serves as the daily pickup count.
    /// </summary>
    private static readonly HashSet<ulong> PickedUpScrap = new();
    private static bool dayActive;

    public static void BeginDay(SelectableLevel? level)
    {
        ResetDay();
        // Active only on levels that both have a clock and spawn enemies and scrap.
        dayActive = level != null && level.spawnEnemiesAndScrap && level.planetHasTime;
    }

    /// <summary>
    /// Records the first pickup of a network scrap object during the current on-moon day.
    /// </summary>
    public static void RecordPickup(GrabbableObject item)
    {
        // Scrap carried over from earlier rounds is ignored.
        if (!dayActive || item == null || !item.itemProperties.isScrap || item.scrapPersistedThroughRounds) return;
        // Called before the duplicate check, so LegendaryDayTracker sees repeat pickups of the
        // same object as well.
        LegendaryDayTracker.RecordScrapPickup(item);
        // Add returns false for an object already picked up today, so counts rise only once per
        // object.
        if (!PickedUpScrap.Add(item.NetworkObjectId)) return;

        RecordTotalPickup();
        RecordDailyPickup();
        CheckScrapValue(item.scrapValue);
        // Matches the item's display name ignoring case, unlike the collection tracker, which uses
        // the asset name.
        CheckScrapType(item.itemProperties.itemName);
        ScrapCollectionTracker.RecordPickup(item);
    }

    private static void RecordTotalPickup()
    {
        long total = AchievementProgressManager.Increment(ProgressKeys.TotalScrapPickedUp, 1);
        if (total >= 1) AchievementManager.Unlock("scrap_debutant");
        if (total >= 100) AchievementManager.Unlock("scrap_goblin");
        if (total >= 1000) AchievementManager.Unlock("scrap_the_collector");
    }

    private static void RecordDailyPickup()
    {
        // Read after the Add in RecordPickup, so the count includes the current item.
        int currentDayPickups = PickedUpScrap.Count;
        AchievementProgressManager.UpdateRecord(ProgressKeys.BestDailyScrapPickup, currentDayPickups);
        if (currentDayPickups >= 10) AchievementManager.Unlock("scrap_ramasseur");
        if (currentDayPickups >= 20) AchievementManager.Unlock("scrap_pac_man");
        if (currentDayPickups >= 30) AchievementManager.Unlock("scrap_aspirateur_dyson");
        if (currentDayPickups >= 50) AchievementManager.Unlock("scrap_collectionneur");
    }

    private static void CheckScrapValue(int value)
    {
        // Both thresholds are strict, so exactly 100 unlocks neither.
        if (value > 100) AchievementManager.Unlock("scrap_bonne_pioche");
        if (value > 150) AchievementManager.Unlock("scrap_ticket_gagnant");
    }

    private static void CheckScrapType(string itemName)
    {
        if (string.Equals(itemName, "Gold bar", System.StringComparison.OrdinalIgnoreCase))
            AchievementManager.Unlock("scrap_gold_digger");
        else if (string.Equals(itemName, "Cash register", System.StringComparison.OrdinalIgnoreCase))
            AchievementManager.Unlock("scrap_carrefour");
        else if (string.Equals(itemName, "Comedy", System.StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(itemName, "Tragedy", System.StringComparison.OrdinalIgnoreCase))
            AchievementManager.Unlock("scrap_maudit");
    }

    public static void ResetDay()
    {
        PickedUpScrap.Clear();
        dayActive = false;
    }
}
