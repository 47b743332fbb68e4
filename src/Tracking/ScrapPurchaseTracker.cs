/*
 * Unlocks purchase achievements from a terminal order's amount, item name and credit cost, and
 * adds the cost to a lifetime spending total.
 */
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

internal static class ScrapPurchaseTracker
{
    /// <summary>
    /// Updates purchase achievements from server-authoritative terminal orders.
    /// </summary>
    public static void RecordPurchase(int amount, int creditsSpent, string itemName)
    {
        // Orders with no positive amount are ignored entirely, including their spending.
        if (amount <= 0) return;
        AchievementManager.Unlock("scrap_premier_achat");
        if (amount >= 10) AchievementManager.Unlock("scrap_amazon_prime");
        if (string.Equals(itemName, "Flashlight", System.StringComparison.OrdinalIgnoreCase) ||
            string.Equals(itemName, "Pro-flashlight", System.StringComparison.OrdinalIgnoreCase))
            AchievementManager.Unlock("scrap_choix_eclaire");
        if (string.Equals(itemName, "Shovel", System.StringComparison.OrdinalIgnoreCase))
            AchievementManager.Unlock("scrap_yorrick");
        RecordSpending(creditsSpent);
    }

    private static void RecordSpending(int creditsSpent)
    {
        // Non-positive costs are not added to the total.
        if (creditsSpent <= 0) return;
        long total = AchievementProgressManager.Increment(ProgressKeys.TotalCreditsSpent, creditsSpent);
        if (total >= 100) AchievementManager.Unlock("scrap_client");
        if (total >= 1000) AchievementManager.Unlock("scrap_acheteur_compulsif");
        if (total >= 50000) AchievementManager.Unlock("scrap_loup_de_wall_street");
        // Unlike the cumulative tiers above, this checks the credits of a single order.
        if (creditsSpent >= 2000) AchievementManager.Unlock("scrap_black_friday");
    }
}
