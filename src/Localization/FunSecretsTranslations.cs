/*
 * Registers English text for the fun and secret achievements, grouped by teleporters, the Company
 * bell, sounds, gestures, actions and group play. Each Register call maps one fun_ id to a name, a
 * description and sometimes a hint in the shared English table. The conditions described are text
 * only, and this code tracks none of them.
 */
namespace LethalLegends.Localization;

public static class FunSecretsTranslations
{
    /// <summary>
    /// Must run before any fun_ id is looked up. Until then, and in French mode at any time, the
    /// getters hand back the caller's fallback.
    /// </summary>
    public static void RegisterAll()
    {
        // === TELEPORT ===
        AchievementTranslations.Register("fun_ou_suis_je", "Where Am I?", "Get teleported once using a regular teleporter.");
        AchievementTranslations.Register("fun_son_goku", "Son Goku", "Get teleported 10 times using a regular teleporter.");
        AchievementTranslations.Register("fun_ultra_instinct", "Ultra Instinct", "Get teleported 100 times using a regular teleporter.");

        AchievementTranslations.Register("fun_terres_inconnues", "Uncharted Lands", "Get teleported once using an inverse teleporter.");
        AchievementTranslations.Register("fun_speedrunner", "Speedrunner", "Get teleported 10 times using an inverse teleporter.");
        AchievementTranslations.Register("fun_fou_du_bus", "Crazy Taxi", "Get teleported 50 times using an inverse teleporter.");

        AchievementTranslations.Register("fun_mauvais_timing", "Bad Timing", "Get teleported back to the ship while carrying scrap.");
        AchievementTranslations.Register("fun_scientifique_fou", "Mad Scientist", "Bring a living teammate back using the teleporter.");
        AchievementTranslations.Register("fun_too_late", "Too Late", "Bring a teammate's corpse back using the teleporter.");

        // The 20 HP and 5 meter figures are part of the description string. Nothing here stores or
        // compares them.
        AchievementTranslations.Register("fun_ange_de_la_mort", "Angel of Death", "Teleport a teammate with less than 20 HP while a monster is within 5 meters of them.", "One more second and it would have been too late.");
        AchievementTranslations.Register("fun_chad", "Chad", "Survive a day after using an inverse teleporter.");
        AchievementTranslations.Register("fun_roulette_russe", "Russian Roulette", "Have every teammate use an inverse teleporter on the same day and return alive.", "Everyone takes a chance. Everyone comes back.");
        // Without a fourth argument the hint is an empty string, which GetHint returns as it is.
        AchievementTranslations.Register("fun_roi_demon_immortel", "Immortal Demon King", "Survive 10 consecutive days while using an inverse teleporter every day.");

        // === BELL ===
        AchievementTranslations.Register("fun_serveur", "Waiter", "Ring the Company's bell once.");
        AchievementTranslations.Register("fun_ding_dong", "Ding Dong", "Ring the Company's bell 10 times.");
        AchievementTranslations.Register("fun_harceleur", "Harasser", "Ring the Company's bell 100 times.");
        // Riiiiiiing counts rings within one visit, while Ding Dong counts 10 in total. They are
        // distinct ids despite sharing the number.
        AchievementTranslations.Register("fun_driiiiiiing", "Riiiiiiing", "Ring the Company's bell 10 times during a single visit.");
        AchievementTranslations.Register("fun_petit_filou", "Little Rascal", "Provoke a Company attack by ringing its bell and survive.");

        // === MUSIC & SOUND ===
        AchievementTranslations.Register("fun_pouet_pouet", "Honk Honk", "Use a noisemaker once.");
        AchievementTranslations.Register("fun_signalisation", "Sound Signal", "Use a noisemaker 25 times.");
        AchievementTranslations.Register("fun_insupportable", "Annoying", "Use a noisemaker 100 times.");
        AchievementTranslations.Register("fun_just_dance", "Just Dance", "Play a boombox.");
        // Spotify and Just Dance are separate entries, and only the Spotify wording mentions the
        // five-minute duration.
        AchievementTranslations.Register("fun_spotify", "Spotify", "Keep a boombox playing for 5 minutes without interruption.");
        AchievementTranslations.Register("fun_par_ici", "Over Here", "Attract an Eyeless Dog using a noisemaker.");

        // === GESTURE ===
        AchievementTranslations.Register("fun_malpoli", "Rude", "Point at a teammate within 5 meters.");
        AchievementTranslations.Register("fun_emote_diff", "Emote Diff", "Dance near a monster and survive the day.");
        AchievementTranslations.Register("fun_taunter_professionnel", "Professional Taunter", "Dance near 3 different monster species in one day and return to the ship alive.", "Not every monster appreciates the same dance.");
        AchievementTranslations.Register("fun_assassins_creed", "Assassin's Creed", "Stay within 5 meters of the same monster for 30 seconds without attacking it and return alive.", "Stay close to your target without drawing your weapon.");
        // The name is stored verbatim, capitals and profanity included, and is shown exactly as
        // written when English text is used.
        AchievementTranslations.Register("fun_tut_tut_fdp", "HONK HONK, MOTHERFUCKER", "Honk the ship's horn.");

        // This entry sits after a blank line with no heading. Grouping is cosmetic and does not
        // affect lookup.
        AchievementTranslations.Register("fun_versailles", "Lights Out", "Turn your flashlight on and off 10 times in 10 seconds.", "Stop playing with the lights!");

        // === ACTION ===
        AchievementTranslations.Register("fun_selection_naturelle", "Natural Selection", "Hold a mask in front of your face for 3 seconds without transforming.", "Resist the temptation to wear another face.");
        AchievementTranslations.Register("fun_missclick", "Misclick", "Pick up an item and drop it less than a second later.");
        AchievementTranslations.Register("fun_les_fleches", "Follow the Arrows", "Draw on a surface using spray paint.");
        AchievementTranslations.Register("fun_action_man", "Action Man", "Use a walkie-talkie to communicate with a teammate more than 30 meters away.");
        AchievementTranslations.Register("fun_architecte", "Architect", "Deploy an extension ladder.");
        AchievementTranslations.Register("fun_ingenieur_autrement", "Engineering 101", "Deploy 3 different extension ladders in one day.", "Why settle for just one ladder?");
        // Special Forces is for one player and SWAT for the whole team. Both mention five pieces
        // of equipment as text only.
        AchievementTranslations.Register("fun_forces_speciales", "Special Forces", "Use 5 different pieces of equipment in one day and return to the ship alive.", "A good soldier knows how to use all their equipment.");
        AchievementTranslations.Register("fun_gign", "SWAT", "Have the entire team return alive after a day in which every player used 5 different pieces of equipment.", "A versatile team is a team that survives.");

        // === GROUP ===
        AchievementTranslations.Register("fun_boite_de_nuit", "Nightclub", "Have the entire team dance simultaneously inside the ship.");
        // This and Nightclub are the two group entries, and only this one has a hint.
        AchievementTranslations.Register("fun_danse_de_la_mort", "Dance of Death", "Have the entire team dance simultaneously outside during an eclipse and return to the ship alive.", "When the sun disappears, let the party begin.");
    }
}
