/*
 * Turns each resolved death into persistent progress counters and streak achievements. Every death
 * increments the total and its per-type counter. A specific cause extends the streak when it
 * matches the stored last type, while a generic cause clears the streak and the stored type. The
 * resulting streak length decides which achievements unlock.
 */
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

public static class DeathTracker
{
    public static void RecordDeath(string deathType, bool isSpecific = true)
    {
        AchievementProgressManager.Increment(ProgressKeys.TotalDeaths);
        AchievementProgressManager.Increment(ProgressKeys.DeathsByType(deathType));

        long streak = isSpecific ? UpdateDeathStreak(deathType) : ResetDeathStreak();
        CheckAchievements(streak);
    }

    private static long UpdateDeathStreak(string deathType)
    {
        // A new type restarts the streak at 1, so the sequence A, A, B gives streaks 1, 2, 1.
        if (AchievementProgressManager.GetValue(ProgressKeys.LastDeathType) != deathType)
        {
            AchievementProgressManager.SetValue(ProgressKeys.LastDeathType, deathType);
            AchievementProgressManager.SetCounter(ProgressKeys.DeathStreak, 1);
            return 1;
        }

        return AchievementProgressManager.Increment(ProgressKeys.DeathStreak);
    }

    private static long ResetDeathStreak()
    {
        AchievementProgressManager.ResetCounter(ProgressKeys.DeathStreak);
        AchievementProgressManager.SetValue(ProgressKeys.LastDeathType, "");
        return 0;
    }

    private static void CheckAchievements(long streak)
    {
        // Thresholds are cumulative: a streak of 10 also satisfies the check at 3.
        if (streak >= 3)
            AchievementManager.Unlock("death_jamais_2_sans_3");

        if (streak >= 10)
            AchievementManager.Unlock("death_darwin_award");
    }
}
