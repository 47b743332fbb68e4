/*
 * Fills the English achievement table with the death achievements through Register, passing an id,
 * a display name, a description and, for some entries, a hint. Nothing here decides when a death
 * counts. It only supplies text, and only for lookups made while the game is not in French.
 * RegisterAll has to run before those lookups, or each one returns the caller's fallback.
 */
namespace LethalLegends.Localization;

public static class DeathTranslations
{
    /// <summary>
    /// Writes into one shared dictionary through its indexer, so a second call rewrites the same
    /// entries with the same text instead of throwing. If two lines here shared an id, the later
    /// line would win.
    /// </summary>
    public static void RegisterAll()
    {
        // === CRIMES ===
        AchievementTranslations.Register("death_ramasseur_de_savonnette", "Don't Drop the Soap", "Slip on a Backwater Gunkfish.");
        // Ids must match the ones callers pass exactly, case included, since the dictionary uses
        // the default ordinal string comparer. A mismatched id silently gives the caller's
        // fallback.
        AchievementTranslations.Register("death_crack", "Crack", "Be killed by a Bracken.");
        AchievementTranslations.Register("death_arachnophobe", "Arachnophobe", "Be killed by a Bunker Spider.");
        AchievementTranslations.Register("death_vire_pour_faute_grave", "You're Fired", "Be killed by a Butler.");
        AchievementTranslations.Register("death_victime_de_racket", "Extortion Victim", "Be killed by a Hoarding Bug.");
        AchievementTranslations.Register("death_prankex", "It's Just a Prank", "Be killed by a Masked.");
        AchievementTranslations.Register("death_cervelle_sans_plomb", "Lead Poisoning", "Be killed by a Nutcracker.");
        AchievementTranslations.Register("death_sac_a_puce", "Flea Bag", "Be killed by a Snare Flea.");
        // Calls with only three arguments store an empty hint, so GetHint returns an empty string
        // for them rather than the fallback the caller passed.
        AchievementTranslations.Register("death_skill_issue", "Skill Issue", "Be killed by a Thumper.");
        AchievementTranslations.Register("death_pigeon", "Birdbrain", "Be killed by a Baboon Hawk.");
        AchievementTranslations.Register("death_ferme_ta_gueule", "Shut the Hell Up", "Be killed by an Eyeless Dog.");
        AchievementTranslations.Register("death_litiere_humaine", "Human Litter Box", "Be killed by a Feiopar.");
        AchievementTranslations.Register("death_happy_meal", "Happy Meal", "Be killed by a Forest Keeper.");
        AchievementTranslations.Register("death_donneur_universel", "Universal Donor", "Be killed by a Giant Sapsucker.");
        AchievementTranslations.Register("death_enfant_perdu", "Lost Child", "Be killed by a Kidnapper Fox.");
        AchievementTranslations.Register("death_degrade_a_blanc", "A Close Shave", "Be killed by a Barber.");
        // No call in this method passes a title, so every death entry's title equals its name, and
        // GetTitle and GetName return the same text.
        AchievementTranslations.Register("death_high_ping", "High Ping", "Be killed by a Coil-Head.");
        AchievementTranslations.Register("death_pedophobe", "Fear of Children", "Be killed by a Ghost Girl.");
        AchievementTranslations.Register("death_oups_j_ai_glisse", "Oops, I Slipped", "Be killed by a Hygrodere.");
        AchievementTranslations.Register("death_dindon_de_la_farce", "The Butt of the Joke", "Be killed by a Jester.");
        AchievementTranslations.Register("death_pere_indigne", "Deadbeat Dad", "Be killed by a Maneater.");
        AchievementTranslations.Register("death_cible_d_entrainement", "Target Practice", "Be killed by an Old Bird.");
        // In French mode none of these strings is read, because each getter tests IsFrench before
        // touching the dictionary.
        AchievementTranslations.Register("death_appat", "Bait", "Be killed by an Earth Leviathan.");
        AchievementTranslations.Register("death_winnie_l_ourson", "Winnie the Pooh", "Be killed by Circuit Bees.");
        AchievementTranslations.Register("death_piqure_de_rappel", "Booster Shot", "Be killed by Mask Hornets.");
        AchievementTranslations.Register("death_mort_de_honte", "Death by Embarrassment", "Be killed by a Spore Lizard.");
        AchievementTranslations.Register("death_compost_humain", "Human Compost", "Be killed by a Cadaver Bloom.");
        AchievementTranslations.Register("death_mauvais_atterissage", "Rough Landing", "Be killed by a Tulip Snake.");
        AchievementTranslations.Register("death_si_proche_du_but", "So Close", "Be killed by the Company Monster.");



        // === TERRAIN ===
        AchievementTranslations.Register("death_aveugle", "Blind as a Bat", "Die from a fall.");
        AchievementTranslations.Register("death_myope", "Short-Sighted", "Die by falling into a hole.");
        // A one-word description is stored as given. The table does no formatting, so punctuation
        // and capitalisation appear exactly as written.
        AchievementTranslations.Register("death_petit_gregory", "Sleeping with the Fishes", "Drown.");
        AchievementTranslations.Register("death_sarlacc", "Sarlacc", "Die in quicksand.");



        // === PIEGE ===
        AchievementTranslations.Register("death_macron_explosion", "Mine Your Step", "Be killed by a landmine.");
        AchievementTranslations.Register("death_ratatatata", "RATATATATA", "Be killed by a turret.");
        // Section headings group entries for reading only. The dictionary has no notion of
        // category, and lookup depends on the id alone.
        AchievementTranslations.Register("death_herisson", "Hedgehog", "Be killed by a spike trap.");



        // === HUMAIN ===
        AchievementTranslations.Register("death_passoire", "Swiss Cheese", "Be killed by a shotgun.");
        AchievementTranslations.Register("death_bonked", "BONKED", "Be killed by a shovel.");
        AchievementTranslations.Register("death_bavure_policiere", "Stop Right There", "Be killed by a STOP sign.");
        AchievementTranslations.Register("death_victime_du_groupe", "Friendly Fire", "Be killed by a teammate.");
        // The fourth argument fills the hint, so GetHint returns this sentence. GetTitle still
        // gives the name, because Register substitutes the name for the null title.
        AchievementTranslations.Register("death_solo_leveling", "Solo Leveling", "Die as the last survivor.", "Sometimes, there can be only one.");



        // === POUV (POURQUOI UN VIOLON ?) ===
        AchievementTranslations.Register("death_inutile", "Useless", "Die without bringing any scrap back to the ship that day.");
        AchievementTranslations.Register("death_claude_francois", "Thunderstruck", "Be killed by lightning.", "A career that ends in a flash.");
        AchievementTranslations.Register("death_colis_piege", "Special Delivery", "Be crushed by a delivery rocket.");
        AchievementTranslations.Register("death_kinder_surprise", "Kinder Surprise", "Be killed by an Easter egg.");
        AchievementTranslations.Register("death_buzz_l_eclair", "Buzz Lightyear", "Die because of a jetpack.", "To infinity... but not beyond.");
        AchievementTranslations.Register("death_gta_vi", "GTA VI", "Die because of a Cruiser.", "A driver's license wasn't included.");
        AchievementTranslations.Register("death_grenada", "GRENADA", "Be killed by a grenade.");
        // The ellipsis in this hint is a single Unicode character, unlike the three separate dots
        // used in other hints. The file's encoding must preserve it, or the displayed hint is
        // garbled.
        AchievementTranslations.Register("death_orphelin", "Orphan", "Die after being abandoned by your team.", "Ohana means family… supposedly.");
        AchievementTranslations.Register("death_chronopost", "FedEx", "Die with a full inventory.", "A particularly heavy delivery.");
        AchievementTranslations.Register("death_picsou", "Scrooge McDuck", "Die while holding a high-value item.", "Money can't buy happiness.");
        AchievementTranslations.Register("death_t_rex", "T-REX", "Be killed by a meteor.", "They never saw their extinction coming.");
        // Figures in descriptions, such as these five seconds, are plain text. Editing them
        // changes only what players read, since this table stores no number a check could use.
        AchievementTranslations.Register("death_erreur_404", "Error 404", "Die within 5 seconds of using the inverse teleporter.");
        AchievementTranslations.Register("death_jesus_christ", "Jesus Christ", "Die while trying to save a teammate.");
        // The 60-second and 30-second entries are distinct ids, each with its own name,
        // description and hint, even though their wording describes overlapping situations.
        AchievementTranslations.Register("death_speedrun_any_death", "Speedrun Any % Death", "Die within the first 60 seconds.", "New personal best?");
        AchievementTranslations.Register("death_ryanair", "Ryanair", "Die just before takeoff.", "Your flight is about to board.");
        AchievementTranslations.Register("death_braquage_rate", "Heist Gone Wrong", "Die with more than 500 credits' worth of scrap.", "The loot was almost yours.");
        AchievementTranslations.Register("death_jamais_2_sans_3", "Third Time's the Charm", "Die 3 times in a row in the same way.");
        AchievementTranslations.Register("death_photo_finish", "Photo Finish", "Die within 5 meters of the ship.", "So close to safety...");
        AchievementTranslations.Register("death_croque_mort", "Undertaker", "Die while carrying a teammate's body.");
        AchievementTranslations.Register("death_mort_ne", "Dead on Arrival", "Die within the first 30 seconds.", "Some adventures are very short.");
        // The comma in 2,000 is part of the English string and is shown as written, not formatted
        // for the player's culture.
        AchievementTranslations.Register("death_krach_boursier", "Market Crash", "Die with more than 2,000 credits' worth of scrap.", "The more you have, the harder you fall.");
        AchievementTranslations.Register("death_darwin_award", "Darwin Award", "Die 10 times in a row in the same way.", "You never learn from your mistakes.");
    }
}
