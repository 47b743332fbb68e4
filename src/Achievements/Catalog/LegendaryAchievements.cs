/*
 * Builds the ten Legendary Challenges achievement definitions as a lazy sequence. GetAll yields
 * each entry through Create, which fixes the shared fields. Callers supply only the id, name and
 * description, plus a progress key and target for the streak-style entries. Every definition gets
 * Ultimate rarity, Classic visibility, an empty hint and the LegendaryChallenges category.
 */
using System.Collections.Generic;

namespace LethalLegends.Achievements.Catalog;

internal static class LegendaryAchievements
{
    /// <summary>
    /// As an iterator, this builds nothing until enumeration starts. Each new enumeration calls
    /// Create again and yields fresh definitions in this fixed order.
    /// </summary>
    public static IEnumerable<AchievementDefinition> GetAll()
    {
        // Only three entries pass a progress key: this one with target 5, The Perfect Run with 3
        // and The Immortal with 20. The other seven fall back to Create's empty key and target 0.
        yield return Create(
            "legendary_the_chosen_one",
            "The Chosen One",
            progressKey: ProgressKeys.LegendaryChosenOneStreak,
            progressTarget: 5L,
            description: "Terminer 5 journées consécutives sans mourir, sans subir de dégâts et en rapportant au moins un scrap chaque jour.");
        yield return Create(
            "legendary_one_man_army",
            "One Man Army",
            description: "Être le dernier survivant, tuer 5 monstres, récupérer au moins 1000 crédits de scrap et rentrer vivant au vaisseau durant la même journée.");
        yield return Create(
            "legendary_ghost_protocol",
            "Ghost Protocol",
            description: "Entrer dans une installation, récupérer au moins 1000 crédits de scrap et ressortir vivant sans subir de dégâts ni utiliser d'arme.");
        yield return Create(
            "legendary_against_all_odds",
            "Against All Odds",
            description: "Survivre à une journée sur une lune éclipsée après avoir utilisé le téléporteur inversé, puis revenir au vaisseau avec au moins 1000 crédits de scrap.");
        yield return Create(
            "legendary_the_main_character",
            "The Main Character",
            description: "Utiliser le téléporteur inversé, danser devant un monstre, lui échapper, ramasser un scrap, klaxonner depuis le vaisseau et repartir vivant, le tout dans une seule journée.");
        yield return Create(
            "legendary_the_perfect_run",
            "The Perfect Run",
            progressKey: ProgressKeys.LegendaryPerfectRunStreak,
            progressTarget: 3L,
            description: "Réussir 3 quotas consécutifs sans aucune mort dans l'équipe, uniquement sur Titan, Dine ou Rend.");
        yield return Create(
            "legendary_faker",
            "Faker",
            description: "Tuer 10 monstres au cours d'une même journée sans subir de dégâts, puis rentrer vivant au vaisseau.");
        yield return Create(
            "legendary_mission_impossible",
            "Mission: Impossible",
            description: "Atterrir sur Titan ou Artifice, utiliser le téléporteur inversé, récupérer au moins 500 crédits de scrap et revenir vivant sans subir de dégâts.");
        yield return Create(
            "legendary_the_immortal",
            "The Immortal",
            progressKey: ProgressKeys.LegendaryImmortalStreak,
            progressTarget: 20L,
            description: "Survivre à 20 journées consécutives en entrant dans une installation et en rapportant au moins un scrap à chaque journée.");
        yield return Create(
            "legendary_legend_never_die",
            "Legend Never die",
            description: "Être le seul survivant d'une journée sur une lune éclipsée, tuer au moins 10 monstres et ramener 1000 crédits de scrap au vaisseau.");
    }

    /// <summary>
    /// description is passed by name at every call site, which lets progressKey and progressTarget
    /// be written before it in the streak entries.
    /// </summary>
    private static AchievementDefinition Create(
        string id, string name, string description, string progressKey = "", long progressTarget = 0L)
    {
        // name is passed twice, in the second and fourth positions, and the hint is always an
        // empty string.
        return new AchievementDefinition(
            id, name, description, name,
            AchievementVisibility.Classic, "",
            AchievementRarity.Ultimate, AchievementCategory.LegendaryChallenges,
            progressKey, progressTarget);
    }
}
