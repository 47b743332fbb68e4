/*
 * Defines the three enums that tag each achievement with a category, a rarity tier and a
 * visibility mode.
 */
namespace LethalLegends.Achievements;

public enum AchievementCategory
{
    Deaths,
    Kills,
    Exploration,
    ScrapEconomy,
    FunSecrets,
    LegendaryChallenges
}

public enum AchievementRarity
{
    Easy,
    Medium,
    Hard,
    Impossible,
    Ultimate
}

public enum AchievementVisibility
{
    Classic,
    Hint,
    Secret
}
