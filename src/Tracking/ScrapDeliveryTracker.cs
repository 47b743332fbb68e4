/*
 * Combines a per-day damage flag with delivered scrap values to unlock delivery achievements and
 * add to value totals in achievement progress. ResetDay clears the flag at the start of a day.
 * RecordDamage and RecordDeath set it before RecordDelivery and CommitDay read it.
 */
using LethalLegends.Achievements;
using UnityEngine;
namespace LethalLegends.Tracking;

internal static class ScrapDeliveryTracker
{
    private static bool tookDamageDuringDay;

    public static void ResetDay() => tookDamageDuringDay = false;

    public static void RecordDamage() => tookDamageDuringDay = true;

    /// <summary>
    /// Disqualifies the day's untouched-delivery success and resets the value delivered without dying.
    /// </summary>
    public static void RecordDeath()
    {
        tookDamageDuringDay = true;
        AchievementProgressManager.ResetCounter(ProgressKeys.ScrapValueWithoutDeath);
    }

    public static void RecordDelivery(int health)
    {
        if (!tookDamageDuringDay)
            AchievementManager.Unlock("scrap_houdini");
        // Only health from 1 to 19 counts; zero or negative health does not.
        if (health > 0 && health < 20)
            AchievementManager.Unlock("scrap_miracule");
    }

    public static void CommitDay(long value, bool survivedDay)
    {
        // Zero or negative values add nothing to any total.
        if (value <= 0) return;
        RecordTotalValue(value);
        RecordDailyValue(value);
        if (survivedDay)
        {
            RecordSurvivalValue(value);
            // Requires surviving the day, taking no damage, and delivering at least 500.
            if (!tookDamageDuringDay && value >= 500)
                AchievementManager.Unlock("scrap_james_bond");
        }
    }

    private static void RecordTotalValue(long value)
    {
        // Increment returns the new running total; for example 950 plus 80 gives 1030, which
        // unlocks the first tier.
        long total = AchievementProgressManager.Increment(ProgressKeys.TotalScrapValue, value);
        if (total >= 1000) AchievementManager.Unlock("scrap_salarie");
        if (total >= 10_000) AchievementManager.Unlock("scrap_patron");
        if (total >= 100_000) AchievementManager.Unlock("scrap_midas");
    }

    private static void RecordDailyValue(long value)
    {
        // These thresholds use the single day's value, not the running total.
        AchievementProgressManager.UpdateRecord(ProgressKeys.BestRoundScrapValue, value);
        if (value >= 200) AchievementManager.Unlock("scrap_businessman");
        if (value >= 500) AchievementManager.Unlock("scrap_la_casa_de_papel");
        if (value >= 1000) AchievementManager.Unlock("scrap_oceans_eleven");
        if (value >= 2000) AchievementManager.Unlock("scrap_tuxedo_winnie_the_pooh");
    }

    private static void RecordSurvivalValue(long value)
    {
        // This total is reset to zero by RecordDeath.
        long total = AchievementProgressManager.Increment(ProgressKeys.ScrapValueWithoutDeath, value);
        if (total >= 10_000) AchievementManager.Unlock("scrap_the_immortal");
    }
}
