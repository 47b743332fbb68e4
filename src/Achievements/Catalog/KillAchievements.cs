/*
 * Builds the achievement definitions in the Kills category by calling the AchievementDefinition
 * constructor directly, with every argument written out. GetAll yields them in a fixed order:
 * per-enemy tiers grouped under comments naming the enemy class, then weapon, kill-count,
 * situational and collection feats. Only the upper per-enemy tiers and one weapon entry carry a
 * counter, built through ProgressKeys.KillsByEnemy or ProgressKeys.KillsByWeapon with a numeric
 * target; the other entries omit both trailing arguments. Visibility is Classic for the enemy
 * ladders, Sniper and the collection feats, Hint for three revenge entries, and Secret for the
 * rest.
 */
using System.Collections.Generic;

namespace LethalLegends.Achievements.Catalog;

public static class KillAchievements
{
    /// <summary>
    /// Iterator method: each enumeration reruns the body and constructs new definition objects in
    /// the order written. There is no helper here, so each call writes the title twice (second and
    /// fourth argument), names AchievementCategory.Kills, and passes string.Empty as the hint for
    /// every non-Hint entry.
    /// </summary>
    public static IEnumerable<AchievementDefinition> GetAll()
    {
        // HoarderBugAI
        yield return new AchievementDefinition("kill_voleur_vole", "Voleur volé", "Tuer 1 Hoarding Bug.", "Voleur volé", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // From the second tier onward, the counter key comes from ProgressKeys.KillsByEnemy with
        // the enemy class name given in the group comment. This tier and the next share that key
        // with targets 10 and 100. The first tier above passes neither key nor target, so the
        // entry step of each ladder holds no numeric goal in its definition.
        yield return new AchievementDefinition("kill_braqueur_de_banque", "Braqueur de banque", "Tuer 10 Hoarding Bugs.", "Braqueur de banque", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("HoarderBugAI"), 10);
        yield return new AchievementDefinition("kill_yipee", "YIPEE", "Tuer 100 Hoarding Bugs.", "YIPEE", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("HoarderBugAI"), 100);
        // FlowermanAI
        yield return new AchievementDefinition("kill_chasseur_de_l_ombre", "Chasseur de l'ombre", "Tuer 1 Bracken.", "Chasseur de l'ombre", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Bracken tiers step 1, 5, 50 rather than 1, 10, 100. The key string is the class name
        // FlowermanAI, not the display name used in the description.
        yield return new AchievementDefinition("kill_briseur_de_nuques", "Briseur de nuques", "Tuer 5 Brackens.", "Briseur de nuques", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("FlowermanAI"), 5);
        yield return new AchievementDefinition("kill_i_am_the_danger", "I am The danger", "Tuer 50 Brackens.", "I am The danger", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("FlowermanAI"), 50);
        // SandSpiderAI
        yield return new AchievementDefinition("kill_ennemi_des_petites_betes", "Ennemi des petites bêtes", "Tuer 1 Bunker Spider.", "Ennemi des petites bêtes", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Spider ladder keyed by SandSpiderAI, with targets 10 and 100 above the uncounted first
        // kill.
        yield return new AchievementDefinition("kill_arachnicide", "Arachnicide", "Tuer 10 Bunker Spiders.", "Arachnicide", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("SandSpiderAI"), 10);
        yield return new AchievementDefinition("kill_empereur_d_aragog", "Empereur d'Aragog", "Tuer 100 Bunker Spiders.", "Empereur d'Aragog", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("SandSpiderAI"), 100);
        // ButlerEnemyAI
        yield return new AchievementDefinition("kill_licenciement_abusif", "Licenciement abusif", "Tuer 1 Butler.", "Licenciement abusif", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Butler ladder follows the same 1, 5, 50 steps as the Brackens, keyed by ButlerEnemyAI.
        yield return new AchievementDefinition("kill_bourreau_des_domestiques", "Bourreau des domestiques", "Tuer 5 Butlers.", "Bourreau des domestiques", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("ButlerEnemyAI"), 5);
        yield return new AchievementDefinition("kill_seigneur_des_rsaistes", "Seigneur des RSAIstes", "Tuer 50 Butlers.", "Seigneur des RSAIstes", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("ButlerEnemyAI"), 50);
        // MaskedPlayerEnemy
        yield return new AchievementDefinition("kill_meurtrier", "Meurtrier", "Tuer 1 Masked.", "Meurtrier", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // The key string here is MaskedPlayerEnemy, without the AI suffix that most other groups
        // use, so it is not derivable from the neighbouring pattern.
        yield return new AchievementDefinition("kill_tueur_en_serie", "Tueur en série", "Tuer 10 Masked.", "Tueur en série", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("MaskedPlayerEnemy"), 10);
        yield return new AchievementDefinition("kill_dexter", "Dexter", "Tuer 100 Masked.", "Dexter", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("MaskedPlayerEnemy"), 100);
        // NutcrackerEnemyAI
        yield return new AchievementDefinition("kill_premiere_danse", "Première danse", "Tuer 1 Nutcracker.", "Première danse", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Nutcracker ladder keyed by NutcrackerEnemyAI, targets 10 and 100.
        yield return new AchievementDefinition("kill_la_valse_des_flocons", "La valse des flocons", "Tuer 10 Nutcrackers.", "La valse des flocons", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("NutcrackerEnemyAI"), 10);
        yield return new AchievementDefinition("kill_tchaikovski", "Tchaïkovski", "Tuer 100 Nutcrackers.", "Tchaïkovski", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("NutcrackerEnemyAI"), 100);
        // CentipedeAI (Snare Flea)
        yield return new AchievementDefinition("kill_epouilleur", "Epouilleur", "Tuer 1 Snare Flea.", "Epouilleur", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // The key is CentipedeAI while descriptions say Snare Flea; the group comment is the only
        // place pairing the two names.
        yield return new AchievementDefinition("kill_anti_parasitaire", "Anti-parasitaire", "Tuer 10 Snare Fleas.", "Anti-parasitaire", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("CentipedeAI"), 10);
        yield return new AchievementDefinition("kill_sa_majeste_des_mouches", "Sa majesté des mouches", "Tuer 100 Snare Fleas.", "Sa majesté des mouches", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("CentipedeAI"), 100);
        // CrawlerAI (Thumper)
        yield return new AchievementDefinition("kill_croche_patte", "Croche-patte", "Tuer 1 Thumper.", "Croche-patte", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Thumper ladder keyed by CrawlerAI, targets 10 and 100.
        yield return new AchievementDefinition("kill_briseur_de_jambes", "Briseur de jambes", "Tuer 10 Thumpers.", "Briseur de jambes", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("CrawlerAI"), 10);
        yield return new AchievementDefinition("kill_usain_bolt", "Usain Bolt", "Tuer 100 Thumpers.", "Usain Bolt", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("CrawlerAI"), 100);
        // BaboonBirdAI (Baboon Hawk)
        yield return new AchievementDefinition("kill_ornithologue", "Ornithologue", "Tuer 1 Baboon Hawk.", "Ornithologue", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Baboon Hawk ladder keyed by BaboonBirdAI, targets 10 and 100.
        yield return new AchievementDefinition("kill_chasseur_de_piafs", "Chasseur de piafs", "Tuer 10 Baboon Hawks.", "Chasseur de piafs", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("BaboonBirdAI"), 10);
        yield return new AchievementDefinition("kill_alfred_hitchcock", "Alfred Hitchcock", "Tuer 100 Baboon Hawks.", "Alfred Hitchcock", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("BaboonBirdAI"), 100);
        // MouthDogAI (Eyeless Dog)
        yield return new AchievementDefinition("kill_silencieux", "Silencieux", "Tuer 1 Eyeless Dog.", "Silencieux", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Eyeless Dog tiers step 1, 5, 25, lower than the 5 and 50 used for Brackens and Butlers.
        yield return new AchievementDefinition("kill_dresseur_de_chiens", "Dresseur de chiens", "Tuer 5 Eyeless Dogs.", "Dresseur de chiens", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("MouthDogAI"), 5);
        yield return new AchievementDefinition("kill_la_mort_silencieuse", "La mort silencieuse", "Tuer 25 Eyeless Dogs.", "La mort silencieuse", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("MouthDogAI"), 25);
        // PumaAI (Feiopar)
        yield return new AchievementDefinition("kill_chatcripant", "ChatCripant", "Tuer 1 Feiopar.", "ChatCripant", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Feiopar ladder keyed by PumaAI, same 1, 5, 25 steps as the Eyeless Dog.
        yield return new AchievementDefinition("kill_potit_chat", "Potit chat", "Tuer 5 Feiopars.", "Potit chat", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("PumaAI"), 5);
        yield return new AchievementDefinition("kill_uwucat", "UwUCat", "Tuer 25 Feiopars.", "UwUCat", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("PumaAI"), 25);
        // ForestGiantAI (Forest Keeper)
        yield return new AchievementDefinition("kill_bucheron", "Bûcheron", "Tuer 1 Forest Keeper.", "Bûcheron", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Forest Keeper steps 1, 5, 10 are among the shortest ladders in the file.
        yield return new AchievementDefinition("kill_deforestation", "Déforestation", "Tuer 5 Forest Keepers.", "Déforestation", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("ForestGiantAI"), 5);
        yield return new AchievementDefinition("kill_pyromane", "Pyromane", "Tuer 10 Forest Keepers.", "Pyromane", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("ForestGiantAI"), 10);
        // A lone Hard entry sitting in the Forest Keeper group, whose description names a
        // different enemy. It passes no key or target, so it is a single feat rather than a ladder
        // tier, and its rarity jumps straight to Hard.
        yield return new AchievementDefinition("kill_tueur_professionnel", "Tueur Professionnel", "Tuer 1 Giant Sapsucker.", "Tueur Professionnel", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        // BushWolfEnemy (Kidnapper Fox)
        yield return new AchievementDefinition("kill_dora_l_exploratrice", "Dora l'exploratrice", "Tuer 1 Kidnapper Fox.", "Dora l'exploratrice", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Kidnapper Fox ladder keyed by BushWolfEnemy, another key without the AI suffix, with
        // targets 5 and 10 like the Forest Keepers.
        yield return new AchievementDefinition("kill_chasseur_de_renards", "Chasseur de renards", "Tuer 5 Kidnapper Foxes.", "Chasseur de renards", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("BushWolfEnemy"), 5);
        yield return new AchievementDefinition("kill_feunard", "Feunard", "Tuer 10 Kidnapper Foxes.", "Feunard", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("BushWolfEnemy"), 10);
        // DoublewingAI (Manticoil)
        yield return new AchievementDefinition("kill_chasseur_de_pigeons", "Chasseur de pigeons", "Tuer 1 Manticoil.", "Chasseur de pigeons", AchievementVisibility.Classic, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        // Manticoil ladder keyed by DoublewingAI, targets 10 and 100.
        yield return new AchievementDefinition("kill_terreur_du_ciel", "Terreur du ciel", "Tuer 10 Manticoils.", "Terreur du ciel", AchievementVisibility.Classic, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("DoublewingAI"), 10);
        yield return new AchievementDefinition("kill_angry_bird", "Angry bird", "Tuer 100 Manticoils.", "Angry bird", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByEnemy("DoublewingAI"), 100);

        // Weapon and situational feats start here. From this entry through Palpatine, each is
        // Secret with an empty hint and no counter, except Sniper.
        yield return new AchievementDefinition("kill_bonk", "Bonk", "Tuer un monstre à la pelle.", "Bonk", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_agent_de_circulation", "Agent de circulation", "Tuer un monstre avec un panneau stop.", "Agent de circulation", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_psycho", "Psycho", "Tuer un monstre avec un couteau.", "Psycho", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_contre_uno", "Contr-uno", "Tuer un Nutcracker avec un fusil.", "Contr-uno", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_joyeuses_paques", "Joyeuses Pâques", "Tuer un monstre avec un œuf de Pâques.", "Joyeuses Pâques", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // The only counter in the file not keyed by an enemy class: KillsByWeapon receives the
        // lowercase string shotgun, with target 100 and Classic visibility.
        yield return new AchievementDefinition("kill_sniper", "Sniper", "Tuer 100 monstres au fusil.", "Sniper", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills, ProgressKeys.KillsByWeapon("shotgun"), 100);
        yield return new AchievementDefinition("kill_terrain_mine", "Terrain miné", "Tuer un monstre avec une mine terrestre.", "Terrain miné", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // TripleKill, PentaKill, Sanguinaire and DOOM SLAYER cover 3, 5, 10 and 30 kills in one
        // day, with rarity Easy, Medium, Hard and Impossible. None of them passes a counter key,
        // so these thresholds exist only in the description text.
        yield return new AchievementDefinition("kill_triple_kill", "TripleKill", "Tuer 3 monstres en une journée.", "TripleKill", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_penta_kill", "PentaKill", "Tuer 5 monstres en une journée.", "PentaKill", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // The two-kills-in-ten-seconds window is likewise held only in the description; the
        // definition carries no time value.
        yield return new AchievementDefinition("kill_nettoyeur", "Nettoyeur", "Tuer 2 monstres en 10 secondes.", "Nettoyeur", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_sanguinaire", "Sanguinaire", "Tuer 10 monstres en une journée.", "Sanguinaire", AchievementVisibility.Secret, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_intouchable", "Intouchable", "Tuer 5 monstres sans subir de dégâts.", "Intouchable", AchievementVisibility.Secret, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_doom_slayer", "DOOM SLAYER", "Tuer 30 monstres en une journée.", "DOOM SLAYER", AchievementVisibility.Secret, string.Empty, AchievementRarity.Impossible, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_dernier_souffle", "Dernier souffle", "Tuer un monstre avec 20 PV ou moins.", "Dernier souffle", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // This entry and 1V9 Carry describe the same last-survivor condition at 1 and 10 kills,
        // yet they are separate uncounted entries rather than a keyed ladder.
        yield return new AchievementDefinition("kill_the_last_of_us", "The last of us", "Tuer un monstre en étant le dernier survivant.", "The last of us", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_1v9_carry", "1V9 Carry", "Tuer 10 monstres en étant le dernier survivant.", "1V9 Carry", AchievementVisibility.Secret, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_palpatine", "Palpatine", "Tuer un monstre étourdi.", "Palpatine", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // The collection feats are Classic yet carry no progress key or target, so unlike the
        // enemy ladders their definitions hold no numeric goal; the repeat counts 1, 5 and 10
        // appear only in the descriptions.
        yield return new AchievementDefinition("kill_hitman47", "Hitman47", "Tuer une fois chaque monstre tuable du jeu.", "Hitman47", AchievementVisibility.Classic, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_terminator", "Terminator", "Tuer 5 fois chaque monstre tuable du jeu.", "Terminator", AchievementVisibility.Classic, string.Empty, AchievementRarity.Impossible, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_godslayer", "GodSlayer", "Tuer 10 fois chaque monstre tuable du jeu.", "GodSlayer", AchievementVisibility.Classic, string.Empty, AchievementRarity.Impossible, AchievementCategory.Kills);
        // Hint entries put their hint text in the sixth argument instead of string.Empty. These
        // three are the only Hint-visible entries in the file, with rarity rising Easy, Medium,
        // Hard.
        yield return new AchievementDefinition("kill_bodyguard", "BodyGuard", "Tuer un monstre qui a blessé un allié.", "BodyGuard", AchievementVisibility.Hint, "On ne touche pas à mes amis.", AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_vengeance", "Vengeance", "Tuer un monstre qui a tué un allié.", "Vengeance", AchievementVisibility.Hint, "Une vie pour une vie.", AchievementRarity.Medium, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_john_wick", "John Wick", "Tuer un Bracken qui a tué un allié.", "John Wick", AchievementVisibility.Hint, "Il n'aurait jamais dû toucher à ton ami…", AchievementRarity.Hard, AchievementCategory.Kills);
        // Boba Fett's ten-second window after a jetpack is again stated only in the description,
        // with no counter passed.
        yield return new AchievementDefinition("kill_boba_fett", "Boba Fett", "Tuer un ennemi dans les 10 secondes suivant l'utilisation d'un jetpack.", "Boba Fett", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
        // Filed under Kills although the description asks for angering a Bracken, not killing one.
        // The category comes solely from the argument passed here.
        yield return new AchievementDefinition("kill_baisse_les_yeux", "Baisse les yeux", "Rendre furieux un Bracken.", "Baisse les yeux", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_casse_noisette", "Casse-noisette", "Tuer un Nutcracker sans subir de dégâts.", "Casse-noisette", AchievementVisibility.Secret, string.Empty, AchievementRarity.Hard, AchievementCategory.Kills);
        // The last two are Secret one-offs without counters: Easy for the teammate kill and Medium
        // for the Snare Flea rescue.
        yield return new AchievementDefinition("kill_0_iq", "0 IQ", "Tuer un coéquipier.", "0 IQ", AchievementVisibility.Secret, string.Empty, AchievementRarity.Easy, AchievementCategory.Kills);
        yield return new AchievementDefinition("kill_ange_guardien", "Ange guardien", "Sauver un allié d'un Snare Flea.", "Ange guardien", AchievementVisibility.Secret, string.Empty, AchievementRarity.Medium, AchievementCategory.Kills);
    }
}
