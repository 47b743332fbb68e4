/*
 * Tracks a single landing day as a sequence of calls. BeginDay arms tracking. RecordWeather,
 * RecordShipExit and RecordDeath set flags. CaptureDayResult fixes whether the local player
 * survived, and CommitDay grants rewards and resets. CommitDay does nothing until CaptureDayResult
 * has run for an active day. Weather achievements unlock immediately. Surviving an eclipse adds to
 * a stored count that unlocks at 3, and surviving paid moons builds a stored set.
 */
using System;
using System.Collections.Generic;
using GameNetcodeStuff;
using LethalLegends.Achievements;

namespace LethalLegends.Tracking;

public static class ExplorationWeatherTracker
{
    /// <summary>
    /// Loaded lazily from stored progress on the first paid moon survived, then kept in memory.
    /// </summary>
    private static HashSet<string> survivedPaidMoons;
    private static string currentMoon;
    private static bool dayActive;
    private static bool isEclipsed;
    private static bool leftShip;
    private static bool diedDuringDay;
    private static bool survivedDay;
    private static bool dayEnded;

    public static void BeginDay(SelectableLevel level)
    {
        // Resetting first means a skipped level leaves dayActive false, which turns every later
        // call for that day into a no-op.
        ResetDay();

        if (level == null || !level.spawnEnemiesAndScrap || !level.planetHasTime)
            return;

        currentMoon = MoonCatalog.Normalize(level.PlanetName);
        dayActive = true;
    }

    public static void RecordWeather(LevelWeatherType weather)
    {
        if (!dayActive)
            return;

        // Overwritten on each call, so the last weather recorded decides whether the day counts as
        // eclipsed.
        isEclipsed = weather == LevelWeatherType.Eclipsed;

        switch (weather)
        {
            case LevelWeatherType.Rainy:
                AchievementManager.Unlock("exploration_impermeable");
                break;
            case LevelWeatherType.Foggy:
                AchievementManager.Unlock("exploration_la_tete_dans_les_nuages");
                break;
            case LevelWeatherType.Stormy:
                AchievementManager.Unlock("exploration_pikachu");
                break;
            case LevelWeatherType.Eclipsed:
                AchievementManager.Unlock("exploration_soleil_noir");
                break;
            case LevelWeatherType.Flooded:
                AchievementManager.Unlock("exploration_tsunami");
                break;
        }
    }

    public static void RecordShipExit()
    {
        // Only an exit before the day ends is recorded; after CaptureDayResult sets dayEnded,
        // exits are ignored.
        if (!dayActive || dayEnded || leftShip)
            return;

        leftShip = true;
    }

    public static void RecordDeath()
    {
        // A recorded death sticks for the day, even if the player object is alive again at capture
        // time.
        if (dayActive)
            diedDuringDay = true;
    }

    public static void CaptureDayResult()
    {
        // dayEnded makes capture one-shot, so a second call keeps the first result.
        if (!dayActive || dayEnded)
            return;

        PlayerControllerB player = GameNetworkManager.Instance?.localPlayerController;
        dayEnded = true;
        // Survival needs a local player, not dead now, and no death recorded earlier in the day.
        survivedDay = player != null && !player.isPlayerDead && !diedDuringDay;
    }

    public static void CommitDay()
    {
        // Without a prior capture this returns before ResetDay, so the day's state is kept for a
        // later CaptureDayResult and CommitDay.
        if (!dayActive || !dayEnded)
            return;

        if (survivedDay && isEclipsed)
        {
            RecordEclipseSurvived();
            // Leaving the ship counts only on an eclipsed day the player survived.
            if (leftShip)
                AchievementManager.Unlock("exploration_fearless");
        }

        if (survivedDay && currentMoon != null && MoonCatalog.IsPaid(currentMoon))
            RecordPaidMoonSurvived(currentMoon);

        // Clearing state here makes a second CommitDay a no-op.
        ResetDay();
    }

    private static void RecordEclipseSurvived()
    {
        long eclipsedDays = AchievementProgressManager.Increment(ProgressKeys.EclipsedDaysSurvived, 1);
        // The third surviving eclipsed day brings the count to 3 and unlocks; later days call
        // Unlock again.
        if (eclipsedDays >= 3)
            AchievementManager.Unlock("exploration_shadow_walker");

        ExplorationRunTracker.RecordEclipseSurvived();
    }

    private static void RecordPaidMoonSurvived(string moon)
    {
        survivedPaidMoons ??= new HashSet<string>(
            AchievementProgressManager.GetCollection(ProgressKeys.PaidMoonsSurvived),
            StringComparer.OrdinalIgnoreCase);

        // A paid moon already survived returns early, leaving storage and the all-paid check
        // untouched.
        if (!survivedPaidMoons.Add(moon))
            return;

        AchievementProgressManager.SetValue(ProgressKeys.PaidMoonsSurvived, string.Join(",", survivedPaidMoons));
        AchievementProgressManager.SetCounter(ProgressKeys.PaidMoonsSurvivedCount, survivedPaidMoons.Count);

        if (MoonCatalog.ContainsAllPaid(survivedPaidMoons))
            AchievementManager.Unlock("exploration_touriste_de_luxe");
    }

    public static void ResetDay()
    {
        currentMoon = null;
        dayActive = false;
        isEclipsed = false;
        leftShip = false;
        diedDuringDay = false;
        survivedDay = false;
        dayEnded = false;
    }
}
