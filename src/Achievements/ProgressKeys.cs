namespace LethalLegends.Achievements;

/// <summary>
/// Compteurs persistants utilisés par les succès à progression.
/// </summary>
public static class ProgressKeys
{
    /// <summary>
    /// The string value, not the field name, is the stored counter key. Fields can be renamed, but
    /// each value must stay unique and unchanged or existing saved progress is no longer found
    /// under it.
    /// </summary>
    public const string TotalDeaths = "deaths.total"; // Déclenche les succès liés à la mort

    public const string DeathStreak = "deaths.streak"; // Déclenche les succès liés aux morts répétées

    public const string LastDeathType = "deaths.last_type"; // Déclenche les succès liés au type de mort récent

    /// <summary>
    /// Appends the argument as is, so callers must spell the same death type identically to share a
    /// counter. For example, "Fall" gives "deaths.by_type.Fall". A null argument concatenates as
    /// empty and gives the same key as an empty one.
    /// </summary>
    public static string DeathsByType(string deathType)
    {
        return "deaths.by_type." + deathType;
    }

    public const string TotalKills = "kills.total"; // Déclenche les succès liés au nombre de kills

    public const string UniqueEnemiesKilled = "kills.unique_enemies"; // Déclenche les succès liés aux différents ennemis tués

    /// <summary>
    /// Same pattern as DeathsByType: one counter per distinct enemyId spelling, with prefix
    /// "kills.by_enemy.".
    /// </summary>
    public static string KillsByEnemy(string enemyId)
    {
        return "kills.by_enemy." + enemyId;
    }

    /// <summary>
    /// One counter per distinct weaponId spelling, with prefix "kills.by_weapon.".
    /// </summary>
    public static string KillsByWeapon(string weaponId)
    {
        return "kills.by_weapon." + weaponId;
    }

    public const string TotalLandings = "exploration.total_landings"; // Déclenche les succès liés au nombre d'atterrissages

    /// <summary>
    /// This key and UniqueMoonsVisitedCount below are two different counters. The Globe-Trotter
    /// exploration entry reads the Count key, not this one.
    /// </summary>
    public const string UniqueMoonsVisited = "exploration.unique_moons"; // Déclenche les succès liés aux différentes lunes visitées

    // Compteurs cumulés/dérivés utilisés par les succès d'exploration.
    public const string UniqueMoonsVisitedCount = "exploration.unique_moons_count"; // Déclenche les succès de visite de lunes

    // Compteurs appliqués au niveau du run.
    public const string RunUniqueMoonsCount = "exploration.run_unique_moons_count"; // Déclenche les succès de visite de lunes dans une partie

    /// <summary>
    /// Sale pauvre targets 6 on this counter, and Touriste de Luxe targets 5 paid moons. 6 + 5 =
    /// 11, the "all accessible moons" target used elsewhere.
    /// </summary>
    public const string RunFreeMoonsCount = "exploration.run_free_moons_count"; // Déclenche les succès de voyage gratuit dans une partie

    /// <summary>
    /// One counter serves three exploration targets: 3 (Quota Parfait), 5 (The Mandalorian) and 11
    /// (Star-Lord).
    /// </summary>
    public const string MoonsWithoutDeathCount = "exploration.moons_without_death_count"; // Déclenche les succès de visite sans mourir

    public const string EclipsedDaysSurvived = "exploration.eclipsed_days_survived"; // Déclenche les succès de survie sur lune éclipsée

    public const string PaidMoonsSurvived = "exploration.paid_moons_survived"; // Déclenche les succès de visite de lunes payantes

    /// <summary>
    /// Touriste de Luxe reads this Count key with target 5, not PaidMoonsSurvived above.
    /// </summary>
    public const string PaidMoonsSurvivedCount = "exploration.paid_moons_survived_count"; // Déclenche les succès de visite de lunes payantes sans mourir

