/*
 * For each day, tracks how many distinct non-scrap item types each player uses. BeginDay registers
 * living, controlled players: all of them while the group achievement is locked, otherwise only
 * the local player. RecordUse adds item definitions to a player's set, up to 5. At
 * CaptureDayResult, a qualifying local player (alive, controlled, in the ship room, 5 types)
 * unlocks the solo achievement. The group achievement additionally needs every controlled player
 * registered and qualifying, with at least 2 registered.
 */
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class FunEquipmentTracker
{
    private static readonly Dictionary<PlayerControllerB, HashSet<Item>> PlayerEquipment = new();
    private const int RequiredEquipmentTypes = 5;
    private static bool dayActive;

    public static void BeginDay(SelectableLevel level)
    {
        ResetDay();

        // With both achievements unlocked nothing is registered, and dayActive stays false.
        if (AchievementManager.IsUnlocked("fun_forces_speciales") && AchievementManager.IsUnlocked("fun_gign"))
            return;

        if (level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap || StartOfRound.Instance == null)
            return;

        PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
        bool trackGroup = !AchievementManager.IsUnlocked("fun_gign");

        foreach (PlayerControllerB player in StartOfRound.Instance.allPlayerScripts)
        {
            if (player == null || player.isPlayerDead || !player.isPlayerControlled)
                continue;

            if (trackGroup || player == localPlayer)
                PlayerEquipment[player] = new HashSet<Item>();
        }

        // No registered player leaves the day inactive, so RecordUse and CaptureDayResult return
        // at once.
        dayActive = PlayerEquipment.Count > 0;
    }

    public static void RecordUse(PlayerControllerB player, GrabbableObject item)
    {
        if (!dayActive || player == null || player.isPlayerDead || !player.isPlayerControlled ||
            item == null || item.itemProperties == null || item.itemProperties.isScrap)
            return;

        if (!PlayerEquipment.TryGetValue(player, out HashSet<Item> equipment) ||
            equipment.Count >= RequiredEquipmentTypes)
            return;

        // Keyed by itemProperties, so two items of the same kind count as one type.
        equipment.Add(item.itemProperties);
    }

    private static bool HasQualified(PlayerControllerB player, HashSet<Item> equipment)
    {
        return player != null &&
               !player.isPlayerDead &&
               player.isPlayerControlled &&
               player.isInHangarShipRoom &&
               equipment.Count >= RequiredEquipmentTypes;
    }

    public static void CaptureDayResult()
    {
        if (!dayActive)
            return;

        PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
        if (localPlayer != null && PlayerEquipment.TryGetValue(localPlayer, out HashSet<Item> equipment) &&
            HasQualified(localPlayer, equipment))
        {
            AchievementManager.Unlock("fun_forces_speciales");
            // The group check runs only after the local player has qualified.
            if (!AchievementManager.IsUnlocked("fun_gign") && PlayerEquipment.Count >= 2 && HasTeamQualified())
                AchievementManager.Unlock("fun_gign");
        }

        ResetDay();
    }

    private static bool HasTeamQualified()
    {
        StartOfRound round = StartOfRound.Instance;
        if (round == null)
            return false;

        int controlledPlayers = 0;
        foreach (KeyValuePair<PlayerControllerB, HashSet<Item>> entry in PlayerEquipment)
        {
            // A single registered player who is dead, outside the ship or short of 5 types fails
            // the whole team.
            if (!HasQualified(entry.Key, entry.Value))
                return false;

            controlledPlayers++;
        }

        foreach (PlayerControllerB player in round.allPlayerScripts)
        {
            // A controlled player not registered at BeginDay, for example one dead then or joined
            // later, blocks the group unlock.
            if (player != null && player.isPlayerControlled && !PlayerEquipment.ContainsKey(player))
                return false;
        }

        // Three registered players, all qualified, with no unregistered controlled player, give 3
        // and pass.
        return controlledPlayers >= 2;
    }

    public static void ResetDay()
    {
        dayActive = false;
        PlayerEquipment.Clear();
    }
}
