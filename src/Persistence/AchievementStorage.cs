/*
 * Keeps achievement and progress data in a BepInEx config file while holding disk writes back
 * until Flush is called. Initialize must run first: it binds the comma-separated unlocked list and
 * turns off automatic saving, so setting a value only changes memory. Save, BindProgress entries
 * and any config change mark the store dirty through SaveProgress. Flush writes the file only when
 * something is dirty. Load and Save throw while uninitialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;

namespace LethalLegends.Persistence;

public static class AchievementStorage
{
    private static ConfigFile? configFile;
    private static bool isDirty;

    private static ConfigEntry<string>? savedAchievements;

    public static void Initialize(ConfigFile config)
    {
        configFile = config;
        // With automatic saving off, each assignment to a bound entry stays in memory until Flush
        // calls Save.
        configFile.SaveOnConfigSet = false;
        savedAchievements = config.Bind(
            "Achievements",
            "Unlocked",
            "",
            "Liste des succès débloqués par le joueur.");

        // Any change to any entry in this file marks it dirty, including entries bound later
        // through BindProgress.
        configFile.SettingChanged += (_, _) => SaveProgress();

        // Starts dirty, so the first Flush writes the file even if nothing changed.
        isDirty = true;
    }

    public static HashSet<string> Load()
    {
        if (savedAchievements == null)
        {
            throw new InvalidOperationException(
                "AchievementStorage n'est pas initialisé."
            );
        }

        // RemoveEmptyEntries makes an empty stored value load as an empty set, and the set folds
        // duplicate ids, so "a,,b,a" loads as {a, b}.
        return savedAchievements.Value
            .Split(
                [','],
                StringSplitOptions.RemoveEmptyEntries
            )
            .ToHashSet();
    }

    public static void Save(IEnumerable<string> achievementIds)
    {
        if (savedAchievements == null)
        {
            throw new InvalidOperationException(
                "AchievementStorage n'est pas initialisé."
            );
        }

        // Overwrites the whole list, so callers pass every unlocked id and not only new ones.
        savedAchievements.Value =
            string.Join(",", achievementIds);

        SaveProgress();
    }

    public static ConfigEntry<T> BindProgress<T>(
        string key,
        T defaultValue)
    {
        if (configFile == null)
        {
            throw new InvalidOperationException(
                "AchievementStorage n'est pas initialisé."
            );
        }

        // Each key becomes its own entry in the "Progress" section, typed by T with defaultValue
        // used when the key is absent.
        return configFile.Bind(
            "Progress",
            key,
            defaultValue,
            "Progression persistante : " + key);
    }

    public static void SaveProgress()
    {
        // Only sets the flag; the actual write happens in Flush.
        isDirty = true;
    }

    public static void Flush()
    {
        if (configFile == null || !isDirty)
        {
            return;
        }

        try
        {
            configFile.Save();
            // The flag is cleared only after a successful write, so a failed save is retried on
            // the next Flush.
            isDirty = false;
        }
        catch (Exception ex)
        {
            LethalLegendsPlugin.Log.LogError(
                $"Failed to save achievement progress: {ex}");
        }
    }
}
