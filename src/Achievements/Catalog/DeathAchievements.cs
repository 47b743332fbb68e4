using System.Collections.Generic;

namespace LethalLegends.Achievements.Catalog;

/// <summary>
/// Every entry here uses the eight-argument constructor with no progress key or target. The display
/// name is passed again as the fourth argument, as Create does in the exploration catalog.
/// </summary>
public static class DeathAchievements
{
    /// <summary>
    /// Lazy iterator: nothing is built until enumerated, and each enumeration creates new
    /// AchievementDefinition instances in the order written here.
    /// </summary>
    public static IEnumerable<AchievementDefinition> GetAll()
    {
        // ============================================================
        // DEATHS - Deaths
        // ============================================================

        // Deaths.Animals

        yield return new AchievementDefinition(
            "death_ramasseur_de_savonnette",
            "Ramasseur de savonnette",
            "Glisser sur un Backwater Gunkfish",
            "Ramasseur de savonnette",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Backwater Gunkfish
        );

        // Every creature entry in this block is Secret, has an empty hint and is Easy. The
        // trailing French comment only restates the cause already in the description.
        yield return new AchievementDefinition(
            "death_crack",
            "Crack",
            "Mourir par un Bracken",
            "Crack",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Bracken
        );

        yield return new AchievementDefinition(
            "death_arachnophobe",
            "Arachnophobe",
            "Mourir par une Bunker Spider",
            "Arachnophobe",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une Bunker Spider
        );

        yield return new AchievementDefinition(
            "death_vire_pour_faute_grave",
            "Viré pour faute grave",
            "Mourir par un Butler",
            "Viré pour faute grave",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Butler
        );

        yield return new AchievementDefinition(
            "death_victime_de_racket",
            "Victime de racket",
            "Mourir par un Hoarding Bug",
            "Victime de racket",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Hoarding Bug
        );

        yield return new AchievementDefinition(
            "death_prankex",
            "Prankex",
            "Mourir par un Masked",
            "Prankex",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Masked
        );

        yield return new AchievementDefinition(
            "death_cervelle_sans_plomb",
            "Cervelle sans plomb",
            "Mourir par un Nutcracker",
            "Cervelle sans plomb",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Nutcracker
        );

        yield return new AchievementDefinition(
            "death_sac_a_puce",
            "Sac à puce",
            "Mourir par une Snare Flea",
            "Sac à puce",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une Snare Flea
        );

        yield return new AchievementDefinition(
            "death_skill_issue",
            "Skill Issue",
            "Mourir par un Thumper",
            "Skill Issue",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Thumper
        );

        yield return new AchievementDefinition(
            "death_pigeon",
            "Pigeon",
            "Mourir par un Baboon Hawk",
            "Pigeon",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Baboon Hawk
        );

        yield return new AchievementDefinition(
            "death_ferme_ta_gueule",
            "Ferme ta gueule",
            "Mourir par un Eyeless Dog",
            "Ferme ta gueule",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Eyeless Dog
        );

        yield return new AchievementDefinition(
            "death_litiere_humaine",
            "Litière humaine",
            "Mourir par un Feiopar",
            "Litière humaine",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Feiopar
        );

        yield return new AchievementDefinition(
            "death_happy_meal",
            "Happy meal",
            "Mourir par un Forest Keeper",
            "Happy meal",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Forest Keeper
        );

        yield return new AchievementDefinition(
            "death_donneur_universel",
            "Donneur universel",
            "Mourir par un Giant Sapsucker",
            "Donneur universel",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Giant Sapsucker
        );

        yield return new AchievementDefinition(
            "death_enfant_perdu",
            "Enfant perdu",
            "Mourir par un Kidnapper Fox",
            "Enfant perdu",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Kidnapper Fox
        );

        yield return new AchievementDefinition(
            "death_degrade_a_blanc",
            "Dégradé à blanc",
            "Mourir par un Barber",
            "Dégradé à blanc",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Barber
        );

        yield return new AchievementDefinition(
            "death_high_ping",
            "High Ping",
            "Mourir par un Coil-Head",
            "High Ping",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Coil-Head
        );

        yield return new AchievementDefinition(
            "death_pedophobe",
            "Pédophobe",
            "Mourir par une Ghost Girl",
            "Pédophobe",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une Ghost Girl
        );

        yield return new AchievementDefinition(
            "death_oups_j_ai_glisse",
            "Oups j'ai glissé",
            "Mourir par un Hygrodere",
            "Oups j'ai glissé",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Hygrodere
        );

        yield return new AchievementDefinition(
            "death_dindon_de_la_farce",
            "Dindon de la farce",
            "Mourir par un Jester",
            "Dindon de la farce",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Jester
        );

        yield return new AchievementDefinition(
            "death_pere_indigne",
            "Père indigne",
            "Mourir par un Maneater",
            "Père indigne",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Maneater
        );

        yield return new AchievementDefinition(
            "death_cible_d_entrainement",
            "Cible d'entrainement",
            "Mourir par un Old Bird",
            "Cible d'entrainement",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Old Bird
        );

        yield return new AchievementDefinition(
            "death_appat",
            "Appât",
            "Mourir par un Earth Leviathan",
            "Appât",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Earth Leviathan
        );

        // Deaths.Plants

        yield return new AchievementDefinition(
            "death_winnie_l_ourson",
            "Winnie l'ourson",
            "Mourir par des Circuit Bees",
            "Winnie l'ourson",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par des Circuit Bees
        );

        // Plants and hazards use the same Secret/empty-hint/Easy pattern as the creatures block.
        yield return new AchievementDefinition(
            "death_piqure_de_rappel",
            "Piqûre de rappel",
            "Mourir par des Mask Hornets",
            "Piqûre de rappel",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par des Mask Hornets
        );

        yield return new AchievementDefinition(
            "death_mort_de_honte",
            "Mort de honte",
            "Mourir par un Spore Lizard",
            "Mort de honte",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Spore Lizard
        );

        yield return new AchievementDefinition(
            "death_compost_humain",
            "Compost humain",
            "Mourir par un Cadaver Bloom",
            "Compost humain",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Cadaver Bloom
        );

        yield return new AchievementDefinition(
            "death_mauvais_atterissage",
            "Mauvais atterissage",
            "Mourir par un Tulip Snake",
            "Mauvais atterissage",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un Tulip Snake
        );

        yield return new AchievementDefinition(
            "death_si_proche_du_but",
            "Si proche du but",
            "Mourir par le Company Monster",
            "Si proche du but",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par le Company Monster
        );

        // Deaths.Terrain

        yield return new AchievementDefinition(
            "death_aveugle",
            "Aveugle",
            "Mourir d'une chute",
            "Aveugle",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une chute
        );

        // Falling and dying in a hole are two separate ids with separate descriptions.
        yield return new AchievementDefinition(
            "death_myope",
            "Myope",
            "Mourir dans un trou",
            "Myope",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un trou
        );

        yield return new AchievementDefinition(
            "death_petit_gregory",
            "Petit grégory",
            "Mourir noyé",
            "Petit grégory",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par la noyade
        );

        yield return new AchievementDefinition(
            "death_sarlacc",
            "Sarlacc",
            "Mourir dans les sables mouvants",
            "Sarlacc",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par les sables mouvants
        );

        // Deaths.Tools

        yield return new AchievementDefinition(
            "death_macron_explosion",
            "Macron Explosion",
            "Mourir à cause d'une mine terrestre",
            "Macron Explosion",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une mine terrestre
        );

        // Tools block: same Secret/empty-hint/Easy pattern; each weapon or trap has its own id.
        yield return new AchievementDefinition(
            "death_ratatatata",
            "RATATATATA",
            "Mourir à cause d'une tourelle",
            "RATATATATA",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une tourelle
        );

        yield return new AchievementDefinition(
            "death_herisson",
            "Hérisson",
            "Mourir à cause d'un piège à pics",
            "Hérisson",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un piège à pics
        );

        yield return new AchievementDefinition(
            "death_passoire",
            "Passoire",
            "Mourir à cause d'un fusil",
            "Passoire",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un fusil
        );

        yield return new AchievementDefinition(
            "death_bonked",
            "BONKED",
            "Mourir à cause d'une pelle",
            "BONKED",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une pelle
        );

        yield return new AchievementDefinition(
            "death_bavure_policiere",
            "Bavure policière",
            "Mourir à cause d'un panneau STOP",
            "Bavure policière",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un panneau STOP
        );

        // Deaths.Misc

        yield return new AchievementDefinition(
            "death_victime_du_groupe",
            "Victime du groupe",
            "Mourir tué par un coéquipier",
            "Victime du groupe",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par un coéquipier
        );

        // Hint visibility is always paired with a non-empty hint sentence, and Secret with
        // string.Empty. Change both together when switching an entry's visibility.
        yield return new AchievementDefinition(
            "death_solo_leveling",
            "Solo leveling",
            "Mourir en étant le dernier survivant",
            "Solo leveling",
            AchievementVisibility.Hint,
            "Parfois, il ne peut en rester qu'un.",
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée en étant le dernier survivant
        );

        yield return new AchievementDefinition(
            "death_inutile",
            "inutile",
            "Mourir sans avoir rapporté le moindre scrap au vaisseau durant la journée",
            "inutile",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Easy,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée sans avoir rapporté de scrap
        );

        // From here the Misc entries run in rarity order: Medium, then Hard from T-REX, then
        // Impossible from Mort-né.
        yield return new AchievementDefinition(
            "death_claude_francois",
            "Claude François",
            "Mourir à cause de la foudre",
            "Claude François",
            AchievementVisibility.Hint,
            "Une carrière qui se termine en un éclair.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Mourir foudroyé
        );

        yield return new AchievementDefinition(
            "death_colis_piege",
            "Colis piégé",
            "Mourir écrasé par une fusée de livraison",
            "Colis piégé",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Mourir écrasé par un colis de livraison
        );

        yield return new AchievementDefinition(
            "death_kinder_surprise",
            "Kinder surprise",
            "Mourir à cause d'un œuf de Pâques",
            "Kinder surprise",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Mourir à cause d'un œuf de Pâques
        );

        yield return new AchievementDefinition(
            "death_buzz_l_eclair",
            "Buzz l'éclair",
            "Mourir à cause d'un jetpack",
            "Buzz l'éclair",
            AchievementVisibility.Hint,
            "Vers l'infini… mais pas au-delà.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée dans un jetpack
        );

        yield return new AchievementDefinition(
            "death_gta_vi",
            "GTA VI",
            "Mourir à cause d'un Cruiser",
            "GTA VI",
            AchievementVisibility.Hint,
            "Le permis n'était pas inclus.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée dans un Cruiser
        );

        yield return new AchievementDefinition(
            "death_grenada",
            "GRENADA",
            "Mourir à cause d'une grenade",
            "GRENADA",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée par une grenade
        );

        yield return new AchievementDefinition(
            "death_orphelin",
            "Orphelin",
            "Mourir après avoir été abandonné par l'équipe",
            "Orphelin",
            AchievementVisibility.Hint,
            "Ohana signifie famille… normalement.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée en étant seul en dehors
        );

        yield return new AchievementDefinition(
            "death_chronopost",
            "Chronopost",
            "Mourir avec un inventaire rempli",
            "Chronopost",
            AchievementVisibility.Hint,
            "Une livraison particulièrement chargée.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée avec un inventaire rempli
        );

        yield return new AchievementDefinition(
            "death_picsou",
            "Picsou",
            "Mourir en tenant un objet de grande valeur",
            "Picsou",
            AchievementVisibility.Hint,
            "L'argent ne fait pas le bonheur.",
            AchievementRarity.Medium,
            AchievementCategory.Deaths // Déclenche les succès liés à la mort causée en tenant un objet de grande valeur
        );

        // Entries from here on carry no trailing comment after the category.
        yield return new AchievementDefinition(
            "death_t_rex",
            "T-REX",
            "Mourir à cause d'une météorite",
            "T-REX",
            AchievementVisibility.Hint,
            "Ils n'ont pas vu venir leur extinction.",
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // The 5 seconds exists only in the description text. This definition holds no timing
        // value.
        yield return new AchievementDefinition(
            "death_erreur_404",
            "Erreur 404",
            "Mourir dans les 5 secondes suivant une téléportation inversée",
            "Erreur 404",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        yield return new AchievementDefinition(
            "death_jesus_christ",
            "Jésus Chirst",
            "Mourir en essayant de sauver un coéquipier",
            "Jésus Chirst",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // Pairs with Mort-né (30 s, Impossible). By their descriptions, a death inside 30 s also
        // meets this 60 s condition. Both numbers live only in text.
        yield return new AchievementDefinition(
            "death_speedrun_any_death",
            "Speedrun Any % Death",
            "Mourir dans les 60 premières secondes",
            "Speedrun Any % Death",
            AchievementVisibility.Hint,
            "Nouveau record personnel ?",
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        yield return new AchievementDefinition(
            "death_ryanair",
            "Ryanair",
            "Mourir juste avant le décollage",
            "Ryanair",
            AchievementVisibility.Hint,
            "Votre embarquement est imminent.",
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // Pairs with Krach boursier (2 000, Impossible). By their descriptions, a death holding 2
        // 000+ credits of scrap also exceeds 500.
        yield return new AchievementDefinition(
            "death_braquage_rate",
            "Braquage raté",
            "Mourir avec plus de 500 crédits de scrap",
            "Braquage raté",
            AchievementVisibility.Hint,
            "Le butin était presque à toi.",
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // Pairs with Darwin Award (10 in a row, Impossible). By their descriptions, a run of 10
        // identical deaths also passes 3. Neither entry passes a progress key, although
        // DeathStreak and LastDeathType exist in ProgressKeys.
        yield return new AchievementDefinition(
            "death_jamais_2_sans_3",
            "Jamais 2 sans 3",
            "Mourir 3 fois de suite de la même manière",
            "Jamais 2 sans 3",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // The 5 metres is description text only; no distance value is stored here.
        yield return new AchievementDefinition(
            "death_photo_finish",
            "Photo Finish",
            "Mourir à moins de 5 mètres du vaisseau",
            "Photo Finish",
            AchievementVisibility.Hint,
            "Si près du refuge…",
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        yield return new AchievementDefinition(
            "death_croque_mort",
            "Croque-mort",
            "Mourir en portant le corps d'un coéquipier",
            "Croque-mort",
            AchievementVisibility.Secret,
            string.Empty,
            AchievementRarity.Hard,
            AchievementCategory.Deaths
        );

        // Impossible tier. The 30 s and 2 000 credit thresholds are the stricter counterparts of
        // the Hard entries above.
        yield return new AchievementDefinition(
            "death_mort_ne",
            "Mort-né",
            "Mourir dans les 30 premières secondes",
            "Mort-né",
            AchievementVisibility.Hint,
            "Certaines aventures sont très courtes.",
            AchievementRarity.Impossible,
            AchievementCategory.Deaths
        );

        yield return new AchievementDefinition(
            "death_krach_boursier",
            "Krach boursier",
            "Mourir avec plus de 2 000 crédits de scrap",
            "Krach boursier",
            AchievementVisibility.Hint,
            "Plus on possède, plus la chute est douloureuse.",
            AchievementRarity.Impossible,
            AchievementCategory.Deaths
        );

        yield return new AchievementDefinition(
            "death_darwin_award",
            "Darwin Award",
            "Mourir 10 fois de suite de la même manière",
            "Darwin Award",
            AchievementVisibility.Hint,
            "Tu n'apprends pas de tes erreurs",
            AchievementRarity.Impossible,
            AchievementCategory.Deaths
        );
    }
}
