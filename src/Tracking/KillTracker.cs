/*
 * Tracks kills for achievements. Each reported kill is added to persistent counters in
 * AchievementProgressManager. The fresh counts then go through per-enemy, per-weapon, per-round
 * and whole-roster unlock checks. Round state (daily kill count, damage-free streak, last kill and
 * jetpack times, open nutcracker fights) lives in static fields until ResetRound clears it.
 * Nutcracker achievements need two calls: RecordNutcrackerHit when a fight starts, then
 * CheckNutcrackerKill when it ends. ResetDamageStreak between those calls spoils the result.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

public static class KillTracker
{
    /// <summary>
    /// Roster for HasKilledEveryEnemy. Counters are keyed through ProgressKeys.KillsByEnemy, so
    /// each entry only counts if it matches the enemyId strings passed to RecordKill.
    /// </summary>
    private static readonly string[] RequiredEnemies =
    {
        "FlowermanAI", "SandSpiderAI", "ButlerEnemyAI", "HoarderBugAI",
        "MaskedPlayerEnemy", "NutcrackerEnemyAI", "CentipedeAI", "CrawlerAI",
        "BaboonBirdAI", "MouthDogAI", "PumaAI", "ForestGiantAI", "GiantKiwiAI",
        "BushWolfEnemy", "DoublewingAI"
    };

    /// <summary>
    /// Maps each nutcracker to the damageVersion value at its first recorded hit. An entry is
    /// removed only when CheckNutcrackerKill reads it or ResetRound clears the map.
    /// </summary>
    private static readonly Dictionary<EnemyAI, int> NutcrackerFights = new();
    private static int dailyKills;
    private static int lastSurvivorKills;
    /// <summary>
    /// Grows by one on each ResetDamageStreak and returns to zero only in ResetRound. If a snapshot
    /// still equals this value, no damage reset has happened since the snapshot was taken.
    /// </summary>
    private static int damageVersion;
    private static int killsWithoutDamage;
    /// <summary>
    /// Both times start at NegativeInfinity, so now minus the time is +infinity and the 10-second
    /// checks fail until a real time is recorded.
    /// </summary>
    private static float lastJetpackUseTime = float.NegativeInfinity;
    private static float lastKillTime = float.NegativeInfinity;

    public static int DailyKills => dailyKills;
    public static int LastSurvivorKills => lastSurvivorKills;

    /// <summary>
    /// The counters are incremented before any check runs, so every check sees totals that include
    /// this kill.
    /// </summary>
    public static void RecordKill(string enemyId, string weaponId)
    {
        AchievementProgressManager.Increment(ProgressKeys.TotalKills, 1);
        AchievementProgressManager.Increment(ProgressKeys.KillsByEnemy(enemyId), 1);
        AchievementProgressManager.AddToCollection(ProgressKeys.UniqueEnemiesKilled, enemyId);
        // A null or blank weapon skips the per-weapon counter. CheckWeaponAchievements returns
        // early on the same condition.
        if (!string.IsNullOrWhiteSpace(weaponId))
        {
            AchievementProgressManager.Increment(ProgressKeys.KillsByWeapon(weaponId), 1);
        }

        AchievementProgressManager.GetCounter(ProgressKeys.TotalKills);
        // This count already includes the current kill. For example, a third kill of one enemy
        // type reads 3 here.
        long enemyKills = AchievementProgressManager.GetCounter(ProgressKeys.KillsByEnemy(enemyId));
        AchievementProgressManager.GetCollectionCount(ProgressKeys.UniqueEnemiesKilled);
        CheckEnemyAchievements(enemyId, enemyKills);
        CheckWeaponAchievements(enemyId, weaponId);
        CheckContextualAchievements();
        // The roster check runs last, after this enemy's counter has been raised.
        CheckEnemyMasteryAchievements();
    }

    /// <summary>
    /// Each enemy type has its own ladder of thresholds, and every rung is tested on its own. If a
    /// counter reaches 10 for HoarderBugAI while the 1-kill rung is still locked, both rungs unlock
    /// in the same call. An enemyId that matches no case unlocks nothing here.
    /// </summary>
    private static void CheckEnemyAchievements(string enemyId, long enemyKills)
    {
        switch (enemyId)
        {
            case "HoarderBugAI":
                UnlockAtThreshold(enemyKills, 1, "kill_voleur_vole");
                UnlockAtThreshold(enemyKills, 10, "kill_braqueur_de_banque");
                UnlockAtThreshold(enemyKills, 100, "kill_yipee");
                break;
            case "FlowermanAI":
                UnlockAtThreshold(enemyKills, 1, "kill_chasseur_de_l_ombre");
                UnlockAtThreshold(enemyKills, 5, "kill_briseur_de_nuques");
                UnlockAtThreshold(enemyKills, 50, "kill_i_am_the_danger");
                break;
            case "SandSpiderAI":
                UnlockAtThreshold(enemyKills, 1, "kill_ennemi_des_petites_betes");
                UnlockAtThreshold(enemyKills, 10, "kill_arachnicide");
                UnlockAtThreshold(enemyKills, 100, "kill_empereur_d_aragog");
                break;
            case "ButlerEnemyAI":
                UnlockAtThreshold(enemyKills, 1, "kill_licenciement_abusif");
                UnlockAtThreshold(enemyKills, 5, "kill_bourreau_des_domestiques");
                UnlockAtThreshold(enemyKills, 50, "kill_seigneur_des_rsaistes");
                break;
            case "MaskedPlayerEnemy":
                UnlockAtThreshold(enemyKills, 1, "kill_meurtrier");
                UnlockAtThreshold(enemyKills, 10, "kill_tueur_en_serie");
                UnlockAtThreshold(enemyKills, 100, "kill_dexter");
                break;
            case "NutcrackerEnemyAI":
                UnlockAtThreshold(enemyKills, 1, "kill_premiere_danse");
                UnlockAtThreshold(enemyKills, 10, "kill_la_valse_des_flocons");
                UnlockAtThreshold(enemyKills, 100, "kill_tchaikovski");
                break;
            case "CentipedeAI":
                UnlockAtThreshold(enemyKills, 1, "kill_epouilleur");
                UnlockAtThreshold(enemyKills, 10, "kill_anti_parasitaire");
                UnlockAtThreshold(enemyKills, 100, "kill_sa_majeste_des_mouches");
                break;
            case "CrawlerAI":
                UnlockAtThreshold(enemyKills, 1, "kill_croche_patte");
                UnlockAtThreshold(enemyKills, 10, "kill_briseur_de_jambes");
                UnlockAtThreshold(enemyKills, 100, "kill_usain_bolt");
                break;
            case "BaboonBirdAI":
                UnlockAtThreshold(enemyKills, 1, "kill_ornithologue");
                UnlockAtThreshold(enemyKills, 10, "kill_chasseur_de_piafs");
                UnlockAtThreshold(enemyKills, 100, "kill_alfred_hitchcock");
                break;
            case "MouthDogAI":
                UnlockAtThreshold(enemyKills, 1, "kill_silencieux");
                UnlockAtThreshold(enemyKills, 5, "kill_dresseur_de_chiens");
                UnlockAtThreshold(enemyKills, 25, "kill_la_mort_silencieuse");
                break;
            case "PumaAI":
                UnlockAtThreshold(enemyKills, 1, "kill_chatcripant");
                UnlockAtThreshold(enemyKills, 5, "kill_potit_chat");
                UnlockAtThreshold(enemyKills, 25, "kill_uwucat");
                break;
            case "ForestGiantAI":
                UnlockAtThreshold(enemyKills, 1, "kill_bucheron");
                UnlockAtThreshold(enemyKills, 5, "kill_deforestation");
                UnlockAtThreshold(enemyKills, 10, "kill_pyromane");
                break;
            case "GiantKiwiAI":
                UnlockAtThreshold(enemyKills, 1, "kill_tueur_professionnel");
                break;
            case "BushWolfEnemy":
                UnlockAtThreshold(enemyKills, 1, "kill_dora_l_exploratrice");
                UnlockAtThreshold(enemyKills, 5, "kill_chasseur_de_renards");
                UnlockAtThreshold(enemyKills, 10, "kill_feunard");
                break;
            case "DoublewingAI":
                UnlockAtThreshold(enemyKills, 1, "kill_chasseur_de_pigeons");
                UnlockAtThreshold(enemyKills, 10, "kill_terreur_du_ciel");
                UnlockAtThreshold(enemyKills, 100, "kill_angry_bird");
                break;
        }
    }

    private static void CheckWeaponAchievements(string enemyId, string weaponId)
    {
        if (string.IsNullOrWhiteSpace(weaponId))
        {
            return;
        }

        // This is the running total for the weapon across all enemy types, including the current
        // kill.
        long weaponKills = AchievementProgressManager.GetCounter(ProgressKeys.KillsByWeapon(weaponId));
        switch (weaponId)
        {
            case "shovel":
                UnlockAtThreshold(weaponKills, 1, "kill_bonk");
                break;
            case "stop_sign":
                UnlockAtThreshold(weaponKills, 1, "kill_agent_de_circulation");
                break;
            case "knife":
                UnlockAtThreshold(weaponKills, 1, "kill_psycho");
                break;
            // The nutcracker rung uses the total shotgun count, which is at least 1 after the
            // increment. So any shotgun kill of a nutcracker unlocks it. The 100-kill rung counts
            // shotgun kills of every enemy.
            case "shotgun":
                if (enemyId == "NutcrackerEnemyAI")
                {
                    UnlockAtThreshold(weaponKills, 1, "kill_contre_uno");
                }
                UnlockAtThreshold(weaponKills, 100, "kill_sniper");
                break;
            case "easter_egg":
                UnlockAtThreshold(weaponKills, 1, "kill_joyeuses_paques");
                break;
            case "landmine":
                UnlockAtThreshold(weaponKills, 1, "kill_terrain_mine");
                break;
        }
    }

    /// <summary>
    /// All three tiers are tested on every kill, and each test scans the whole roster.
    /// </summary>
    private static void CheckEnemyMasteryAchievements()
    {
        if (HasKilledEveryEnemy(1))
        {
            AchievementManager.Unlock("kill_hitman47");
        }

        if (HasKilledEveryEnemy(5))
        {
            AchievementManager.Unlock("kill_terminator");
        }

        if (HasKilledEveryEnemy(10))
        {
            AchievementManager.Unlock("kill_godslayer");
        }
    }

    /// <summary>
    /// Stops at the first enemy below the bar. With requiredKills 5, fourteen enemies at 5 or more
    /// and one at 4, the result is false.
    /// </summary>
    private static bool HasKilledEveryEnemy(int requiredKills)
    {
        foreach (string enemyId in RequiredEnemies)
        {
            if (AchievementProgressManager.GetCounter(ProgressKeys.KillsByEnemy(enemyId)) < requiredKills)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Clears only the per-round fields. The persistent counters in AchievementProgressManager are
    /// left as they are.
    /// </summary>
    public static void ResetRound()
    {
        dailyKills = 0;
        lastSurvivorKills = 0;
        NutcrackerFights.Clear();
        damageVersion = 0;
        killsWithoutDamage = 0;
        lastJetpackUseTime = float.NegativeInfinity;
        lastKillTime = float.NegativeInfinity;
    }

    /// <summary>
    /// Zeroes the damage-free kill count. It also bumps damageVersion, so any nutcracker fight
    /// opened earlier can no longer qualify.
    /// </summary>
    public static void ResetDamageStreak()
    {
        killsWithoutDamage = 0;
        damageVersion++;
    }

    public static void RecordStunnedEnemyKill()
    {
        AchievementManager.Unlock("kill_palpatine");
    }

    /// <summary>
    /// dailyKills is incremented before the player-state check, and killsWithoutDamage after it.
    /// Five kills with no ResetDamageStreak in between bring the count to 5 and unlock the
    /// damage-free rung.
    /// </summary>
    private static void CheckContextualAchievements()
    {
        dailyKills++;
        CheckPlayerStateAchievements();
        killsWithoutDamage++;

        UnlockAtThreshold(dailyKills, 3, "kill_triple_kill");
        UnlockAtThreshold(dailyKills, 5, "kill_penta_kill");
        UnlockAtThreshold(dailyKills, 10, "kill_sanguinaire");
        UnlockAtThreshold(dailyKills, 30, "kill_doom_slayer");
        UnlockAtThreshold(killsWithoutDamage, 5, "kill_intouchable");

        float now = UnityEngine.Time.time;
        // Example: a jetpack used at 100.0 and a kill at 108.5 gives 8.5, which is within the
        // 10-second window.
        if (now - lastJetpackUseTime <= 10f)
        {
            AchievementManager.Unlock("kill_boba_fett");
        }
        if (now - lastKillTime <= 10f)
        {
            AchievementManager.Unlock("kill_nettoyeur");
        }
        // Updated after the comparison, so the check measures the gap to the previous kill rather
        // than to this one.
        lastKillTime = now;
    }

    /// <summary>
    /// Takes longs so both int round counters and long persistent counters fit. The IsUnlocked test
    /// avoids repeated Unlock calls.
    /// </summary>
    private static void UnlockAtThreshold(long kills, long threshold, string achievementId)
    {
        if (kills >= threshold && !AchievementManager.IsUnlocked(achievementId))
        {
            AchievementManager.Unlock(achievementId);
        }
    }

    private static void CheckPlayerStateAchievements()
    {
        var player = GameNetworkManager.Instance?.localPlayerController;
        var round = StartOfRound.Instance;
        // Without a local player or round, or with a dead player, neither low-health nor
        // last-survivor kills are counted.
        if (player == null || round == null || player.isPlayerDead)
        {
            return;
        }

        if (player.health <= 20)
        {
            AchievementManager.Unlock("kill_dernier_souffle");
        }

        // lastSurvivorKills counts only kills made while the round reports exactly one living
        // player. Every such kill retries the_last_of_us, and the tenth reaches the 1v9 rung.
        if (round.connectedPlayersAmount > 0 && round.livingPlayers == 1)
        {
            lastSurvivorKills++;
            AchievementManager.Unlock("kill_the_last_of_us");
            UnlockAtThreshold(lastSurvivorKills, 10, "kill_1v9_carry");
        }
    }

    public static void RecordJetpackUse()
    {
        lastJetpackUseTime = UnityEngine.Time.time;
    }

    /// <summary>
    /// Only the first hit records a snapshot. Later hits keep it, so a damage reset at any point in
    /// the fight spoils it.
    /// </summary>
    public static void RecordNutcrackerHit(EnemyAI enemy)
    {
        if (enemy is not NutcrackerEnemyAI)
        {
            return;
        }

        if (!NutcrackerFights.ContainsKey(enemy))
        {
            NutcrackerFights.Add(enemy, damageVersion);
        }
    }

    /// <summary>
    /// A nutcracker with no recorded hit is ignored.
    /// </summary>
    public static void CheckNutcrackerKill(EnemyAI enemy)
    {
        if (enemy is not NutcrackerEnemyAI)
        {
            return;
        }

        if (!NutcrackerFights.TryGetValue(enemy, out int damageVersionAtFightStart))
        {
            return;
        }

        // The entry is removed before the comparison, so each nutcracker is judged once. Example:
        // first hit at version 2, ResetDamageStreak moves it to 3, the kill compares 2 with 3 and
        // nothing unlocks.
        NutcrackerFights.Remove(enemy);
        if (damageVersionAtFightStart == damageVersion)
        {
            AchievementManager.Unlock("kill_casse_noisette");
        }
    }
}
