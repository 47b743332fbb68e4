/*
 * Supplies English name and description texts for the kill achievements. Each is registered under
 * the id string that AchievementDefinition hands to the AchievementTranslations getters, so ids
 * here must match definition Ids character for character. RegisterAll is called once from
 * LocalizationManager.Initialize, after the language setting is bound.
 */
using BepInEx.Configuration;

namespace LethalLegends.Localization
{
    public static class KillTranslations
    {
        /// <summary>
        /// Entries run in groups: per-enemy kill tiers, weapon kills, multi-kill feats, kills under
        /// survival conditions, type-completion tiers, and teammate-related entries.
        /// </summary>
        public static void RegisterAll()
        {
            // Per-enemy tiers come mostly in threes with rising counts. Hoarding Bug, Bunker
            // Spider, Masked, Nutcracker, Snare Flea, Thumper, Baboon Hawk and Manticoil use 1, 10
            // and 100. Bracken and Butler use 1, 5 and 50.
            AchievementTranslations.Register("kill_voleur_vole", "Thief Robbed", "Kill 1 Hoarding Bug.");
            AchievementTranslations.Register("kill_braqueur_de_banque", "Bank Robber", "Kill 10 Hoarding Bugs.");
            AchievementTranslations.Register("kill_yipee", "YIPEE", "Kill 100 Hoarding Bugs.");
            AchievementTranslations.Register("kill_chasseur_de_l_ombre", "Shadow Hunter", "Kill 1 Bracken.");
            AchievementTranslations.Register("kill_briseur_de_nuques", "Neck Breaker", "Kill 5 Brackens.");
            AchievementTranslations.Register("kill_i_am_the_danger", "I Am the Danger", "Kill 50 Brackens.");
            AchievementTranslations.Register("kill_ennemi_des_petites_betes", "Creepy-Crawly Hunter", "Kill 1 Bunker Spider.");
            AchievementTranslations.Register("kill_arachnicide", "Arachnicide", "Kill 10 Bunker Spiders.");
            AchievementTranslations.Register("kill_empereur_d_aragog", "Aragog's Bane", "Kill 100 Bunker Spiders.");
            AchievementTranslations.Register("kill_licenciement_abusif", "Wrongful Dismissal", "Kill 1 Butler.");
            AchievementTranslations.Register("kill_bourreau_des_domestiques", "Servant Slayer", "Kill 5 Butlers.");
            AchievementTranslations.Register("kill_seigneur_des_rsaistes", "Lord of the Unemployed", "Kill 50 Butlers.");
            AchievementTranslations.Register("kill_meurtrier", "Murderer", "Kill 1 Masked.");
            AchievementTranslations.Register("kill_tueur_en_serie", "Serial Killer", "Kill 10 Masked.");
            AchievementTranslations.Register("kill_dexter", "Dexter", "Kill 100 Masked.");
            AchievementTranslations.Register("kill_premiere_danse", "First Dance", "Kill 1 Nutcracker.");
            AchievementTranslations.Register("kill_la_valse_des_flocons", "Waltz of the Snowflakes", "Kill 10 Nutcrackers.");
            AchievementTranslations.Register("kill_tchaikovski", "Tchaikovsky", "Kill 100 Nutcrackers.");
            AchievementTranslations.Register("kill_epouilleur", "Flea Remover", "Kill 1 Snare Flea.");
            AchievementTranslations.Register("kill_anti_parasitaire", "Pest Control", "Kill 10 Snare Fleas.");
            AchievementTranslations.Register("kill_sa_majeste_des_mouches", "Lord of the Flies", "Kill 100 Snare Fleas.");
            AchievementTranslations.Register("kill_croche_patte", "Trip Hazard", "Kill 1 Thumper.");
            AchievementTranslations.Register("kill_briseur_de_jambes", "Leg Breaker", "Kill 10 Thumpers.");
            AchievementTranslations.Register("kill_usain_bolt", "Usain Bolt", "Kill 100 Thumpers.");
            AchievementTranslations.Register("kill_ornithologue", "Ornithologist", "Kill 1 Baboon Hawk.");
            AchievementTranslations.Register("kill_chasseur_de_piafs", "Bird Hunter", "Kill 10 Baboon Hawks.");
            AchievementTranslations.Register("kill_alfred_hitchcock", "Alfred Hitchcock", "Kill 100 Baboon Hawks.");
            // Eyeless Dog and Feiopar use 1, 5 and 25. Forest Keeper and Kidnapper Fox use 1, 5
            // and 10.
            AchievementTranslations.Register("kill_silencieux", "Silent Killer", "Kill 1 Eyeless Dog.");
            AchievementTranslations.Register("kill_dresseur_de_chiens", "Dog Trainer", "Kill 5 Eyeless Dogs.");
            AchievementTranslations.Register("kill_la_mort_silencieuse", "Silent Death", "Kill 25 Eyeless Dogs.");
            AchievementTranslations.Register("kill_chatcripant", "Scaredy Cat", "Kill 1 Feiopar.");
            AchievementTranslations.Register("kill_potit_chat", "Smol Cat", "Kill 5 Feiopars.");
            AchievementTranslations.Register("kill_uwucat", "UwUCat", "Kill 25 Feiopars.");
            AchievementTranslations.Register("kill_bucheron", "Lumberjack", "Kill 1 Forest Keeper.");
            AchievementTranslations.Register("kill_deforestation", "Deforestation", "Kill 5 Forest Keepers.");
            AchievementTranslations.Register("kill_pyromane", "Pyromaniac", "Kill 10 Forest Keepers.");
            // Giant Sapsucker has a single entry for one kill.
            AchievementTranslations.Register("kill_tueur_professionnel", "Professional Killer", "Kill 1 Giant Sapsucker.");
            AchievementTranslations.Register("kill_dora_l_exploratrice", "Dora the Explorer", "Kill 1 Kidnapper Fox.");
            AchievementTranslations.Register("kill_chasseur_de_renards", "Fox Hunter", "Kill 5 Kidnapper Foxes.");
            AchievementTranslations.Register("kill_feunard", "Firefox", "Kill 10 Kidnapper Foxes.");
            AchievementTranslations.Register("kill_chasseur_de_pigeons", "Pigeon Hunter", "Kill 1 Manticoil.");
            AchievementTranslations.Register("kill_terreur_du_ciel", "Terror of the Skies", "Kill 10 Manticoils.");
            AchievementTranslations.Register("kill_angry_bird", "Angry Bird", "Kill 100 Manticoils.");
            // Weapon entries need one kill each with a shovel, stop sign, knife, Easter egg or
            // landmine, or one Nutcracker killed with a shotgun. Sniper alone asks for 100 shotgun
            // kills.
            AchievementTranslations.Register("kill_bonk", "Bonk", "Kill a monster with a shovel.");
            AchievementTranslations.Register("kill_agent_de_circulation", "Traffic Officer", "Kill a monster with a stop sign.");
            AchievementTranslations.Register("kill_psycho", "Psycho", "Kill a monster with a knife.");
            AchievementTranslations.Register("kill_contre_uno", "UNO Reverse", "Kill a Nutcracker with a shotgun.");
            AchievementTranslations.Register("kill_joyeuses_paques", "Happy Easter", "Kill a monster with an Easter egg.");
            AchievementTranslations.Register("kill_sniper", "Sniper", "Kill 100 monsters with a shotgun.");
            AchievementTranslations.Register("kill_terrain_mine", "Minefield", "Kill a monster with a landmine.");
            // Per-day kill counts rise 3, 5, 10 and 30 across Triple Kill, Penta Kill,
            // Bloodthirsty and DOOM SLAYER. The Cleaner is timed instead, at 2 kills within 10
            // seconds.
            AchievementTranslations.Register("kill_triple_kill", "Triple Kill", "Kill 3 monsters in one day.");
            AchievementTranslations.Register("kill_penta_kill", "Penta Kill", "Kill 5 monsters in one day.");
            AchievementTranslations.Register("kill_nettoyeur", "The Cleaner", "Kill 2 monsters within 10 seconds.");
            AchievementTranslations.Register("kill_sanguinaire", "Bloodthirsty", "Kill 10 monsters in one day.");
            // These entries add conditions to the kill itself: no damage taken, 20 HP or less,
            // being the last survivor (once or 10 times), or a stunned target.
            AchievementTranslations.Register("kill_intouchable", "Untouchable", "Kill 5 monsters without taking damage.");
            AchievementTranslations.Register("kill_doom_slayer", "DOOM SLAYER", "Kill 30 monsters in one day.");
            AchievementTranslations.Register("kill_dernier_souffle", "Last Breath", "Kill a monster while at 20 HP or less.");
            AchievementTranslations.Register("kill_the_last_of_us", "The Last of Us", "Kill a monster as the last survivor.");
            AchievementTranslations.Register("kill_1v9_carry", "1v9 Carry", "Kill 10 monsters as the last survivor.");
            AchievementTranslations.Register("kill_palpatine", "Palpatine", "Kill a stunned monster.");
            // Completion tiers ask for every killable monster type once, 5 times and 10 times.
            AchievementTranslations.Register("kill_hitman47", "Hitman 47", "Kill every killable monster type in the game once.");
            AchievementTranslations.Register("kill_terminator", "Terminator", "Kill every killable monster type in the game 5 times.");
            AchievementTranslations.Register("kill_godslayer", "GodSlayer", "Kill every killable monster type in the game 10 times.");
            // These three calls are the only ones in this method that pass a fourth text after the
            // description.
            AchievementTranslations.Register("kill_bodyguard", "Bodyguard", "Kill a monster that injured a teammate.", "Nobody touches my friends.");
            AchievementTranslations.Register("kill_vengeance", "Vengeance", "Kill a monster that killed a teammate.", "A life for a life.");
            AchievementTranslations.Register("kill_john_wick", "John Wick", "Kill a Bracken that killed a teammate.", "It should never have touched your friend…");
            // Boba Fett ties a kill to a 10-second window after using a jetpack.
            AchievementTranslations.Register("kill_boba_fett", "Boba Fett", "Kill an enemy within 10 seconds of using a jetpack.");
            // Look Away and Guardian Angel are registered under kill_ ids, but their texts
            // describe enraging a Bracken and saving a teammate rather than a kill.
            AchievementTranslations.Register("kill_baisse_les_yeux", "Look Away", "Enrage a Bracken.");
            AchievementTranslations.Register("kill_casse_noisette", "Nutcracker Cracker", "Kill a Nutcracker without taking damage.");
            AchievementTranslations.Register("kill_0_iq", "0 IQ", "Kill a teammate.");
            AchievementTranslations.Register("kill_ange_guardien", "Guardian Angel", "Save a teammate from a Snare Flea.");
        }
    }
}
