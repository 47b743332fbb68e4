/*
 * Keeps a streak of days on which the local player was teleported and survived. The streak is
 * stored per save file with ES3, and only a host on a non-challenge file loads or saves it.
 * InitializeSession loads the streak. Each day then runs BeginDay (snapshot of living players'
 * client ids), RecordTeleport and RecordDeath, CaptureDayResult (fix the outcome) and CommitDay
 * (update the streak, unlock, save). ResetRun stores a zero streak; EndSession clears the streak
 * without saving. Achievements cover one such day, a whole team teleported and surviving, and a
 * streak of 10.
 */
using System;
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;
using Unity.Netcode;

namespace LethalLegends.Tracking;

internal static class FunInverseSurvivalTracker
{
    /// <summary>
    /// Key under which the streak is stored inside the current save file.
    /// </summary>
    private const string SaveKey = "LethalLegends_InverseTeleportSurvivalStreak";
    private static readonly HashSet<ulong> DayPlayers = new();
    private static readonly HashSet<ulong> TeleportedPlayers = new();
    private static bool sessionInitialized;
    private static bool dayActive;
    private static bool resultCaptured;
    private static bool survivedWithTeleport;
    private static bool teamSucceeded;
    private static bool diedDuringDay;
    /// <summary>
    /// Save file the streak was loaded from. SaveRun writes only while the game's current save file
    /// still equals this one.
    /// </summary>
    private static string activeSaveFile;
    private static long streak;
    /// <summary>
    /// Marks a streak change not yet written to the save file.
    /// </summary>
    private static bool isDirty;

    public static void InitializeSession()
    {
        // Clearing first means a non-host, challenge or failed load leaves streak 0 and no save
        // file, so SaveRun will not write.
        ClearSession();
        sessionInitialized = true;

        StartOfRound round = StartOfRound.Instance;
        GameNetworkManager network = GameNetworkManager.Instance;
        if (round != null && network != null && round.IsHost && !round.isChallengeFile &&
            !string.IsNullOrWhiteSpace(network.currentSaveFileName))
        {
            activeSaveFile = network.currentSaveFileName;
            try
            {
                // A missing key yields the default 0, and Math.Max lifts any stored negative value
                // to 0.
                streak = Math.Max(0, ES3.Load<long>(SaveKey, activeSaveFile, 0));
            }
            catch (Exception ex)
            {
                streak = 0;
                // Dropping the save file after a failed load keeps later saves from writing to it.
                activeSaveFile = null;
                LethalLegendsPlugin.Log.LogWarning($"[FUN][INVERSE] Load failed: {ex.Message}");
            }
        }

        // The counter is published and the 10-day check runs even when nothing was loaded.
        UpdateProgress();
        CheckStreak();
    }

    public static void BeginDay(SelectableLevel level)
    {
        ResetDay();

        // With all three achievements unlocked no day is tracked, so resultCaptured stays false
        // and CommitDay leaves the streak unchanged.
        if (!sessionInitialized || AreAllAchievementsUnlocked() || level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap)
            return;

        PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
        if (players == null)
            return;

        foreach (PlayerControllerB player in players)
        {
            if (player != null && player.isPlayerControlled && !player.isPlayerDead)
                DayPlayers.Add(player.playerClientId);
        }

        dayActive = DayPlayers.Count > 0;
    }

    public static void RecordTeleport(PlayerControllerB player)
    {
        if (!dayActive || player == null || player.isPlayerDead || !player.isPlayerControlled)
            return;

        // Teleports count only for players in the start-of-day snapshot.
        if (DayPlayers.Contains(player.playerClientId))
            TeleportedPlayers.Add(player.playerClientId);
    }

    public static void RecordDeath()
    {
        if (!dayActive)
            return;

        diedDuringDay = true;
        // A death resets and saves the streak immediately rather than waiting for CommitDay.
        if (streak == 0)
            return;

        streak = 0;
        isDirty = true;
        UpdateProgress();
        SaveRun();
    }

