/*
 * Tracks one day of play for the legendary achievements. BeginDay switches tracking on only for
 * qualifying days. The Record methods then set flags and advance a step-by-step "main character"
 * sequence: inverse teleport, dance near an enemy, pick up fresh scrap far from it, honk.
 * CaptureDayResult snapshots survival and KillTracker's round counts. CommitDay reports the day to
 * LegendaryStreakTracker, runs the unlock checks on a valid return and resets everything. Damage
 * and death also invalidate streaks right away through LegendaryStreakTracker.
 */
using GameNetcodeStuff;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Tracking;

internal static class LegendaryDayTracker
{
    /// <summary>
    /// RecordScrapPickup moves from Danced straight to PickedUpScrap in one call.
    /// </summary>
    private enum MainCharacterStep
    {
        None,
        Teleported,
        Danced,
        Escaped,
        PickedUpScrap,
        Honked
    }

    /// <summary>
    /// Every Record method does nothing while this is false. It stays false when BeginDay rejects
    /// the day.
    /// </summary>
    private static bool dayActive;
    private static bool tookDamage;
    private static bool diedDuringDay;
    private static bool enteredFacility;
    private static bool eclipsedDay;
    private static bool usedInverseTeleporter;
    private static bool missionImpossibleMoon;
    private static bool returnedAlive;
    private static bool lastSurvivor;
    private static bool exitedFacility;
    private static bool usedWeapon;
    private static EnemyAI dancedEnemy;
    private static MainCharacterStep mainCharacterStep;
    /// <summary>
    /// Copies of KillTracker's round counters, taken by CaptureDayResult.
    /// </summary>
    private static int dailyKills;
    private static int lastSurvivorKills;

    /// <summary>
    /// Tells callers a dance is worth reporting. This holds only after an inverse teleport, with no
    /// death today and the achievement still locked.
    /// </summary>
    public static bool NeedsDance
    {
        get
        {
            return dayActive
                && !diedDuringDay
                && mainCharacterStep == MainCharacterStep.Teleported
                && !AchievementManager.IsUnlocked("legendary_the_main_character");
        }
    }

    public static bool NeedsHorn
    {
        get
        {
            return dayActive
                && !diedDuringDay
                && mainCharacterStep == MainCharacterStep.PickedUpScrap
                && !AchievementManager.IsUnlocked("legendary_the_main_character");
        }
    }

    /// <summary>
    /// Turns false once a weapon is used, damage is taken or the player dies, so callers can stop
    /// reporting weapon use for the day.
    /// </summary>
    public static bool NeedsWeaponTracking
    {
        get
        {
            return dayActive
                && !usedWeapon
                && !tookDamage
                && !diedDuringDay
                && !AchievementManager.IsUnlocked("legendary_ghost_protocol");
        }
    }

    /// <summary>
    /// ResetDay runs first, so a rejected day leaves every flag cleared. A day is skipped if it has
    /// no planet time, has no enemies or scrap, or all nine achievements in HasPendingAchievements
    /// are already unlocked.
    /// </summary>
    public static void BeginDay(SelectableLevel level)
    {
        ResetDay();
        if (level == null || !level.planetHasTime || !level.spawnEnemiesAndScrap || !HasPendingAchievements())
        {
            return;
        }

        dayActive = true;
        eclipsedDay = level.currentWeather == LevelWeatherType.Eclipsed;
        string moonName = MoonCatalog.Normalize(level.PlanetName);
        missionImpossibleMoon = string.Equals(moonName, "Titan", System.StringComparison.OrdinalIgnoreCase)
            || string.Equals(moonName, "Artifice", System.StringComparison.OrdinalIgnoreCase);
    }

    public static void RecordInverseTeleport()
    {
        if (!dayActive)
        {
            return;
        }

        // Using the inverse teleporter also counts as entering the facility. It starts the
        // main-character sequence only from None, before any death that day.
        usedInverseTeleporter = true;
        enteredFacility = true;
        if (!diedDuringDay
            && mainCharacterStep == MainCharacterStep.None
            && !AchievementManager.IsUnlocked("legendary_the_main_character"))
        {
            mainCharacterStep = MainCharacterStep.Teleported;
        }
    }

