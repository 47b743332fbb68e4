/*
 * Manages the title the local player has equipped, stored in the config file as the achievement's
 * Title string. Equipping checks that some unlocked achievement carries that title, and any actual
 * change to the selection is sent through TitleNetworkSync. Translation happens only at display
 * time via GetLocalizedTitle. Until Initialize binds the entry, reads give an empty string and
 * equip or unequip do nothing.
 */
using System.Collections.Generic;
using System.Linq;
using BepInEx.Configuration;
using LethalLegends.Achievements;
using LethalLegends.Localization;

namespace LethalLegends.Titles;

public static class TitleManager
{
    private static ConfigEntry<string>? selectedTitle;
    private static readonly Dictionary<string, AchievementDefinition> TitlesByName = new();

    public static void Initialize(ConfigFile config)
    {
        selectedTitle = config.Bind(
            "Titles",
            "SelectedTitle",
            "",
            "Titre actuellement équipé par le joueur.");
    }

    public static string GetSelectedTitle()
    {
        return selectedTitle?.Value ?? "";
    }

    /// <summary>
    /// Returns true when the title is now equipped, false when uninitialized or when no unlocked
    /// achievement has this exact title.
    /// </summary>
    public static bool EquipTitle(string title)
    {
        if (selectedTitle == null)
        {
            return false;
        }

        bool unlocked = AchievementManager.GetAll()
            .Any(achievement =>
                achievement.Title == title &&
                AchievementManager.IsUnlocked(achievement.Id));

        if (!unlocked)
        {
            LethalLegendsPlugin.Log.LogWarning("Impossible d'équiper le titre : " + title);
            return false;
        }

        // Re-equipping the current title returns success without a network send.
        if (selectedTitle.Value == title)
        {
            return true;
        }

        selectedTitle.Value = title;

        TitleNetworkSync.SendLocalTitle();

        return true;
    }

    public static void UnequipTitle()
    {
        if (selectedTitle == null)
        {
            return;
        }

        // Nothing is sent when no title is equipped.
        if (string.IsNullOrEmpty(selectedTitle.Value))
        {
            return;
        }

        selectedTitle.Value = "";

        TitleNetworkSync.SendLocalTitle();
    }

    public static List<string> GetUnlockedTitles()
    {
        // Several achievements may share a title. Distinct lists it once; an achievement with no title
        // adds nothing.
        return AchievementManager.GetAll()
            .Where(achievement => AchievementManager.IsUnlocked(achievement.Id))
            .Select(achievement => achievement.Title)
            .Where(title => !string.IsNullOrEmpty(title))
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// TryAdd keeps the first achievement for a title shared by several, matching the first-match
    /// lookup used by the display.
    /// </summary>
    private static void InitializeTitleCache()
    {
        foreach (AchievementDefinition achievement in AchievementManager.GetAll())
        {
            if (!string.IsNullOrEmpty(achievement.Title))
            {
                TitlesByName.TryAdd(achievement.Title, achievement);
            }
        }
    }

    public static string GetLocalizedTitle(string title)
    {
        // In French the stored title is returned as is; other languages read the achievement's
        // LocalizedTitle.
        if (string.IsNullOrEmpty(title) || LocalizationManager.IsFrench)
        {
            return title;
        }

        // Le cache est construit au premier appel.
        if (TitlesByName.Count == 0)
        {
            // If there are no achievements with titles, the cache stays empty and this rebuild is
            // tried again on each call.
            InitializeTitleCache();
        }

        if (!TitlesByName.TryGetValue(title, out AchievementDefinition? achievement))
        {
            // Titles with no matching achievement are shown untranslated.
            return title;
        }

        return achievement.LocalizedTitle;
    }
}
