/*
 * Links a teleporter button press to the teleport it causes. RecordButtonPress remembers the
 * teleporter for ten real-time seconds. ConsumeRequest accepts one matching request within that
 * window and clears the press either way. IsTeammate and IsInDanger describe the teleported
 * player, and the Record methods unlock achievements for living or body teleports.
 */
using GameNetcodeStuff;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking
{
    /// <summary>Tracks fun achievements unlocked by physically using a teleporter.</summary>
    internal static class FunTeleportOperatorTracker
    {
        private static ShipTeleporter pendingTeleporter;
        private static float expiresAt;

        public static void RecordButtonPress(ShipTeleporter teleporter)
        {
            pendingTeleporter = teleporter;
            expiresAt = Time.realtimeSinceStartup + 10f;
        }

        public static bool ConsumeRequest(ShipTeleporter teleporter)
        {
            // A request from a different teleporter leaves the pending press untouched.
            if (pendingTeleporter != teleporter)
                return false;

            bool validPress = Time.realtimeSinceStartup <= expiresAt;
            Reset();
            return validPress;
        }

        public static bool IsTeammate(PlayerControllerB player)
        {
            PlayerControllerB local = GameNetworkManager.Instance?.localPlayerController;
            // The local player never counts as their own teammate.
            return local != null && player != null && player != local;
        }

        public static bool IsInDanger(PlayerControllerB player)
        {
            // Returns false once the danger achievement is unlocked, so the enemy scan is skipped.
            if (AchievementManager.IsUnlocked("fun_ange_de_la_mort"))
                return false;

            // Danger means health from 1 to 19 plus a living enemy within five meters, checked as
            // squared distance 25.
            if (player.health <= 0 || player.health >= 20)
                return false;

            RoundManager round = RoundManager.Instance;
            if (round == null)
                return false;

            foreach (EnemyAI enemy in round.SpawnedEnemies)
            {
                if (enemy == null || enemy.isEnemyDead)
                    continue;

                if ((enemy.transform.position - player.transform.position).sqrMagnitude <= 25f)
                    return true;
            }

            return false;
        }

        public static void RecordLivingTeleport(bool wasInDanger)
        {
            AchievementManager.Unlock("fun_scientifique_fou");
            if (wasInDanger)
                AchievementManager.Unlock("fun_ange_de_la_mort");
        }

        public static void RecordBodyTeleport()
        {
            AchievementManager.Unlock("fun_too_late");
        }

        public static void Reset()
        {
            pendingTeleporter = null;
            expiresAt = 0f;
        }
    }
}
