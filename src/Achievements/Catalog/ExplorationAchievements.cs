/*
 * Builds the exploration achievement catalog. GetAll yields one AchievementDefinition per entry,
 * each made through the private Create helper, which fixes the category to Exploration and reuses
 * the name as the constructor's fourth argument. Entries that track a tally name a ProgressKeys
 * constant and a numeric target, while one-off entries leave the key empty and the target at zero.
 * GetAll is an iterator, so each enumeration builds new definition objects in declaration order.
 */
using System.Collections.Generic;

namespace LethalLegends.Achievements.Catalog;

/// <summary>
/// A stateless holder: every exploration definition comes from GetAll, so adding an achievement
/// means adding another yield return there.
/// </summary>
public static class ExplorationAchievements
{
    /// <summary>
    /// Deferred iterator. Nothing is built until a caller enumerates, and a caller that stops early
    /// never constructs the remaining entries.
    /// </summary>
    public static IEnumerable<AchievementDefinition> GetAll()
    {
        // ============================================================
        // EXPLORATION
        // ============================================================

        // ------------------------------------------------------------
        // LUNES
        // ------------------------------------------------------------

        yield return Create(
            "exploration_astronaute",
            "Astronaute",
            "Atterrir 1 fois sur une lune.",
            AchievementRarity.Easy,
            "",
            0,
            AchievementVisibility.Classic
        );

        // Second landing tier. The one-landing entry above has no key and a target of 0, while
        // this entry and the next share TotalLandings and differ only in target. For example, a
        // count of 10 meets this target but not 100.
        yield return Create(
            "exploration_voyageur_spatial",
            "Voyageur spatial",
            "Atterrir 10 fois sur une lune.",
            AchievementRarity.Medium,
            ProgressKeys.TotalLandings,
            10,
            AchievementVisibility.Classic
        );

        // Same counter as the entry above. Listing tiers by rising target only helps reading,
        // since each definition carries its own target.
        yield return Create(
            "exploration_neil_armstrong",
            "Neil Armstrong",
            "Atterrir 100 fois sur une lune.",
            AchievementRarity.Hard,
            ProgressKeys.TotalLandings,
            100,
            AchievementVisibility.Classic
        );

        // Four-argument form. Visibility falls back to Secret, the key to empty, the target to 0
        // and the hint to empty, so this entry has no counter and no hint.
        yield return Create(
            "exploration_rat_de_laboratoire",
            "Rat de Laboratoire",
            "Atterrir sur Experimentation.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_assurance_tous_risques",
            "Assurance tous risques",
            "Atterrir sur Assurance.",
            AchievementRarity.Easy
        );

        // The per-moon landing entries around here all use that four-argument form. Only id, name
        // and description set them apart, and all are Easy.
        yield return Create(
            "exploration_junggler",
            "Junggler",
            "Atterrir sur Vow.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_offense",
            "Offensé",
            "Atterrir sur Offense.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_martien",
            "Martien",
            "Atterrir sur March.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_intransigeant",
            "Intransigeant",
            "Atterrir sur Adamance.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_rends_l_argent",
            "Rends l'argent",
            "Atterrir sur Rend.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_amateur_de_manoirs",
            "Amateur de Manoirs",
            "Atterrir sur Dine.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_gout_de_luxe",
            "Goût de luxe",
            "Atterrir sur Titan.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_14_juillet",
            "14 juillet",
            "Atterrir sur Artifice.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_baby_boss",
            "Baby Boss",
            "Atterrir sur Embrion.",
            AchievementRarity.Easy
        );

        // Reads the lifetime unique-moon count rather than a run count, so visits may be spread
        // over several parties. No visibility is passed, so it stays Secret even though it has a
        // key and a target of 11.
        yield return Create(
            "exploration_globe_trotter",
            "Globe-Trotter",
            "Visiter toutes les lunes accessibles au cours de plusieurs parties.",
            AchievementRarity.Hard,
            ProgressKeys.UniqueMoonsVisitedCount,
            11
        );

        // No key and no target, so this is a one-off condition rather than a tally.
        yield return Create(
            "exploration_premium",
            "Premium",
            "Visiter une lune payante.",
            AchievementRarity.Medium
        );

        // Uses the run-scoped unique-moon key with target 5. The hint text only follows because
        // visibility is set to Hint just before it in this positional call.
        yield return Create(
            "exploration_tour_du_monde",
            "Tour du monde",
            "Visiter 5 lunes différentes au cours d'une même partie.",
            AchievementRarity.Medium,
            ProgressKeys.RunUniqueMoonsCount,
            5,
            AchievementVisibility.Hint,
            "Pourquoi rester au même endroit ?"
        );

        // Target 6 is a literal free-moon count. With the paid-moon target of 5 further down, it
        // adds up to the 11 used by the all-moon entries, but nothing here links these numbers, so
        // a different moon set means editing each literal.
        yield return Create(
            "exploration_sale_pauvre",
            "Sale pauvre",
            "Visiter toutes les lunes gratuites au cours d'une même partie.",
            AchievementRarity.Medium,
            ProgressKeys.RunFreeMoonsCount,
            6,
            AchievementVisibility.Hint,
            "Voyager sans dépenser un centime."
        );

        // First of three entries reading MoonsWithoutDeathCount, with targets 3, 5 and 11. A
        // single counter value such as 5 meets the first two targets and not the third.
        yield return Create(
            "exploration_quota_parfait",
            "Quota Parfait",
            "Atterrir sur 3 lunes différentes sans mourir.",
            AchievementRarity.Medium,
            ProgressKeys.MoonsWithoutDeathCount,
            3,
            AchievementVisibility.Hint,
            "Trois destinations sans y laisser ta peau."
        );

        // Same run key as Tour du monde, with a target of 11 instead of 5.
        yield return Create(
            "exploration_vers_l_infini",
            "Vers l'infini",
            "Visiter toutes les lunes accessibles au cours d'une même partie.",
            AchievementRarity.Hard,
            ProgressKeys.RunUniqueMoonsCount,
            11,
            AchievementVisibility.Hint,
            "Aucun monde ne doit rester inexploré."
        );

        yield return Create(
            "exploration_the_mandalorian",
            "The Mandalorian",
            "Visiter 5 lunes différentes sans mourir.",
            AchievementRarity.Hard,
            ProgressKeys.MoonsWithoutDeathCount,
            5,
            AchievementVisibility.Hint,
            "Le voyage est dangereux, telle est la voie."
        );

        // The highest target on MoonsWithoutDeathCount, and the only entry on that key rated
        // Impossible.
        yield return Create(
            "exploration_star_lord",
            "Star-Lord",
            "Visiter toutes les lunes accessibles au cours d'une même partie sans mourir.",
            AchievementRarity.Impossible,
            ProgressKeys.MoonsWithoutDeathCount,
            11,
            AchievementVisibility.Hint,
            "Parcours la galaxie sans y laisser ta peau."
        );

        // ------------------------------------------------------------
        // ENVIRONNEMENT
        // ------------------------------------------------------------

        yield return Create(
            "exploration_impermeable",
            "Imperméable",
            "Visiter une lune par temps de pluie.",
            AchievementRarity.Easy
        );

        // The weather entries use the four-argument form, so each is Secret and keyless. Only the
        // rarity varies: Easy for rain, fog and storm, and Medium for eclipse and flooding.
        yield return Create(
            "exploration_la_tete_dans_les_nuages",
            "La tête dans les nuages",
            "Visiter une lune par temps de brouillard.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_pikachu",
            "Pikachu",
            "Visiter une lune par temps orageux.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_soleil_noir",
            "Soleil Noir",
            "Visiter une lune par temps d'éclipse.",
            AchievementRarity.Medium
        );

        yield return Create(
            "exploration_tsunami",
            "Tsunami",
            "Visiter une lune inondée.",
            AchievementRarity.Medium
        );

        // Counter-based but still Secret, since no visibility argument is supplied. The target is
        // 3 on EclipsedDaysSurvived.
        yield return Create(
            "exploration_shadow_walker",
            "Shadow Walker",
            "Survivre à 3 journées sur des lunes éclipsées.",
            AchievementRarity.Hard,
            ProgressKeys.EclipsedDaysSurvived,
            3
        );

        // Reads the constant ending in Count, not PaidMoonsSurvived. Its target of 5 is a literal,
        // like the other moon totals.
        yield return Create(
            "exploration_touriste_de_luxe",
            "Touriste de Luxe",
            "Revenir vivant de chaque lune payante au moins une fois.",
            AchievementRarity.Hard,
            ProgressKeys.PaidMoonsSurvivedCount,
            5
        );

        // A keyless one-off despite its Hard rarity. The rule in the description is not encoded in
        // the definition.
        yield return Create(
            "exploration_fearless",
            "FearLess",
            "Survivre à une journée sur une lune éclipsée sans rester dans le vaisseau toute la journée.",
            AchievementRarity.Hard
        );

        // Reads EclipsedDaysWithoutDeath, a different key from the one Shadow Walker reads. Its
        // target of 5 is unrelated to that entry's 3.
        yield return Create(
            "exploration_eclipse_lord",
            "Eclipse Lord",
            "Survivre à 5 journées éclipsées sans mourir entre ces journées au cours d'une même partie.",
            AchievementRarity.Impossible,
            ProgressKeys.EclipsedDaysWithoutDeath,
            5,
            AchievementVisibility.Hint,
            "Fais des ténèbres ta seconde maison."
        );

        // ------------------------------------------------------------
        // INSTALLATIONS
        // ------------------------------------------------------------

        yield return Create(
            "exploration_visiteur",
            "Visiteur",
            "Entrer une fois dans une installation.",
            AchievementRarity.Easy,
            "",
            0,
            AchievementVisibility.Classic
        );

        // Follows the landing pattern. The single-entry achievement above is keyless, and this
        // entry and the next share TotalFacilityEntries with targets of 50 and 500.
        yield return Create(
            "exploration_explorateur_aguerri",
            "Explorateur Aguerri",
            "Entrer 50 fois dans une installation.",
            AchievementRarity.Medium,
            ProgressKeys.TotalFacilityEntries,
            50,
            AchievementVisibility.Classic
        );

        yield return Create(
            "exploration_company_enjoyer",
            "Company Enjoyer",
            "Entrer 500 fois dans une installation.",
            AchievementRarity.Hard,
            ProgressKeys.TotalFacilityEntries,
            500,
            AchievementVisibility.Classic
        );

        // In this positional call, the empty key and zero target are written out only to reach the
        // visibility parameter and set it to Classic.
        yield return Create(
            "exploration_prudent",
            "Prudent",
            "Utiliser une fois une sortie de secours.",
            AchievementRarity.Easy,
            "",
            0,
            AchievementVisibility.Classic
        );

        // Fire-exit tiers: 25 here and 100 in the next entry, both on TotalFireExitUses.
        yield return Create(
            "exploration_pompier",
            "Pompier",
            "Utiliser 25 fois une sortie de secours.",
            AchievementRarity.Medium,
            ProgressKeys.TotalFireExitUses,
            25,
            AchievementVisibility.Classic
        );

        yield return Create(
            "exploration_magicien",
            "Magicien",
            "Utiliser 100 fois une sortie de secours.",
            AchievementRarity.Hard,
            ProgressKeys.TotalFireExitUses,
            100,
            AchievementVisibility.Classic
        );

        // The main-entrance and fire-exit entries from here on are keyless, Secret one-offs. Which
        // door was used is not part of the definition.
        yield return Create(
            "exploration_premier_jour",
            "1er jour",
            "Entrer dans une installation par l'entrée principale.",
            AchievementRarity.Easy
        );

        yield return Create(
            "exploration_habitue",
            "Habitué",
            "Entrer dans une installation par une sortie de secours.",
            AchievementRarity.Easy
        );

        // Needs two different access points, but the definition stores only text for this. There
        // is no key or target to track doors.
        yield return Create(
            "exploration_passe_partout",
            "Passe-partout",
            "Entrer et ressortir d'une installation par deux accès différents.",
            AchievementRarity.Medium
        );

        yield return Create(
            "exploration_par_derriere",
            "Par derrière",
            "Entrer par une sortie de secours et ressortir par l'entrée principale sans subir de dégâts.",
            AchievementRarity.Hard
        );

        // The 5-minute threshold exists only in the description. No duration field is passed, so
        // any time check lives outside this definition.
        yield return Create(
            "exploration_locataire",
            "Locataire",
            "Rester 5 minutes dans une installation et en ressortir vivant.",
            AchievementRarity.Medium
        );

        // Same shape as Locataire, with 10 minutes stated in text only.
        yield return Create(
            "exploration_airbnb",
            "AirBNB",
            "Rester 10 minutes dans une installation et en ressortir vivant.",
            AchievementRarity.Hard
        );

        // The outdoor time is likewise described but not stored, so the key stays empty and the
        // target 0.
        yield return Create(
            "exploration_randonneur",
            "Randonneur",
            "Passer 10 minutes à l'extérieur du vaisseau et revenir vivant.",
            AchievementRarity.Medium
        );

        // "Last minutes" has no numeric value anywhere in this definition.
        yield return Create(
            "exploration_mission_impossible",
            "Mission Impossible",
            "Regagner le vaisseau dans les dernières minutes avant son départ automatique.",
            AchievementRarity.Hard
        );

        // Keyless, so the no-scrap condition is carried only by the description.
        yield return Create(
            "exploration_reperage",
            "Repérage",
            "Revenir au vaisseau après avoir exploré l'installation sans ramasser de scrap.",
            AchievementRarity.Medium
        );

        // Rated Medium and Secret through the defaults. Only rarity is overridden.
        yield return Create(
            "exploration_naturiste",
            "Naturiste",
            "Atteindre une installation sans utiliser d'équipement.",
            AchievementRarity.Medium
        );

        // Hard, keyless and Secret. The flashlight rule appears only in the description.
        yield return Create(
            "exploration_dardevil",
            "Dardevil",
            "Entrer dans une installation et en ressortir vivant sans utiliser de lampe torche.",
            AchievementRarity.Hard
        );

        // ------------------------------------------------------------
        // RICHESSES ET RECUPERATION
        // ------------------------------------------------------------

        yield return Create(
            "exploration_lara_croft",
            "Lara Croft",
            "Visiter 3 lunes différentes en rapportant au moins un scrap de chacune sans mourir.",
            AchievementRarity.Hard,
            ProgressKeys.ScrapMoonsWithoutDeath,
            3
        );

        // The Titan and Artifice entries state a 500-credit threshold only in their descriptions.
        // The definition holds no number for it.
        yield return Create(
            "exploration_ackerman",
            "Ackerman",
            "Atterrir sur Titan et rentrer vivant avec au moins 500 crédits de scrap.",
            AchievementRarity.Hard
        );

        yield return Create(
            "exploration_rambo",
            "Rambo",
            "Atterrir sur Artifice et rentrer vivant avec au moins 500 crédits de scrap.",
            AchievementRarity.Hard
        );

        // Run-scoped scrap key with the same literal 11 as the other all-moon entries. The hint
        // applies because visibility is Hint.
        yield return Create(
            "exploration_galactic_collector",
            "Galactic Collector",
            "Rapporter au moins un scrap de chaque lune accessible au cours d'une même partie.",
            AchievementRarity.Impossible,
            ProgressKeys.RunScrapMoonsCount,
            11,
            AchievementVisibility.Hint,
            "Un souvenir de chaque destination."
        );

        // ------------------------------------------------------------
        // CHALLENGE ULTIME
        // ------------------------------------------------------------

        yield return Create(
            "exploration_the_goat",
            "The GOAT",
            "Survivre à 10 quotas consécutifs en visitant 10 lunes différentes.",
            AchievementRarity.Impossible,
            ProgressKeys.RunCompletedQuotas,
            10,
            AchievementVisibility.Hint,
            "Une carrière exemplaire à travers la galaxie."
        );
    }

    /// <summary>
    /// Maps its own argument order onto the constructor's. Rarity is taken fourth but passed after
    /// visibility and hint, the name is repeated as the fourth constructor argument, and the
    /// category is fixed to Exploration. A call with only id, name and description yields an Easy,
    /// Secret entry with an empty key, a target of 0 and an empty hint.
    /// </summary>
    private static AchievementDefinition Create(
        string id,
        string name,
        string description,
        AchievementRarity rarity = AchievementRarity.Easy,
        string progressKey = "",
        long progressTarget = 0,
        AchievementVisibility visibility = AchievementVisibility.Secret,
        string hint = "")
    {
        // The name is passed twice, so for exploration entries the fourth constructor value always
        // equals the title. The key and target go last, after the category.
        return new AchievementDefinition(
            id,
            name,
            description,
            name,
            visibility,
            hint,
            rarity,
            AchievementCategory.Exploration,
            progressKey,
            progressTarget
        );
    }
}
