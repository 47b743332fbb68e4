/*
 * Maps each rarity to the accent color and the localized label used in the UI, with white and the
 * uppercased enum name as fallbacks for unlisted values.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.UI;

public static class AchievementRarityUI
{
    /// <summary>
    /// Ultimate is recomputed from real time on every call, so callers get a cycling hue rather
    /// than a fixed color.
    /// </summary>
    public static Color GetColor(AchievementRarity rarity) => rarity switch
    {
        AchievementRarity.Easy => Color.white,
        AchievementRarity.Medium => new Color32(87, 158, 255, 255),
        AchievementRarity.Hard => new Color32(255, 77, 77, 255),
        AchievementRarity.Impossible => new Color32(255, 198, 92, 255),
        AchievementRarity.Ultimate => Color.HSVToRGB(Mathf.Repeat(Time.realtimeSinceStartup * 0.35f, 1f), 0.8f, 1f),
        _ => Color.white
    };

    /// <summary>
    /// Each label passes a French string and an English string to the translator.
    /// </summary>
    public static string GetLabel(AchievementRarity rarity) => rarity switch
    {
        AchievementRarity.Easy => LethalLegends.Localization.LocalizationManager.Translate("FACILE", "EASY"),
        AchievementRarity.Medium => LethalLegends.Localization.LocalizationManager.Translate("MOYEN", "MEDIUM"),
        AchievementRarity.Hard => LethalLegends.Localization.LocalizationManager.Translate("DIFFICILE", "HARD"),
        AchievementRarity.Impossible => LethalLegends.Localization.LocalizationManager.Translate("IMPOSSIBLE", "IMPOSSIBLE"),
        AchievementRarity.Ultimate => LethalLegends.Localization.LocalizationManager.Translate("LÉGENDAIRE", "LEGENDARY"),
        _ => rarity.ToString().ToUpperInvariant()
    };
}
