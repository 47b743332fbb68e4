/*
 * Registers English text for the exploration achievements, covering moons, weather, facilities and
 * scrap runs, with one Register call per id. Moon names and counts sit only in the description
 * strings, and this code checks none of them. The text is returned by the AchievementTranslations
 * getters only after RegisterAll has run and only while the game is not in French.
 */
namespace LethalLegends.Localization;

public static class ExplorationTranslations
{
    /// <summary>
    /// Each call overwrites by id in the shared English dictionary. The exploration_ prefix keeps
    /// these ids apart from the death_ and fun_ entries, so no set of text replaces another.
    /// </summary>
    public static void RegisterAll()
    {
        // === MOONS ===
        AchievementTranslations.Register("exploration_astronaute", "Astronaut", "Land on a moon once.");
        // The once, 10 and 100 tiers are separate ids with separate text. The counts appear only
        // in the descriptions and are not stored as numbers.
        AchievementTranslations.Register("exploration_voyageur_spatial", "Space Traveler", "Land on a moon 10 times.");
        AchievementTranslations.Register("exploration_neil_armstrong", "Neil Armstrong", "Land on a moon 100 times.");
        // Moon names in these descriptions are literal English text. Renaming a moon here changes
        // only the displayed wording, not which id is looked up.
        AchievementTranslations.Register("exploration_rat_de_laboratoire", "Lab Rat", "Land on Experimentation.");
        AchievementTranslations.Register("exploration_assurance_tous_risques", "Fully Insured", "Land on Assurance.");
        AchievementTranslations.Register("exploration_junggler", "Jungle Explorer", "Land on Vow.");
        AchievementTranslations.Register("exploration_offense", "Offended", "Land on Offense.");
        AchievementTranslations.Register("exploration_martien", "Martian", "Land on March.");
        AchievementTranslations.Register("exploration_intransigeant", "Unyielding", "Land on Adamance.");
        AchievementTranslations.Register("exploration_rends_l_argent", "Money Back", "Land on Rend.");
        AchievementTranslations.Register("exploration_amateur_de_manoirs", "Mansion Enthusiast", "Land on Dine.");
        AchievementTranslations.Register("exploration_gout_de_luxe", "Taste for Luxury", "Land on Titan.");
        AchievementTranslations.Register("exploration_14_juillet", "Fourth of July", "Land on Artifice.");
        AchievementTranslations.Register("exploration_baby_boss", "Boss Baby", "Land on Embrion.");
        // Globe-Trotter, To Infinity and Star-Lord describe close conditions but are three ids, so
        // each keeps its own name, description and hint when looked up.
        AchievementTranslations.Register("exploration_globe_trotter", "Globe-Trotter", "Visit every accessible moon across multiple runs.");
        AchievementTranslations.Register("exploration_premium", "Premium", "Visit a paid moon.");
        AchievementTranslations.Register("exploration_tour_du_monde", "Around the World", "Visit 5 different moons in a single run.", "Why stay in one place?");
        AchievementTranslations.Register("exploration_sale_pauvre", "Broke Traveler", "Visit every free moon in a single run.", "Travel without spending a penny.");
        // An entry with a fourth argument gets that sentence as its hint, while its title still
        // defaults to the name.
        AchievementTranslations.Register("exploration_quota_parfait", "Perfect Quota", "Land on 3 different moons without dying.", "Three destinations without losing your life.");
        AchievementTranslations.Register("exploration_vers_l_infini", "To Infinity", "Visit every accessible moon in a single run.", "Leave no world unexplored.");
        AchievementTranslations.Register("exploration_the_mandalorian", "The Mandalorian", "Visit 5 different moons without dying.", "The journey is dangerous. This is the way.");
        AchievementTranslations.Register("exploration_star_lord", "Star-Lord", "Visit every accessible moon in a single run without dying.", "Travel across the galaxy without losing your life.");

        // === WEATHER ===
        AchievementTranslations.Register("exploration_impermeable", "Waterproof", "Visit a rainy moon.");
        AchievementTranslations.Register("exploration_la_tete_dans_les_nuages", "Head in the Clouds", "Visit a foggy moon.");
        AchievementTranslations.Register("exploration_pikachu", "Pikachu", "Visit a stormy moon.");
        AchievementTranslations.Register("exploration_soleil_noir", "Black Sun", "Visit an eclipsed moon.");
        AchievementTranslations.Register("exploration_tsunami", "Tsunami", "Visit a flooded moon.");
        AchievementTranslations.Register("exploration_shadow_walker", "Shadow Walker", "Survive 3 days on eclipsed moons.");
        AchievementTranslations.Register("exploration_touriste_de_luxe", "Luxury Tourist", "Return alive from every paid moon at least once.");
        AchievementTranslations.Register("exploration_fearless", "Fearless", "Survive a day on an eclipsed moon without staying in the ship all day.");

        // The blank line above is layout only. Registration order has no effect on lookup unless
        // an id repeats.
        AchievementTranslations.Register("exploration_eclipse_lord", "Eclipse Lord", "Survive 5 eclipsed days without dying between them in a single run.", "Make darkness your second home.");

        // === FACILITIES ===
        AchievementTranslations.Register("exploration_visiteur", "Visitor", "Enter a facility once.");
        AchievementTranslations.Register("exploration_explorateur_aguerri", "Seasoned Explorer", "Enter a facility 50 times.");
        AchievementTranslations.Register("exploration_company_enjoyer", "Company Enjoyer", "Enter a facility 500 times.");

        AchievementTranslations.Register("exploration_prudent", "Better Safe Than Sorry", "Use a fire exit once.");
        AchievementTranslations.Register("exploration_pompier", "Firefighter", "Use a fire exit 25 times.");
        AchievementTranslations.Register("exploration_magicien", "Magician", "Use a fire exit 100 times.");

        AchievementTranslations.Register("exploration_premier_jour", "First Day", "Enter a facility through the main entrance.");
        AchievementTranslations.Register("exploration_habitue", "Regular", "Enter a facility through a fire exit.");
        AchievementTranslations.Register("exploration_passe_partout", "Master Key", "Enter and leave a facility through two different entrances.");
        AchievementTranslations.Register("exploration_par_derriere", "Backdoor", "Enter through a fire exit and leave through the main entrance without taking damage.");
        // Tenant and Airbnb differ only in the minutes in their text. Both ids must stay distinct
        // for each to keep its wording.
        AchievementTranslations.Register("exploration_locataire", "Tenant", "Spend 5 minutes inside a facility and leave alive.");
        AchievementTranslations.Register("exploration_airbnb", "Airbnb", "Spend 10 minutes inside a facility and leave alive.");
        AchievementTranslations.Register("exploration_randonneur", "Hiker", "Spend 10 minutes outside the ship and return alive.");
        AchievementTranslations.Register("exploration_mission_impossible", "Mission Impossible", "Return to the ship in the final minutes before its automatic departure.");
        AchievementTranslations.Register("exploration_reperage", "Recon", "Return to the ship after exploring the facility without picking up any scrap.");
        AchievementTranslations.Register("exploration_naturiste", "Bare Essentials", "Reach a facility without using equipment.");
        // The id is looked up exactly as spelt here, so callers have to pass this same spelling to
        // get the English text.
        AchievementTranslations.Register("exploration_dardevil", "Daredevil", "Enter a facility and leave alive without using a flashlight.");

        // === GAMEPLAY ===
        AchievementTranslations.Register("exploration_lara_croft", "Lara Croft", "Visit 3 different moons and bring back at least one piece of scrap from each without dying.");
        // The 500-credit figure appears in this description and the next one as plain text, and
        // nothing here reads it.
        AchievementTranslations.Register("exploration_ackerman", "Ackerman", "Land on Titan and return alive with at least 500 credits worth of scrap.");
        AchievementTranslations.Register("exploration_rambo", "Rambo", "Land on Artifice and return alive with at least 500 credits worth of scrap.");
        AchievementTranslations.Register("exploration_galactic_collector", "Galactic Collector", "Bring back at least one piece of scrap from every accessible moon in a single run.", "A souvenir from every destination.");
        // The GOAT carries a hint, so GetHint returns that sentence instead of an empty string.
        AchievementTranslations.Register("exploration_the_goat", "The GOAT", "Survive 10 consecutive quotas while visiting 10 different moons.", "An exemplary career across the galaxy.");
    }
}
