/*
 * Keeps two sets per round: enemies that hurt a teammate and enemies that killed one, where a
 * teammate is any player other than the local one. When ConfirmKill reports an enemy's death, that
 * enemy is removed from each set it belongs to, and an achievement unlocks for each set it was
 * found in. ResetRound empties both sets between rounds.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

/// Suit les ennemis ayant blessé ou tué un coéquipier du
/// joueur local, pour les succès "Bodyguard" et "Vengeance".
public static class EnemyCombatTracker
{
    private static readonly HashSet<EnemyAI> EnemiesThatDamagedTeammate = new();
    private static readonly HashSet<EnemyAI> EnemiesThatKilledTeammate = new();

    public static void ResetRound()
    {
        EnemiesThatDamagedTeammate.Clear();
        EnemiesThatKilledTeammate.Clear();
    }

    private static bool IsTeammate(PlayerControllerB player)
    {
        PlayerControllerB? localPlayer = GameNetworkManager.Instance?.localPlayerController;

        // Returns false while no local player is known, so nothing is recorded until one exists.
        return localPlayer != null
               && player != null
               && player != localPlayer;
    }

    public static void RecordTeammateDamage(EnemyAI enemy, PlayerControllerB player)
    {
        if (enemy == null || !IsTeammate(player))
            return;

        EnemiesThatDamagedTeammate.Add(enemy);
    }

    public static void RecordTeammateDeath(EnemyAI enemy, PlayerControllerB player)
    {
        if (enemy == null || !IsTeammate(player))
            return;

        EnemiesThatKilledTeammate.Add(enemy);
    }

    public static void ConfirmKill(EnemyAI enemy)
    {
        // Remove returns true only when the enemy was present, so an enemy awards each achievement
        // at most once.
        if (EnemiesThatDamagedTeammate.Remove(enemy))
            AchievementManager.Unlock("kill_bodyguard");

        if (EnemiesThatKilledTeammate.Remove(enemy))
        {
            AchievementManager.Unlock("kill_vengeance");

            // This unlock is checked only inside the killer branch, so the enemy must have killed
            // a teammate as well as being a FlowermanAI.
            if (enemy is FlowermanAI)
                AchievementManager.Unlock("kill_john_wick");
        }
    }
}
