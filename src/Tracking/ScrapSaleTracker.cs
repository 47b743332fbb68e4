/*
 * Counts scrap sold at the company in two phases. A deposit records the network id of a scrap
 * item, and a sale counts only sold items previously recorded, removing each id so it is counted
 * once. Each sale adds its count to a persistent total that unlocks three milestones, and the sale
 * itself can unlock two more. Reset drops all pending deposits.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class ScrapSaleTracker
{
    private static readonly HashSet<ulong> PendingScrap = new HashSet<ulong>();

    /// <summary>
    /// Lets callers tell whether any deposited scrap is still waiting for a sale.
    /// </summary>
    public static bool HasPendingScrap => PendingScrap.Count > 0;

    public static void RecordDeposit(GrabbableObject item)
    {
        if (item == null || !item.itemProperties.isScrap)
        {
            return;
        }

        PendingScrap.Add(item.NetworkObjectId);
    }

    public static void RecordSale(GrabbableObject[] soldItems, float buyingRate)
    {
        if (PendingScrap.Count == 0)
        {
            return;
        }

        int soldCount = 0;
        long soldValue = 0L;
        bool itemBelowFiveSold = false;

        foreach (GrabbableObject item in soldItems)
        {
            // Remove returns false for an item never deposited or already counted, which both
            // skips it and consumes the id in one step.
            if (item == null || !item.itemProperties.isScrap || !PendingScrap.Remove(item.NetworkObjectId))
            {
                continue;
            }

            soldCount++;
            // Negative values add nothing to the sum, but any value under 5, negatives included,
            // still marks a cheap item as sold.
            soldValue += System.Math.Max(0, item.scrapValue);
            if (item.scrapValue < 5) itemBelowFiveSold = true;
        }

        if (soldCount == 0)
        {
            return;
        }

        // The returned value is the running total after this sale; 99 previous items plus 3 sold
        // gives 102, crossing the 100 milestone.
        long newTotal = AchievementProgressManager.Increment(ProgressKeys.TotalScrapSold, soldCount);

        // Check total sold thresholds
        if (newTotal >= 1) AchievementManager.Unlock("scrap_smicard");
        if (newTotal >= 100) AchievementManager.Unlock("scrap_le_bon_coin");
        if (newTotal >= 1000) AchievementManager.Unlock("scrap_walter_white");
        if (itemBelowFiveSold) AchievementManager.Unlock("scrap_radin");

        // Sale value after the buying rate, truncated, must be strictly above 500: 700 at 0.72
        // gives 504 and unlocks; 625 at 0.8 gives exactly 500 and does not.
        if ((long)(soldValue * buyingRate) > 500)
        {
            AchievementManager.Unlock("scrap_dealer");
        }
    }

    public static void Reset()
    {
        PendingScrap.Clear();
    }
}
