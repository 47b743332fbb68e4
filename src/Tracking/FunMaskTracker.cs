/*
 * Times how long one mask is held, in real time. BeginHold starts the clock for a new mask.
 * EndHold for that same mask unlocks the achievement when at least three seconds have passed.
 * Cancel discards the hold without unlocking. Only one mask is tracked at a time.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    /// <summary>Tracks only the real time spent holding the Fun mask.</summary>
    internal static class FunMaskTracker
    {
        private const float RequiredDuration = 3f;

        private static HauntedMaskItem activeMask;
        private static float startedAt;

        public static void BeginHold(HauntedMaskItem mask)
        {
            // A repeated begin for the mask already held keeps the first start time, so the clock
            // is not restarted.
            if (activeMask == mask)
                return;

            activeMask = mask;
            startedAt = Time.realtimeSinceStartup;
        }

        public static void EndHold(HauntedMaskItem mask)
        {
            if (activeMask != mask)
                return;

            bool qualified = Time.realtimeSinceStartup - startedAt >= RequiredDuration;
            Reset();

            if (qualified)
                AchievementManager.Unlock("fun_selection_naturelle");
        }

        public static void Cancel(HauntedMaskItem mask)
        {
            if (activeMask == mask)
                Reset();
        }

        public static void Reset()
        {
            activeMask = null;
            startedAt = 0f;
        }
    }
}
