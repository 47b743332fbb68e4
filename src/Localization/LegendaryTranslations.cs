/*
 * Registers English name and description texts for the ten legendary achievements under their
 * legendary_ ids. RegisterAll is called once from LocalizationManager.Initialize. Each description
 * joins several conditions that must hold together, within one day or across consecutive days or
 * quotas.
 */
using BepInEx.Configuration;

namespace LethalLegends.Localization
{
    public static class LegendaryTranslations
    {
        /// <summary>
        /// None of these calls pass a fourth text.
        /// </summary>
        public static void RegisterAll()
        {
            // Streak entries: 5 consecutive days here, 20 for The Immortal, and 3 consecutive
            // quotas for The Perfect Run.
            AchievementTranslations.Register("legendary_the_chosen_one", "The Chosen One", "Complete 5 consecutive days without dying or taking damage, bringing back at least one piece of scrap each day.");
            // Several entries share a 1,000-credit scrap threshold combined with surviving or
            // avoiding damage. Mission: Impossible uses 500 instead.
            AchievementTranslations.Register("legendary_one_man_army", "One Man Army", "Be the last survivor, kill 5 monsters, collect at least 1,000 credits' worth of scrap and return to the ship alive on the same day.");
            AchievementTranslations.Register("legendary_ghost_protocol", "Ghost Protocol", "Enter a facility, collect at least 1,000 credits' worth of scrap and leave alive without taking damage or using a weapon.");
            // Against All Odds and Legend Never die both require an eclipsed moon. Legend Never
            // die also requires being the sole survivor and 10 kills.
            AchievementTranslations.Register("legendary_against_all_odds", "Against All Odds", "Survive a day on an eclipsed moon after using the inverse teleporter, then return to the ship with at least 1,000 credits' worth of scrap.");
            // The Main Character chains six actions, all within a single day.
            AchievementTranslations.Register("legendary_the_main_character", "The Main Character", "Use the inverse teleporter, dance in front of a monster, escape it, pick up scrap, honk the ship's horn and leave alive, all in one day.");
            AchievementTranslations.Register("legendary_the_perfect_run", "The Perfect Run", "Meet 3 consecutive quotas without any teammate dying, visiting only Titan, Dine or Rend.");
            AchievementTranslations.Register("legendary_faker", "Faker", "Kill 10 monsters in a single day without taking damage, then return to the ship alive.");
            AchievementTranslations.Register("legendary_mission_impossible", "Mission: Impossible", "Land on Titan or Artifice, use the inverse teleporter, collect at least 500 credits' worth of scrap and return alive without taking damage.");
            AchievementTranslations.Register("legendary_the_immortal", "The Immortal", "Survive 20 consecutive days, entering a facility and bringing back at least one piece of scrap each day.");
            AchievementTranslations.Register("legendary_legend_never_die", "Legend Never die", "Be the sole survivor of a day on an eclipsed moon, kill at least 10 monsters and bring 1,000 credits' worth of scrap back to the ship.");
        }
    }
}
