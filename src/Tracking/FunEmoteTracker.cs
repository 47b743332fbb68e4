/*
 * Reacts to emotes. For emote ID 2, it checks whether another living, controlled player within 5
 * units lies close to the camera's forward direction. For emote ID 1 during an active day, it
 * records the enemy types of living enemies within 5 units. It also hands the first nearby enemy
 * to LegendaryDayTracker when that tracker needs a dance. At CaptureDayResult, the collected types
 * unlock achievements at 1 and 3 types, but only if the local player is alive, controlled and in
 * the ship room. BeginDay and ResetDay clear the per-day set.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class FunEmoteTracker
{
    private static readonly HashSet<EnemyType> DancedEnemyTypes = new();
    /// <summary>
    /// A squared distance of 25 equals 5 units and is compared with sqrMagnitude, which avoids a
    /// square root.
    /// </summary>
    private const float PointDistanceSquared = 25f;
    /// <summary>
    /// The dot product of two unit vectors is the cosine of the angle between them, so 0.9 accepts
    /// about 25.8 degrees off the view direction.
    /// </summary>
    private const float PointDirectionThreshold = 0.9f;
    private const float DanceDistanceSquared = 25f;
    private const int RequiredEnemyTypes = 3;
    private static bool dayActive;

    public static void RecordEmote(PlayerControllerB player, int emoteID)
    {
        if (emoteID == 2)
            CheckPointing(player);
        else if (emoteID == 1)
            CheckDancing(player);
    }

    private static void CheckPointing(PlayerControllerB player)
    {
        if (AchievementManager.IsUnlocked("fun_malpoli"))
            return;

        if (StartOfRound.Instance == null || player.gameplayCamera == null)
            return;

        Transform camera = player.gameplayCamera.transform;
        foreach (PlayerControllerB other in StartOfRound.Instance.allPlayerScripts)
        {
            if (other == null || other == player || other.isPlayerDead || !other.isPlayerControlled)
                continue;

            if ((other.transform.position - player.transform.position).sqrMagnitude > PointDistanceSquared)
                continue;

            // The aim point is one unit above the other player's position, measured from the
            // camera.
            Vector3 target = other.transform.position + Vector3.up - camera.position;
            if (Vector3.Dot(camera.forward, target.normalized) >= PointDirectionThreshold)
            {
                AchievementManager.Unlock("fun_malpoli");
                return;
            }
        }
    }

    public static void BeginDay(SelectableLevel level)
    {
        ResetDay();
        dayActive = level != null && level.planetHasTime && level.spawnEnemiesAndScrap;
    }

    private static void CheckDancing(PlayerControllerB player)
    {
        if (!dayActive)
            return;

        bool needsAllTypes = !AchievementManager.IsUnlocked("fun_emote_diff");
        bool needsThreeTypes = !AchievementManager.IsUnlocked("fun_taunter_professionnel");
        bool needsLegendaryDance = LegendaryDayTracker.NeedsDance;
        // Once the three-type achievement is unlocked, a single type is enough for the remaining
        // one.
        int requiredTypes = needsThreeTypes ? 3 : 1;

        // With the three-type achievement still locked and two types in the set, collection
        // continues; with three types it stops.
        bool needsDiversityDance = (needsAllTypes || needsThreeTypes) && DancedEnemyTypes.Count < requiredTypes;
        if (!needsDiversityDance && !needsLegendaryDance)
            return;

        if (RoundManager.Instance == null)
            return;

        Vector3 playerPosition = player.transform.position;
        foreach (EnemyAI enemy in RoundManager.Instance.SpawnedEnemies)
        {
            if (enemy == null || enemy.isEnemyDead || enemy.enemyType == null)
                continue;

            if ((enemy.transform.position - playerPosition).sqrMagnitude > DanceDistanceSquared)
                continue;

            if (needsLegendaryDance)
            {
                LegendaryDayTracker.RecordDance(enemy);
                // Only the first enemy in range is passed to the legendary tracker on each emote.
                needsLegendaryDance = false;
            }

            if (needsDiversityDance)
            {
                DancedEnemyTypes.Add(enemy.enemyType);
                needsDiversityDance = DancedEnemyTypes.Count < requiredTypes;
            }

            // Scanning stops as soon as neither need remains.
            if (!needsDiversityDance && !needsLegendaryDance)
                return;
        }
    }

    public static void CaptureDayResult()
    {
        if (!dayActive)
            return;

        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        // Types collected during the day count only if the local player ends it alive, controlled
        // and in the ship room; the set is cleared either way.
        if (player != null && !player.isPlayerDead && player.isPlayerControlled && player.isInHangarShipRoom)
        {
            if (DancedEnemyTypes.Count >= 1)
                AchievementManager.Unlock("fun_emote_diff");

            if (DancedEnemyTypes.Count >= 3)
                AchievementManager.Unlock("fun_taunter_professionnel");
        }

        ResetDay();
    }

    public static void ResetDay()
    {
        dayActive = false;
        DancedEnemyTypes.Clear();
    }
}
