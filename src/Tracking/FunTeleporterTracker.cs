/*
 * Counts normal and inverse teleports in persistent progress counters. Normal teleports unlock
 * milestones at 1, 10 and 100 uses, inverse teleports at 1, 10 and 50.
 * CaptureInventoryBeforeTeleport must run before RecordNormalTeleport: it sets a flag if the
 * player holds scrap. The next normal teleport turns that flag into an achievement and then clears
 * it.
 */
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking
{
    /// <summary>
    /// Tracks teleporter milestones. Normal teleports are cumulative across sessions; inverse
    /// teleports have their own counter, while inventory consequences use the normal teleport action.
    /// </summary>
    internal static class FunTeleporterTracker
    {
        private static bool hadScrapBeforeTeleport;

        public static void RecordNormalTeleport()
        {
            if (hadScrapBeforeTeleport)
                AchievementManager.Unlock("fun_mauvais_timing");

            ResetPendingTeleport();

            // Once all three milestones are unlocked, the counter stops increasing.
            if (AchievementManager.IsUnlocked("fun_ou_suis_je")
                && AchievementManager.IsUnlocked("fun_son_goku")
                && AchievementManager.IsUnlocked("fun_ultra_instinct"))
                return;

            long total = AchievementProgressManager.Increment(ProgressKeys.TotalNormalTeleports, 1);

            if (total >= 1L) AchievementManager.Unlock("fun_ou_suis_je");
            if (total >= 10L) AchievementManager.Unlock("fun_son_goku");
            if (total >= 100L) AchievementManager.Unlock("fun_ultra_instinct");
        }

        public static void RecordInverseTeleport()
        {
            if (AchievementManager.IsUnlocked("fun_terres_inconnues")
                && AchievementManager.IsUnlocked("fun_speedrunner")
                && AchievementManager.IsUnlocked("fun_fou_du_bus"))
                return;

            long total = AchievementProgressManager.Increment(ProgressKeys.TotalInverseTeleports, 1);

            if (total >= 1L) AchievementManager.Unlock("fun_terres_inconnues");
            if (total >= 10L) AchievementManager.Unlock("fun_speedrunner");
            if (total >= 50L) AchievementManager.Unlock("fun_fou_du_bus");
        }

        public static void CaptureInventoryBeforeTeleport(PlayerControllerB player)
        {
            // The flag is cleared first so no stale value carries over. It stays false once the
            // achievement is unlocked.
            hadScrapBeforeTeleport = false;
            if (AchievementManager.IsUnlocked("fun_mauvais_timing"))
                return;

            if (player.ItemSlots != null)
            {
                // Returns at the first scrap item found in the regular slots.
                foreach (GrabbableObject item in player.ItemSlots)
                {
                    if (item != null && item.itemProperties.isScrap)
                    {
                        hadScrapBeforeTeleport = true;
                        return;
                    }
                }
            }

            GrabbableObject extraItem = player.ItemOnlySlot;
            // Only reached when no regular slot held scrap, so the extra slot decides the result.
            hadScrapBeforeTeleport = extraItem != null && extraItem.itemProperties.isScrap;
        }

        /// <summary>
        /// Also called by RecordNormalTeleport, so each capture applies to one teleport only.
        /// </summary>
        public static void ResetPendingTeleport()
        {
            hadScrapBeforeTeleport = false;
        }
    }
}
