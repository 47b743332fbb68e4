/*
 * Each day, a once-per-second coroutine on StartOfRound records when each living enemy first came
 * within five meters of the local player. An enemy that stays in range for thirty seconds sets the
 * qualified flag, which ends the loop. When the local player attacks an enemy, RecordAttack drops
 * that enemy's timer, so hitting an enemy restarts its count. The achievement is granted only in
 * CaptureDayResult, and only if the player is then alive in the ship. ResetDay stops the coroutine
 * and clears all shared state; both BeginDay and CaptureDayResult call it.
 */
using System.Collections;
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    /// <summary>Tracks whether local player stays within 5 meters of active enemies for 30 seconds.</summary>
    internal static class FunStealthTracker
    {
        private const float RequiredDuration = 30f;
        /// <summary>
        /// Five meters squared, compared against sqrMagnitude so no square root is needed.
        /// </summary>
        private const float DistanceSquared = 25f;

        /// <summary>
        /// Cached so each tick reuses one wait object instead of allocating a new one.
        /// </summary>
        private static readonly WaitForSeconds CheckInterval = new WaitForSeconds(1f);
        /// <summary>
        /// Maps each enemy in range to the Time.time at which it entered. An entry is removed once
        /// the enemy moves out of range or dies, which resets its timer.
        /// </summary>
        private static readonly Dictionary<EnemyAI, float> NearbyEnemies = new Dictionary<EnemyAI, float>();
        private static readonly List<EnemyAI> EnemiesToRemove = new List<EnemyAI>();
        private static StartOfRound coroutineOwner;
        private static Coroutine trackingCoroutine;
        private static bool qualified;

        public static void BeginDay(StartOfRound round)
        {
            ResetDay();

            if (AchievementManager.IsUnlocked("fun_assassins_creed"))
                return;

            SelectableLevel level = round.currentLevel;
            // Tracking only starts on levels that have a day clock and spawn enemies.
            if (level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap)
                return;

            coroutineOwner = round;
            trackingCoroutine = round.StartCoroutine(TrackNearbyEnemies());
        }

        private static IEnumerator TrackNearbyEnemies()
        {
            while (!qualified)
            {
                yield return CheckInterval;

                GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
                StartOfRound round = StartOfRound.Instance;
                // Any state in which the player cannot be near enemies clears every timer, so the
                // thirty seconds must be continuous.
                if (player == null || player.isPlayerDead || !player.isPlayerControlled
                    || round == null || round.shipIsLeaving || round.inShipPhase)
                {
                    NearbyEnemies.Clear();
                    continue;
                }

                if (player.isInHangarShipRoom || RoundManager.Instance == null)
                {
                    NearbyEnemies.Clear();
                    continue;
                }

                CheckNearbyEnemies(player);
            }

            NearbyEnemies.Clear();
            EnemiesToRemove.Clear();
            trackingCoroutine = null;
            coroutineOwner = null;
        }

        private static void CheckNearbyEnemies(GameNetcodeStuff.PlayerControllerB player)
        {
            Vector3 playerPosition = player.transform.position;
            float now = Time.time;

            // Removals are collected first because a Dictionary cannot be modified while it is
            // being enumerated.
            EnemiesToRemove.Clear();
            foreach (KeyValuePair<EnemyAI, float> entry in NearbyEnemies)
            {
                if (!IsNearby(entry.Key, playerPosition))
                    EnemiesToRemove.Add(entry.Key);
            }
            foreach (EnemyAI enemy in EnemiesToRemove)
                NearbyEnemies.Remove(enemy);

            foreach (EnemyAI enemy in RoundManager.Instance.SpawnedEnemies)
            {
                if (!IsNearby(enemy, playerPosition))
                    continue;

                // A newly seen enemy is stamped with now. An enemy already stamped qualifies once
                // thirty seconds have passed: one first seen at 10 s qualifies on the first tick
                // where now is 40 s or later.
                if (!NearbyEnemies.TryGetValue(enemy, out float firstSeenAt))
                {
                    NearbyEnemies[enemy] = now;
                }
                else if (now - firstSeenAt >= RequiredDuration)
                {
                    qualified = true;
                    return;
                }
            }
        }

        private static bool IsNearby(EnemyAI enemy, Vector3 position)
        {
            return enemy != null
                && !enemy.isEnemyDead
                && (enemy.transform.position - position).sqrMagnitude <= DistanceSquared;
        }

        public static void RecordAttack(EnemyAI enemy, GameNetcodeStuff.PlayerControllerB attacker)
        {
            // Ignored unless tracking is running, the day has not qualified and at least one enemy
            // is being timed.
            if (trackingCoroutine == null || qualified || NearbyEnemies.Count == 0)
                return;

            GameNetcodeStuff.PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
            if (localPlayer == null || attacker != localPlayer)
                return;

            NearbyEnemies.Remove(enemy);
        }

        public static void CaptureDayResult()
        {
            if (qualified)
            {
                GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
                if (player != null && !player.isPlayerDead && player.isPlayerControlled && player.isInHangarShipRoom)
                    AchievementManager.Unlock("fun_assassins_creed");
            }

            ResetDay();
        }

        public static void ResetDay()
        {
            if (coroutineOwner != null && trackingCoroutine != null)
                coroutineOwner.StopCoroutine(trackingCoroutine);

            trackingCoroutine = null;
            coroutineOwner = null;
            qualified = false;
            NearbyEnemies.Clear();
            EnemiesToRemove.Clear();
        }
    }
}
