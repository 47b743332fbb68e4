/*
 * Checks, when a day ends, whether scrap kept in the ship is worth more than 500 in total. It
 * returns at once if the achievement is already unlocked or the current level has no time or no
 * scrap spawning. The scene-wide search stops at the first item that pushes the running sum past
 * 500.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class ScrapShipStockTracker
{
    public static void CaptureDayResult()
    {
        if (AchievementManager.IsUnlocked("scrap_banque_de_france"))
        {
            return;
        }

        StartOfRound round = StartOfRound.Instance;
        if (round == null || round.currentLevel == null || !round.currentLevel.planetHasTime ||
            !round.currentLevel.spawnEnemiesAndScrap)
        {
            return;
        }

        // Scans every grabbable object in the scene; their order does not matter because only the
        // sum is used.
        GrabbableObject[] items = Object.FindObjectsByType<GrabbableObject>(FindObjectsSortMode.None);
        long total = 0L;

        foreach (GrabbableObject item in items)
        {
            if (item == null || !item.itemProperties.isScrap || !item.isInShipRoom)
            {
                continue;
            }

            // Negative scrap values count as 0 and cannot lower the total.
            total += System.Math.Max(0, item.scrapValue);

            if (total > 500)
            {
                AchievementManager.Unlock("scrap_banque_de_france");
                return;
            }
        }
    }
}
