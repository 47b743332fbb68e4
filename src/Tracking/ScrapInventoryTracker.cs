/*
 * Inspects a player's held items to unlock inventory achievements based on scrap count, extra
 * weight, and high scrap value in every slot. CheckInventory can run at any time. CaptureDayResult
 * acts only at the end of a day on a timed moon with scrap, and only for the local player standing
 * alive in the ship.
 */
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

internal static class ScrapInventoryTracker
{
    /// <summary>
    /// Converts weight above the 1.0 baseline into pounds.
    /// </summary>
    private const float PoundsMultiplier = 105f;

    /// <summary>
    /// Evaluates synchronized held items for achievements.
    /// </summary>
    public static void CheckInventory(PlayerControllerB player)
    {
        if (player == null || player.isPlayerDead || !player.isPlayerControlled || player.ItemSlots == null) return;
        int scrapItemCount = 0;
        float excessWeight = 0f;
        // Requires at least four regular slots; any empty slot, non-scrap item or item worth 50 or
        // less clears the flag.
        bool allSlotsAreRareScrap = player.ItemSlots.Length >= 4;

        foreach (GrabbableObject? item in player.ItemSlots)
        {
            if (item == null || !item.itemProperties.isScrap)
            {
                allSlotsAreRareScrap = false;
                continue;
            }
            scrapItemCount++;
            // Only weight above 1.0 counts; four items of weight 1.25 give 1.0 excess, which is
            // 105 pounds and passes the 100 threshold.
            excessWeight += System.Math.Max(0f, item.itemProperties.weight - 1f);
            if (item.scrapValue <= 50)
                allSlotsAreRareScrap = false;
        }

        // The extra slot adds to the count and weight but is not part of the every-slot value
        // check.
        GrabbableObject? extraSlotItem = player.ItemOnlySlot;
        if (extraSlotItem != null && extraSlotItem.itemProperties.isScrap)
        {
            scrapItemCount++;
            excessWeight += System.Math.Max(0f, extraSlotItem.itemProperties.weight - 1f);
        }

        if (scrapItemCount >= 4)
            AchievementManager.Unlock("scrap_mains_pleines");
        if (excessWeight * PoundsMultiplier > 100f)
            AchievementManager.Unlock("scrap_atlas");
        if (allSlotsAreRareScrap)
            AchievementManager.Unlock("scrap_rolex");
    }

    /// <summary>
    /// Rewards ending an on-moon day aboard the ship with high-value scrap in every slot.
    /// </summary>
    public static void CaptureDayResult()
    {
        var player = GameNetworkManager.Instance?.localPlayerController;
        var level = StartOfRound.Instance?.currentLevel;
        // Levels without a clock or without scrap spawns are excluded.
        if (level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap) return;

        if (player == null || player.isPlayerDead || !player.isPlayerControlled ||
            !player.isInHangarShipRoom || player.ItemSlots == null ||
            player.ItemSlots.Length < 4) return;

        foreach (GrabbableObject? item in player.ItemSlots)
            if (item == null || !item.itemProperties.isScrap || item.scrapValue <= 100) return;

        AchievementManager.Unlock("scrap_louis_vuitton");
    }
}