    public const string EclipsedDaysWithoutDeath = "exploration.eclipsed_days_without_death"; // Déclenche les succès de survie sur lunes éclipsées sans mourir

    public const string TotalFacilityEntries = "exploration.total_facility_entries"; // Déclenche les succès liés au nombre d'entrées dans une installation

    public const string TotalFireExitUses = "exploration.total_fire_exit_uses"; // Déclenche les succès liés au nombre d'utilisations des sorties de secours

    public const string ScrapMoonsWithoutDeath = "exploration.scrap_moons_without_death"; // Déclenche les succès liés à l'exploration de lunes sans mourir avec du scrap

    public const string RunScrapMoonsCount = "exploration.run_scrap_moons_count"; // Déclenche les succès liés à l'exploration de lunes avec récupération de scrap dans une partie

    public const string RunCompletedQuotas = "exploration.run_completed_quotas"; // Déclenche les succès liés aux quotas complétés dans une partie

    public const string TotalScrapPickedUp = "scrap.total_picked_up"; // Déclenche les succès liés au nombre total de scrap ramassé

    public const string BestDailyScrapPickup = "scrap.best_daily_pickup"; // Déclenche les succès liés au meilleur ramassage de scrap en une journée

    public const string TotalScrapDelivered = "scrap.total_delivered"; // Déclenche les succès liés au nombre total de scrap livré

    public const string TotalScrapValue = "scrap.total_value"; // Déclenche les succès liés à la somme totale du scrap ramassé

    public const string BestRoundScrapValue = "scrap.best_round_value"; // Déclenche les succès liés à la meilleure valeur de scrap ramassée en un round

    public const string ScrapValueWithoutDeath = "scrap.value_without_death"; // Déclenche les succès liés à la valeur de scrap ramassée sans mourir

    public const string TotalCreditsSpent = "scrap.total_credits_spent"; // Déclenche les succès liés aux crédits dépensés

    public const string TotalScrapSold = "scrap.total_sold"; // Déclenche les succès liés au scrap vendu

    public const string TotalCompletedQuotas = "scrap.total_completed_quotas"; // Déclenche les succès liés aux quotas complétés

    public const string QuotasWithoutDeath = "scrap.quotas_without_death"; // Déclenche les succès liés aux quotas complétés sans mourir

    public const string LifetimeScrapCollection = "scrap.lifetime_collection"; // Déclenche les succès liés à la collection de scrap (différents types)

    public const string LifetimeScrapTypesCount = "scrap.lifetime_types_count"; // Déclenche les succès liés au nombre de types de scrap collectés

    public const string RunScrapTypesCount = "scrap.run_types_count"; // Déclenche les succès liés au nombre de types de scrap collectés pendant un run en cours

    public const string TotalRoundsSurvived = "survival.rounds"; // Déclenche les succès liés au nombre de rounds survécus

    public const string TotalNormalTeleports = "fun.total_normal_teleports"; // Déclenche les succès liés aux téléportations normales réalisées

    public const string TotalInverseTeleports = "fun.total_inverse_teleports"; // Déclenche les succès liés aux téléportations inversées réalisées

    public const string InverseTeleportSurvivalStreak = "fun.inverse_teleport_survival_streak"; // Déclenche les succès liés aux téléportations inversées survécues

    public const string TotalCompanyBellRings = "fun.total_company_bell_rings"; // Déclenche les succès liés au nombre de clochettes de l'entreprise sonnées

    public const string TotalNoiseMakerUses = "fun.total_noise_maker_uses"; // Déclenche les succès liés au nombre d'utilisations de la machine à bruit

    public const string LegendaryChosenOneStreak = "legendary.chosen_one_streak"; // Déclenche les succès liés à la série de morts soudaines

    public const string LegendaryImmortalStreak = "legendary.immortal_streak"; // Déclenche les succès liés à la série de rounds survécus

    public const string LegendaryPerfectRunStreak = "legendary.perfect_run_streak"; // Déclenche les succès liés à la série de runs parfaits
}