    public static void CaptureDayResult()
    {
        if (!dayActive || resultCaptured)
            return;

        // Turning dayActive off stops later teleports and deaths from changing this day's result.
        dayActive = false;
        resultCaptured = true;

        PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
        // HasSurvived returns false for a null player before playerClientId is read, because &&
        // stops at the first false.
        survivedWithTeleport = !diedDuringDay && HasSurvived(localPlayer) &&
                               TeleportedPlayers.Contains(localPlayer.playerClientId);
        // The team check is skipped once its achievement is unlocked.
        teamSucceeded = survivedWithTeleport &&
                        !AchievementManager.IsUnlocked("fun_roulette_russe") &&
                        CheckTeamSurvival();
    }

    private static bool HasSurvived(PlayerControllerB player)
    {
        return player != null && player.isPlayerControlled && !player.isPlayerDead && player.isInHangarShipRoom;
    }

    private static bool CheckTeamSurvival()
    {
        // Three day players with only two teleported fail the subset test.
        if (DayPlayers.Count < 2 || !DayPlayers.IsSubsetOf(TeleportedPlayers))
            return false;

        PlayerControllerB[] players = StartOfRound.Instance?.allPlayerScripts;
        if (players == null)
            return false;

        int survivors = 0;
        foreach (PlayerControllerB player in players)
        {
            if (player == null)
                continue;

            if (!DayPlayers.Contains(player.playerClientId))
            {
                // A controlled player outside the snapshot fails the team result.
                if (player.isPlayerControlled)
                    return false;
                continue;
            }

            if (!HasSurvived(player))
                return false;
            survivors++;
        }

        // Every snapshot player must be found in the current player list and have survived.
        return survivors == DayPlayers.Count;
    }

    public static void CommitDay()
    {
        if (!sessionInitialized || !resultCaptured)
            return;

        if (survivedWithTeleport)
        {
            AchievementManager.Unlock("fun_chad");
            // The limit check keeps the increment from overflowing.
            if (streak < long.MaxValue)
            {
                streak++;
                isDirty = true;
            }
        }
        else if (streak != 0)
        {
            streak = 0;
            isDirty = true;
        }

        if (teamSucceeded)
            AchievementManager.Unlock("fun_roulette_russe");

        UpdateProgress();
        CheckStreak();
        // Writes only when the streak changed, the session is hosted, and the save file still
        // matches.
        SaveRun();
        ResetDay();
    }

    private static void UpdateProgress()
    {
        AchievementProgressManager.SetCounter(ProgressKeys.InverseTeleportSurvivalStreak, streak);
    }

    private static void CheckStreak()
    {
        if (streak >= 10)
            AchievementManager.Unlock("fun_roi_demon_immortel");
    }

    private static void SaveRun()
    {
        if (!sessionInitialized || !isDirty || string.IsNullOrWhiteSpace(activeSaveFile))
            return;

        StartOfRound round = StartOfRound.Instance;
        GameNetworkManager network = GameNetworkManager.Instance;
        // Skips writing if hosting has ended or a different save file is loaded.
        if (round == null || network == null || !round.IsHost || network.currentSaveFileName != activeSaveFile)
            return;

        try
        {
            ES3.Save(SaveKey, streak, activeSaveFile);
            // isDirty stays true on failure, so the next SaveRun tries again.
            isDirty = false;
        }
        catch (Exception ex)
        {
            LethalLegendsPlugin.Log.LogWarning($"[FUN][INVERSE] Save failed: {ex.Message}");
        }
    }

    public static void ResetRun()
    {
        if (!sessionInitialized)
            return;

        ResetDay();
        // Unlike EndSession, this stores the zero streak to the save file.
        streak = 0;
        isDirty = true;
        UpdateProgress();
        SaveRun();
    }

    public static void EndSession()
    {
        ClearSession();
        // Publishes the cleared streak of 0 to the progress counter without saving.
        UpdateProgress();
    }

    private static void ClearSession()
    {
        ResetDay();
        streak = 0;
        isDirty = false;
        activeSaveFile = null;
        sessionInitialized = false;
    }

    private static void ResetDay()
    {
        DayPlayers.Clear();
        TeleportedPlayers.Clear();
        dayActive = false;
        resultCaptured = false;
        survivedWithTeleport = false;
        teamSucceeded = false;
        diedDuringDay = false;
    }

    private static bool AreAllAchievementsUnlocked()
    {
        return AchievementManager.IsUnlocked("fun_chad") &&
               AchievementManager.IsUnlocked("fun_roulette_russe") &&
               AchievementManager.IsUnlocked("fun_roi_demon_immortel");
    }
}
