/*
 * Counts noisemaker uses in a persistent progress counter that unlocks milestones at 1, 25 and 100
 * uses. A flag set by BeginNoise lets the first dog reaction during a noise unlock a separate
 * achievement.
 */
using LethalLegends.Achievements;

namespace LethalLegends.Tracking
{
    /// <summary>Tracks local noisemaker uses and the patched, observed reactions from their owner's dog.</summary>
    internal static class FunNoiseTracker
    {
        public static bool IsLocalNoiseActive { get; private set; }

        public static void BeginNoise()
        {
            // The flag is raised only while that achievement is still locked, so reactions after
            // unlocking are ignored.
            IsLocalNoiseActive = !AchievementManager.IsUnlocked("fun_par_ici");
        }

        public static void EndNoise()
        {
            IsLocalNoiseActive = false;
        }

        public static void RecordDogReaction()
        {
            if (!IsLocalNoiseActive)
                return;

            // Clearing the flag first means a second reaction during the same noise does nothing.
            IsLocalNoiseActive = false;

            AchievementManager.Unlock("fun_par_ici");
        }

        public static void RecordNoiseMakerUse()
        {
            long total = AchievementProgressManager.Increment(ProgressKeys.TotalNoiseMakerUses, 1);

            if (total >= 1L) AchievementManager.Unlock("fun_pouet_pouet");
            if (total >= 25L) AchievementManager.Unlock("fun_signalisation");
            if (total >= 100L) AchievementManager.Unlock("fun_insupportable");
        }
    }
}
