/*
 * Tracks company bell rings in three ways. A lifetime total unlocks achievements at 1, 10 and 100
 * rings, and a per-visit count unlocks one at 10. For an attack window, RecordRingForAttack stamps
 * the time. An attack within 10 seconds while the local player is alive and controlled arms a
 * pending flag. If the player is still alive when RecordAttackFinished runs, an achievement
 * unlocks. Deaths and ResetVisit clear the window and the flag.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class FunCompanyBellTracker
{
    private const float AttackWindow = 10f;
    /// <summary>
    /// NegativeInfinity makes the elapsed time infinite, so no attack counts until a ring is
    /// stamped.
    /// </summary>
    private static float lastRingTime = float.NegativeInfinity;
    private static int visitRings;
    private static bool pendingAttackSurvival;

    public static void RecordRing()
    {
        RecordTotalRing();
        // The attack timestamp is set only through RecordRingForAttack, not by this method.
        RecordVisitRing();
    }

    public static void RecordRingForAttack()
    {
        if (AchievementManager.IsUnlocked("fun_petit_filou"))
            return;

        lastRingTime = Time.realtimeSinceStartup;
    }

    private static void RecordTotalRing()
    {
        long total = AchievementProgressManager.Increment(ProgressKeys.TotalCompanyBellRings, 1);
        if (total >= 1)
            AchievementManager.Unlock("fun_serveur");
        if (total >= 10)
            AchievementManager.Unlock("fun_ding_dong");
        if (total >= 100)
            AchievementManager.Unlock("fun_harceleur");
    }

    private static void RecordVisitRing()
    {
        // Counting stops at 10, so the per-visit unlock fires once until ResetVisit.
        if (visitRings >= 10)
            return;

        visitRings++;
        if (visitRings == 10)
            AchievementManager.Unlock("fun_driiiiiiing");
    }

    public static void RecordAttack()
    {
        if (AchievementManager.IsUnlocked("fun_petit_filou"))
            return;

        // A ring at 100.0 s and an attack at 108.5 s give 8.5 and pass; an attack at 111 s gives
        // 11 and is ignored.
        if (Time.realtimeSinceStartup - lastRingTime > AttackWindow)
            return;

        GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player == null || player.isPlayerDead || !player.isPlayerControlled)
            return;

        pendingAttackSurvival = true;
        // Clearing the timestamp lets one ring arm at most one attack.
        lastRingTime = float.NegativeInfinity;
    }

    public static void RecordAttackFinished()
    {
        if (!pendingAttackSurvival)
            return;

        // The flag is consumed before the checks, so a finished attack clears it even when the
        // player did not survive.
        pendingAttackSurvival = false;

        GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        if (player == null || player.isPlayerDead || !player.isPlayerControlled)
            return;

        AchievementManager.Unlock("fun_petit_filou");
    }

    public static void RecordDeath()
    {
        pendingAttackSurvival = false;
        lastRingTime = float.NegativeInfinity;
    }

    public static void ResetVisit()
    {
        visitRings = 0;
        pendingAttackSurvival = false;
        lastRingTime = float.NegativeInfinity;
    }
}