    /// <summary>
    /// Only the first damage of the day invalidates streaks. It breaks the chosen-one streak but
    /// leaves the immortal one alone.
    /// </summary>
    public static void RecordDamage()
    {
        if (!dayActive || tookDamage)
        {
            return;
        }

        tookDamage = true;
        LegendaryStreakTracker.InvalidateStreaks(invalidateChosenOne: true, invalidateImmortal: false);
    }

    /// <summary>
    /// A death breaks both streak kinds. It also blocks the main-character sequence and makes
    /// CommitDay skip every achievement check.
    /// </summary>
    public static void RecordDeath()
    {
        if (!dayActive || diedDuringDay)
        {
            return;
        }

        diedDuringDay = true;
        LegendaryStreakTracker.InvalidateStreaks(invalidateChosenOne: true, invalidateImmortal: true);
    }

    public static void RecordFacilityEntry()
    {
        if (dayActive)
        {
            enteredFacility = true;
        }
    }

    /// <summary>
    /// Must run before CommitDay, because returnedAlive and lastSurvivor stay false otherwise. It
    /// must also run before KillTracker.ResetRound zeroes the copied counters. Returning alive
    /// means the player is controlled, not dead, inside the ship room and had no recorded death.
    /// </summary>
    public static void CaptureDayResult()
    {
        if (!dayActive)
        {
            return;
        }

        var round = StartOfRound.Instance;
        PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
        returnedAlive = localPlayer != null
            && localPlayer.isPlayerControlled
            && !localPlayer.isPlayerDead
            && localPlayer.isInHangarShipRoom
            && !diedDuringDay;
        lastSurvivor = returnedAlive
            && round != null
            && round.connectedPlayersAmount > 0
            && round.livingPlayers == 1;
        dailyKills = KillTracker.DailyKills;
        lastSurvivorKills = KillTracker.LastSurvivorKills;
    }

    /// <summary>
    /// The streak day is recorded even on a failed return. The first flag needs no damage and the
    /// second needs facility entry; both need a valid return and at least one delivered item.
    /// ResetDay at the end makes a second CommitDay a no-op.
    /// </summary>
    public static void CommitDay(int deliveredCount, long deliveredValue, bool survivedDay)
    {
        if (!dayActive)
        {
            return;
        }

        bool returnedWithValidResult = survivedDay && returnedAlive && !diedDuringDay;
        LegendaryStreakTracker.RecordDay(
            returnedWithValidResult && !tookDamage && deliveredCount > 0,
            returnedWithValidResult && enteredFacility && deliveredCount > 0);

        if (returnedWithValidResult)
        {
            CheckCombatAchievements(deliveredValue);
            CheckMissionAchievements(deliveredValue);
            CheckSequenceAchievements(deliveredValue);
        }

        ResetDay();
    }

    /// <summary>
    /// faker needs no damage and at least 10 kills, with no survivor condition. The other two need
    /// the player to be the last survivor with at least 1000 delivered. Example: the sole survivor
    /// delivers 1200 after 6 last-survivor kills and unlocks one_man_army.
    /// </summary>
    private static void CheckCombatAchievements(long deliveredValue)
    {
        if (!tookDamage && dailyKills >= 10 && !AchievementManager.IsUnlocked("legendary_faker"))
        {
            AchievementManager.Unlock("legendary_faker");
        }

        if (!lastSurvivor || deliveredValue < 1000L)
        {
            return;
        }

        if (lastSurvivorKills >= 5 && !AchievementManager.IsUnlocked("legendary_one_man_army"))
        {
            AchievementManager.Unlock("legendary_one_man_army");
        }

        if (eclipsedDay && dailyKills >= 10 && !AchievementManager.IsUnlocked("legendary_legend_never_die"))
        {
            AchievementManager.Unlock("legendary_legend_never_die");
        }
    }

    private static void CheckMissionAchievements(long deliveredValue)
    {
        // Both mission achievements require the inverse teleporter to have been used that day.
        if (!usedInverseTeleporter)
        {
            return;
        }

        if (eclipsedDay
            && deliveredValue >= 1000L
            && !AchievementManager.IsUnlocked("legendary_against_all_odds"))
        {
            AchievementManager.Unlock("legendary_against_all_odds");
        }

        if (missionImpossibleMoon && !tookDamage && deliveredValue >= 500L
            && !AchievementManager.IsUnlocked("legendary_mission_impossible"))
        {
            AchievementManager.Unlock("legendary_mission_impossible");
        }
    }

