/*
 * Tracks which vanilla scrap types have been picked up, in two sets. The lifetime set is stored as
 * comma-joined text in achievement progress. The run set is stored in the host's save file through
 * ES3. InitializeSession loads the lifetime set once per process and the run set on each session.
 * RecordPickup adds to both, writes the lifetime text at once and only marks the run set dirty,
 * and CommitDay or ResetRun writes the run set later. Set sizes feed progress counters, and full
 * coverage of the catalog unlocks achievements.
 */
using System;
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class ScrapCollectionTracker
{
    private const string SaveKey = "LethalLegends_RunScrapCollection";
    /// <summary>
    /// Left untouched by ClearSession, so it persists across sessions once loaded.
    /// </summary>
    private static readonly HashSet<string> LifetimeCollection = new(StringComparer.Ordinal);
    private static readonly HashSet<string> RunCollection = new(StringComparer.Ordinal);
    private static bool lifetimeInitialized;
    private static bool sessionInitialized;
    /// <summary>
    /// True when the run set has changes not yet written to the save file.
    /// </summary>
    private static bool isDirty;
    private static string? activeSaveFile;

    public static void InitializeSession()
    {
        ClearSession();
        InitializeLifetime();
        // Initialized for every player, so clients still count pickups in memory even though only
        // the host saves.
        sessionInitialized = true;

        StartOfRound startOfRound = StartOfRound.Instance;
        var networkManager = GameNetworkManager.Instance;
        if (startOfRound != null && networkManager != null && startOfRound.IsHost &&
            !startOfRound.isChallengeFile && !string.IsNullOrWhiteSpace(networkManager.currentSaveFileName))
        {
            activeSaveFile = networkManager.currentSaveFileName;
            try
            {
                // A missing key loads an empty string, which leaves the run set empty.
                LoadCollection(ES3.Load(SaveKey, activeSaveFile, string.Empty), RunCollection);
            }
            catch (System.Exception ex)
            {
                RunCollection.Clear();
                // After a failed load the save file is dropped, so the run set is never written
                // this session.
                activeSaveFile = null;
                LethalLegendsPlugin.Log.LogWarning($"[SCRAP][COLLECTION] Load failed: {ex}");
            }
        }
        UpdateProgress();
        CheckAchievements();
    }

    private static void InitializeLifetime()
    {
        // Loaded only once, because later pickups keep the in-memory set ahead of the stored text.
        if (lifetimeInitialized) return;
        LoadCollection(AchievementProgressManager.GetValue(ProgressKeys.LifetimeScrapCollection),
            LifetimeCollection);
        lifetimeInitialized = true;
    }

    private static void LoadCollection(string saved, HashSet<string> collection)
    {
        collection.Clear();
        // Empty entries from input such as "" or "a,,b" are removed, and names not in the catalog
        // are dropped, so they disappear the next time the lifetime text is rewritten.
        foreach (string name in saved.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries))
            if (ScrapCatalog.IsVanilla(name)) collection.Add(name);
    }

    public static void RecordPickup(GrabbableObject item)
    {
        if (!sessionInitialized || item == null || !item.itemProperties.isScrap) return;
        string name = item.itemProperties.name;
        if (!ScrapCatalog.IsVanilla(name)) return;

        bool addedLifetime = LifetimeCollection.Add(name);
        bool addedRun = RunCollection.Add(name);
        // The type is already in both sets, so there is nothing to write or check.
        if (!addedLifetime && !addedRun) return;

        // The whole lifetime set is rejoined and stored on each new type.
        if (addedLifetime)
            AchievementProgressManager.SetValue(ProgressKeys.LifetimeScrapCollection,
                string.Join(",", LifetimeCollection));
        // The run set is written later by CommitDay or ResetRun rather than on every pickup.
        if (addedRun) isDirty = true;

        UpdateProgress();
        CheckAchievements();
    }

    private static void UpdateProgress()
    {
        AchievementProgressManager.SetCounter(ProgressKeys.LifetimeScrapTypesCount, LifetimeCollection.Count);
        AchievementProgressManager.SetCounter(ProgressKeys.RunScrapTypesCount, RunCollection.Count);
    }

    private static void CheckAchievements()
    {
        if (ScrapCatalog.ContainsAll(LifetimeCollection))
            AchievementManager.Unlock("scrap_professeur_chen");
        if (ScrapCatalog.ContainsAll(RunCollection))
            AchievementManager.Unlock("scrap_gotta_catch_them_all");
    }

    /// <summary>
    /// Persists the run's collected scrap types at the end of a day.
    /// </summary>
    public static void CommitDay()
    {
        if (!sessionInitialized) return;
        SaveRun();
    }

    private static void SaveRun()
    {
        // Without pending changes there is nothing new to write.
        if (!sessionInitialized || !isDirty || string.IsNullOrWhiteSpace(activeSaveFile)) return;
        StartOfRound startOfRound = StartOfRound.Instance;
        GameNetworkManager networkManager = GameNetworkManager.Instance;
        if (startOfRound == null || networkManager == null || !startOfRound.IsHost ||
            networkManager.currentSaveFileName != activeSaveFile)
            return;
        try
        {
            ES3.Save(SaveKey, string.Join(",", RunCollection), activeSaveFile);
            // Cleared only after a successful write, so a failed save is retried at the next
            // commit.
            isDirty = false;
        }
        catch (System.Exception ex)
        {
            LethalLegendsPlugin.Log.LogWarning($"[SCRAP][COLLECTION] Save failed: {ex}");
        }
    }

    /// <summary>
    /// Starts the campaign-run collection from zero when the host explicitly resets the run.
    /// </summary>
    public static void ResetRun()
    {
        if (!sessionInitialized) return;
        RunCollection.Clear();
        // Marked dirty so the empty set overwrites the saved run collection.
        isDirty = true;
        UpdateProgress();
        SaveRun();
    }

    public static void EndSession()
    {
        ClearSession();
        // Only the run counter is reset; the lifetime counter keeps its value.
        AchievementProgressManager.ResetCounter(ProgressKeys.RunScrapTypesCount);
    }

    private static void ClearSession()
    {
        RunCollection.Clear();
        sessionInitialized = false;
        isDirty = false;
        activeSaveFile = null;
    }
}
