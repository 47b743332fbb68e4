/*
 * Describes one achievement with texts and settings that are fixed in the constructor and exposed
 * only through getters. The Localized properties pass Id and the stored default text to the
 * matching AchievementTranslations getter. Progress is shown only for Classic achievements that
 * have a progress key and a target above one.
 */
using LethalLegends.Localization;

namespace LethalLegends.Achievements
{
    public class AchievementDefinition
    {
        public string Id { get; }
        public string Name { get; }
        public string Description { get; }
        public string Title { get; }
        public AchievementVisibility Visibility { get; }
        public string Hint { get; }
        public AchievementRarity Rarity { get; }
        public AchievementCategory Category { get; }

        /// <summary>
        /// These four properties run the lookup on every read rather than caching the result.
        /// </summary>
        public string LocalizedName => AchievementTranslations.GetName(Id, Name);
        public string LocalizedDescription => AchievementTranslations.GetDescription(Id, Description);
        public string LocalizedHint => AchievementTranslations.GetHint(Id, Hint);
        public string LocalizedTitle => AchievementTranslations.GetTitle(Id, Title);

        public string ProgressKey { get; }
        public long ProgressTarget { get; }
        /// <summary>
        /// Example: a Classic achievement with key "kills" and target 10 shows progress. The same
        /// achievement with target 1 or 0, a blank key, or another visibility does not.
        /// </summary>
        public bool HasVisibleProgress =>
            Visibility == AchievementVisibility.Classic
            && !string.IsNullOrWhiteSpace(ProgressKey)
            && ProgressTarget > 1;

        /// <summary>
        /// Only id, name, description and title are required. With the defaults, progressKey is
        /// empty and progressTarget is 0, so the achievement never shows progress.
        /// </summary>
        public AchievementDefinition(
            string id,
            string name,
            string description,
            string title,
            AchievementVisibility visibility = AchievementVisibility.Classic,
            string hint = "",
            AchievementRarity rarity = AchievementRarity.Easy,
            AchievementCategory category = AchievementCategory.FunSecrets,
            string progressKey = "",
            long progressTarget = 0)
        {
            Id = id;
            Name = name;
            Description = description;
            Title = title;
            Visibility = visibility;
            Hint = hint;
            Rarity = rarity;
            Category = category;
            ProgressKey = progressKey;
            ProgressTarget = progressTarget;
        }
    }
}