    public static void ResetDay()
    {
        dayActive = false;
        tookDamage = false;
        diedDuringDay = false;
        enteredFacility = false;
        eclipsedDay = false;
        usedInverseTeleporter = false;
        missionImpossibleMoon = false;
        returnedAlive = false;
        lastSurvivor = false;
        dailyKills = 0;
        lastSurvivorKills = 0;
        exitedFacility = false;
        usedWeapon = false;
        dancedEnemy = null;
        mainCharacterStep = MainCharacterStep.None;
    }

    /// <summary>
    /// An exit counts only after an entry on the same day.
    /// </summary>
    public static void RecordFacilityExit()
    {
        if (dayActive && enteredFacility)
        {
            exitedFacility = true;
        }
    }

    public static void RecordWeaponUse()
    {
        if (dayActive)
        {
            usedWeapon = true;
        }
    }

    public static void RecordDance(EnemyAI enemy)
    {
        if (!NeedsDance || enemy == null || enemy.isEnemyDead)
        {
            return;
        }

        dancedEnemy = enemy;
        mainCharacterStep = MainCharacterStep.Danced;
    }

    /// <summary>
    /// Only scrap that is new this day counts: not carried over from earlier rounds and not already
    /// in the ship room.
    /// </summary>
    public static void RecordScrapPickup(GrabbableObject item)
    {
        if (!dayActive || diedDuringDay || mainCharacterStep != MainCharacterStep.Danced
            || item == null || !item.itemProperties.isScrap
            || item.scrapPersistedThroughRounds || item.isInShipRoom)
        {
            return;
        }

        // If the danced enemy is gone or dead, the sequence falls back to Teleported and a new
        // dance is needed.
        if (dancedEnemy == null || dancedEnemy.isEnemyDead)
        {
            dancedEnemy = null;
            mainCharacterStep = MainCharacterStep.Teleported;
            return;
        }

        PlayerControllerB localPlayer = GameNetworkManager.Instance?.localPlayerController;
        if (localPlayer == null || localPlayer.isPlayerDead || !localPlayer.isPlayerControlled)
        {
            return;
        }
        // sqrMagnitude avoids a square root, and 400 is 20 squared. A player 15 units away gives
        // 225, so the pickup is ignored; it must happen at least 20 units from the enemy.
        if ((localPlayer.transform.position - dancedEnemy.transform.position).sqrMagnitude < 400f)
        {
            return;
        }

        mainCharacterStep = MainCharacterStep.Escaped;
        dancedEnemy = null;
        mainCharacterStep = MainCharacterStep.PickedUpScrap;
    }

    public static void RecordHorn()
    {
        if (NeedsHorn)
        {
            mainCharacterStep = MainCharacterStep.Honked;
        }
    }

    private static void CheckSequenceAchievements(long deliveredValue)
    {
        // Needs both an entry and an exit, no damage, no weapon use and at least 1000 delivered.
        if (enteredFacility && exitedFacility && !tookDamage && !usedWeapon && deliveredValue >= 1000L
            && !AchievementManager.IsUnlocked("legendary_ghost_protocol"))
        {
            AchievementManager.Unlock("legendary_ghost_protocol");
        }

        if (mainCharacterStep == MainCharacterStep.Honked
            && !AchievementManager.IsUnlocked("legendary_the_main_character"))
        {
            AchievementManager.Unlock("legendary_the_main_character");
        }
    }

    /// <summary>
    /// Tracking continues while any one of the nine achievements is still locked.
    /// </summary>
    private static bool HasPendingAchievements()
    {
        return !AchievementManager.IsUnlocked("legendary_the_chosen_one")
            || !AchievementManager.IsUnlocked("legendary_the_immortal")
            || !AchievementManager.IsUnlocked("legendary_faker")
            || !AchievementManager.IsUnlocked("legendary_one_man_army")
            || !AchievementManager.IsUnlocked("legendary_legend_never_die")
            || !AchievementManager.IsUnlocked("legendary_against_all_odds")
            || !AchievementManager.IsUnlocked("legendary_mission_impossible")
            || !AchievementManager.IsUnlocked("legendary_ghost_protocol")
            || !AchievementManager.IsUnlocked("legendary_the_main_character");
    }
}
