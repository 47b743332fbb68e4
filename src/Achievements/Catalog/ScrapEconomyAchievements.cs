/*
 * Builds the Scrap Economy achievement definitions as a lazy sequence grouped by theme: scrap
 * types, daily and lifetime amounts, weight and value carried, spending, selling, quotas, credits
 * on hand, streaks and collection. GetAll yields each entry through Create, which stamps the
 * ScrapEconomy category. Create also fills defaults of Easy rarity, Secret visibility, an empty
 * hint, an empty progress key and target 0. Tiered entries reuse one progress key with rising
 * targets, so a single counter is checked against several thresholds. The two collection entries
 * take their target from ScrapCatalog.TotalCount instead of a fixed number.
 */
using System;
using System.Collections.Generic;
using LethalLegends.Tracking;

namespace LethalLegends.Achievements.Catalog;

public static class ScrapEconomyAchievements
{
    /// <summary>
    /// Iterator method: definitions are created only when enumerated and are rebuilt on each new
    /// enumeration, in the order written here.
    /// </summary>
    public static IEnumerable<AchievementDefinition> GetAll()
    {
        // ── Type de scrap ──────────────────────────────────────────────
        yield return Create(
            "scrap_debutant",
            "Débutant",
            "Ramasser 1 scrap.",
            AchievementRarity.Easy,
            visibility: AchievementVisibility.Classic);
        // Goblin and The Collector share TotalScrapPickedUp, so the same counter is measured
        // against 100 here and 1000 in the next entry. Débutant above has no progress key.
        yield return Create(
            "scrap_goblin",
            "Goblin",
            "Ramasser 100 scraps.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.TotalScrapPickedUp,
            progressTarget: 100L,
            visibility: AchievementVisibility.Classic);
        yield return Create(
            "scrap_the_collector",
            "The Collector",
            "Ramasser 1 000 scraps.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.TotalScrapPickedUp,
            progressTarget: 1000L,
            visibility: AchievementVisibility.Classic);
        // From here on, entries that omit visibility get Secret from Create, and entries that omit
        // a progress key get an empty key with target 0.
        yield return Create(
            "scrap_bonne_pioche",
            "Bonne pioche",
            "Ramasser un scrap valant plus de 100 crédits.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_ticket_gagnant",
            "Ticket Gagnant",
            "Ramasser un scrap valant plus de 150 crédits.",
            AchievementRarity.Medium);
        yield return Create(
            "scrap_gold_digger",
            "Gold Digger",
            "Ramasser un lingot d'or.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_carrefour",
            "Carrefour",
            "Ramasser une caisse enregistreuse.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_maudit",
            "Maudit",
            "Ramasser un masque.",
            AchievementRarity.Easy);

        // ── Quantité dans une même journée ─────────────────────────────
        yield return Create(
            "scrap_ramasseur",
            "Ramasseur",
            "Ramasser 10 scraps en une journée.",
            AchievementRarity.Easy,
            progressKey: ProgressKeys.BestDailyScrapPickup,
            progressTarget: 10L);
        // BestDailyScrapPickup is checked against 10, 20, 30 and 50 across these four tiers. None
        // of them sets visibility, so all four are Secret even though they have progress targets.
        yield return Create(
            "scrap_pac_man",
            "Pac-Man",
            "Ramasser 20 scraps en une journée.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.BestDailyScrapPickup,
            progressTarget: 20L);
        yield return Create(
            "scrap_aspirateur_dyson",
            "Aspirateur Dyson",
            "Ramasser 30 scraps en une journée.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.BestDailyScrapPickup,
            progressTarget: 30L);
        yield return Create(
            "scrap_collectionneur",
            "Collectionneur",
            "Ramasser 50 scraps en une journée.",
            AchievementRarity.Impossible,
            progressKey: ProgressKeys.BestDailyScrapPickup,
            progressTarget: 50L);

        // ── Poids ──────────────────────────────────────────────────────
        yield return Create(
            "scrap_mains_pleines",
            "Mains pleines",
            "Porter 4 scraps simultanément.",
            AchievementRarity.Easy);
        // Neither weight entry, this one or Mains pleines, passes a progress key or target.
        yield return Create(
            "scrap_atlas",
            "Atlas",
            "Porter plus de 100 livres de scrap.",
            AchievementRarity.Medium);

        // ── Valeur d'équipement ────────────────────────────────────────
        yield return Create(
            "scrap_rolex",
            "Rolex",
            "Remplir entièrement son inventaire de scraps valant plus de 50 crédits chacun.",
            AchievementRarity.Medium);
        // Rolex and Louis Vuitton both describe per-item value thresholds, 50 and 100 credits, but
        // neither has a progress key.
        yield return Create(
            "scrap_louis_vuitton",
            "Louis Vuitton",
            "Terminer une journée avec son inventaire rempli de scraps valant chacun plus de 100 crédits.",
            AchievementRarity.Hard);

        // ── Valeur récupérée cumulée ───────────────────────────────────
        yield return Create(
            "scrap_salarie",
            "Salarié",
            "Collecter 1 000 crédits de scrap.",
            AchievementRarity.Easy,
            progressKey: ProgressKeys.TotalScrapValue,
            progressTarget: 1000L);
        // TotalScrapValue tiers grow by a factor of ten: 1000, 10000 and 100000. The long literals
        // match Create's long target parameter.
        yield return Create(
            "scrap_patron",
            "Patron",
            "Collecter 10 000 crédits de scrap.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.TotalScrapValue,
            progressTarget: 10000L);
        yield return Create(
            "scrap_midas",
            "Midas",
            "Collecter 100 000 crédits de scrap.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.TotalScrapValue,
            progressTarget: 100000L);

        // ── Valeur record dans une même journée ────────────────────────
        yield return Create(
            "scrap_businessman",
            "BusinessMan",
            "Ramener 200 crédits de scrap en une journée.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.BestRoundScrapValue,
            progressTarget: 200L);
        // BestRoundScrapValue is measured against 200, 500, 1000 and 2000 across these four
        // entries, and only the last is raised to Impossible rarity.
        yield return Create(
            "scrap_la_casa_de_papel",
            "La Casa de Papel",
            "Ramener 500 crédits de scrap en une journée.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.BestRoundScrapValue,
            progressTarget: 500L);
        yield return Create(
            "scrap_oceans_eleven",
            "Ocean's Eleven",
            "Ramener 1 000 crédits de scrap en une journée.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.BestRoundScrapValue,
            progressTarget: 1000L);
        yield return Create(
            "scrap_tuxedo_winnie_the_pooh",
            "Tuxedo Winnie The Pooh",
            "Ramener 2 000 crédits de scrap en une journée.",
            AchievementRarity.Impossible,
            progressKey: ProgressKeys.BestRoundScrapValue,
            progressTarget: 2000L);

        // ── Pas de dégât ───────────────────────────────────────────────
        yield return Create(
            "scrap_houdini",
            "Houdini",
            "Ramener un scrap sans subir de dégâts depuis le début de la journée.",
            AchievementRarity.Medium);
        // Of the no-damage group, only The Immortal below has a progress key:
        // ScrapValueWithoutDeath with target 10000.
        yield return Create(
            "scrap_miracule",
            "Miraculé",
            "Ramener un scrap avec moins de 20 PV.",
            AchievementRarity.Medium);
        yield return Create(
            "scrap_james_bond",
            "James Bond",
            "Ramener 500 crédits de scrap en une journée sans subir de dégâts.",
            AchievementRarity.Hard);
        // Shares the display name The Immortal with a legendary entry, but the ids differ:
        // scrap_the_immortal versus legendary_the_immortal.
        yield return Create(
            "scrap_the_immortal",
            "The Immortal",
            "Collecter 10 000 crédits de scrap sans mourir.",
            AchievementRarity.Impossible,
            progressKey: ProgressKeys.ScrapValueWithoutDeath,
            progressTarget: 10000L);

        // ── Dépense ────────────────────────────────────────────────────
        yield return Create(
            "scrap_client",
            "Client",
            "Dépenser 100 crédits.",
            AchievementRarity.Easy,
            progressKey: ProgressKeys.TotalCreditsSpent,
            progressTarget: 100L);
        // TotalCreditsSpent tiers are 100, 1000 and 50000, with rarity rising from Easy to Hard.
        yield return Create(
            "scrap_acheteur_compulsif",
            "Acheteur compulsif",
            "Dépenser 1 000 crédits.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.TotalCreditsSpent,
            progressTarget: 1000L);
        yield return Create(
            "scrap_loup_de_wall_street",
            "Le Loup de Wall Street",
            "Dépenser 50 000 crédits.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.TotalCreditsSpent,
            progressTarget: 50000L);
        // The single-purchase entries from here to Black Friday, covering the first buy, specific
        // items, order size and order total, have no progress key.
        yield return Create(
            "scrap_premier_achat",
            "Premier achat",
            "Acheter son premier objet dans le terminal.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_choix_eclaire",
            "Choix éclairé",
            "Acheter une lampe torche.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_yorrick",
            "Yorrick",
            "Acheter une pelle.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_amazon_prime",
            "Amazon Prime",
            "Acheter 10 objets en une seule commande.",
            AchievementRarity.Medium);
        yield return Create(
            "scrap_black_friday",
            "Black Friday",
            "Dépenser 2 000 crédits en une seule commande.",
            AchievementRarity.Hard);

        // ── Vente ──────────────────────────────────────────────────────
        yield return Create(
            "scrap_smicard",
            "Smicard",
            "Vendre son premier scrap.",
            AchievementRarity.Easy,
            progressKey: ProgressKeys.TotalScrapSold,
            progressTarget: 1L);
        // Smicard's target of 1 on TotalScrapSold makes the first sale the threshold. This entry
        // and Walter White reuse the same key at 100 and 1000.
        yield return Create(
            "scrap_le_bon_coin",
            "Le Bon Coin",
            "Vendre 100 scraps.",
            AchievementRarity.Medium,
            progressKey: ProgressKeys.TotalScrapSold,
            progressTarget: 100L);
        yield return Create(
            "scrap_walter_white",
            "Walter White",
            "Vendre 1 000 scraps.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.TotalScrapSold,
            progressTarget: 1000L);
        // Radin and Dealer are per-sale checks, below 5 and above 500 credits, without progress
        // keys.
        yield return Create(
            "scrap_radin",
            "Radin",
            "Vendre un scrap valant moins de 5 crédits.",
            AchievementRarity.Easy);
        yield return Create(
            "scrap_dealer",
            "Dealer",
            "Vendre plus de 500 crédits de scrap en une fois.",
            AchievementRarity.Medium);

        // ── Quotas de l'entreprise ─────────────────────────────────────
        yield return Create(
            "scrap_stagiaire",
            "Stagiaire",
            "Réussir 1 quota.",
            AchievementRarity.Easy,
            visibility: AchievementVisibility.Classic,
            progressKey: ProgressKeys.TotalCompletedQuotas,
            progressTarget: 1L);
        // All three quota tiers set Classic visibility and share TotalCompletedQuotas, with
        // targets of 1, 5 and 20.
        yield return Create(
            "scrap_cdi",
            "CDI",
            "Réussir 5 quotas.",
            AchievementRarity.Medium,
            visibility: AchievementVisibility.Classic,
            progressKey: ProgressKeys.TotalCompletedQuotas,
            progressTarget: 5L);
        yield return Create(
            "scrap_ceo",
            "CEO de la Company",
            "Réussir 20 quotas.",
            AchievementRarity.Hard,
            visibility: AchievementVisibility.Classic,
            progressKey: ProgressKeys.TotalCompletedQuotas,
            progressTarget: 20L);

        // ── Situation financière ───────────────────────────────────────
        yield return Create(
            "scrap_rsa",
            "RSA",
            "Atteindre exactement 0 crédit.",
            AchievementRarity.Easy);
        // The credit-balance entries test for exactly 0 and for more than 1000, 5000 and 10000
        // credits, with no progress keys. Rarity climbs from Easy to Impossible.
        yield return Create(
            "scrap_nouveau_riche",
            "Nouveau riche",
            "Posséder plus de 1 000 crédits.",
            AchievementRarity.Medium);
        yield return Create(
            "scrap_capitaliste",
            "Capitaliste",
            "Posséder plus de 5 000 crédits.",
            AchievementRarity.Hard);
        yield return Create(
            "scrap_jeff_bezos",
            "Jeff Bezos",
            "Posséder plus de 10 000 crédits.",
            AchievementRarity.Impossible);

        // ── Record personnel ───────────────────────────────────────────
        yield return Create(
            "scrap_no_limit",
            "No Limit",
            "Dépasser le quota de 200 %.",
            AchievementRarity.Medium);
        // Over-quota percentages of 200, 500 and 1000 map to Medium, Hard and Impossible rarity.
        yield return Create(
            "scrap_sans_limites",
            "Sans limites",
            "Dépasser le quota de 500 %.",
            AchievementRarity.Hard);
        yield return Create(
            "scrap_overkill",
            "OverKill",
            "Dépasser le quota de 1 000 %.",
            AchievementRarity.Impossible);
        // Unlike the three entries above, this one concerns the size of the quota itself, 1000
        // credits, not how far it is exceeded.
        yield return Create(
            "scrap_employe_du_mois",
            "Employé du mois",
            "Atteindre un quota de 1 000 crédits.",
            AchievementRarity.Hard);

        // ── Régularité ─────────────────────────────────────────────────
        yield return Create(
            "scrap_plot_armor",
            "Plot Armor",
            "Réussir 5 quotas consécutifs sans mourir.",
            AchievementRarity.Hard,
            progressKey: ProgressKeys.QuotasWithoutDeath,
            progressTarget: 5L);
        // QuotasWithoutDeath backs both streak entries, compared with 5 for Plot Armor and 10
        // here.
        yield return Create(
            "scrap_pro_player",
            "Pro Player",
            "Réussir 10 quotas consécutifs sans mourir.",
            AchievementRarity.Impossible,
            progressKey: ProgressKeys.QuotasWithoutDeath,
            progressTarget: 10L);

        // ── Mathématiques ──────────────────────────────────────────────
        yield return Create(
            "scrap_mathematicien",
            "Mathématicien",
            "Vendre exactement la valeur demandée par le quota.",
            AchievementRarity.Hard);

        // ── Stockage ───────────────────────────────────────────────────
        yield return Create(
            "scrap_banque_de_france",
            "Banque de France",
            "Terminer une journée avec plus de 500 crédits de scrap dans le vaisseau.",
            AchievementRarity.Medium);

        // ── Collection : types de scrap ────────────────────────────────
        yield return Create(
            "scrap_professeur_chen",
            "Professeur Chen",
            "Ramasser au moins un exemplaire de chaque type de scrap vanilla.",
            AchievementRarity.Hard,
            visibility: AchievementVisibility.Classic,
            progressKey: ProgressKeys.LifetimeScrapTypesCount,
            progressTarget: ScrapCatalog.TotalCount);
        // Like Professeur Chen, this entry's target is ScrapCatalog.TotalCount rather than a
        // literal, so both goals follow the catalog size. This one reads RunScrapTypesCount
        // instead of LifetimeScrapTypesCount. It is the only entry here with Hint visibility and a
        // non-empty hint.
        yield return Create(
            "scrap_gotta_catch_them_all",
            "Gotta Catch Them All",
            "Ramasser tous les types de scrap vanilla au cours d'une seule partie.",
            AchievementRarity.Impossible,
            visibility: AchievementVisibility.Hint,
            hint: "Une collection complète en une seule aventure.",
            progressKey: ProgressKeys.RunScrapTypesCount,
            progressTarget: ScrapCatalog.TotalCount);
    }

    /// <summary>
    /// With these defaults, a bare three-argument call gives an Easy, Secret entry with no hint, an
    /// empty progress key and target 0. Optional arguments are named at the call sites, so this
    /// parameter order does not constrain callers.
    /// </summary>
    private static AchievementDefinition Create(
        string id, string name, string description,
        AchievementRarity rarity = AchievementRarity.Easy,
        string progressKey = "",
        long progressTarget = 0L,
        AchievementVisibility visibility = AchievementVisibility.Secret,
        string hint = "")
    {
        // name fills both the second and fourth constructor positions, and the category is always
        // ScrapEconomy.
        return new AchievementDefinition(
            id, name, description, name,
            visibility, hint,
            rarity, AchievementCategory.ScrapEconomy,
            progressKey, progressTarget);
    }
}
