/*
 * Holds the language choice in the General/Language config entry, which defaults to "en" and
 * accepts only "en" or "fr". It also picks French or English text on request. Initialize must run
 * before IsFrench, SetLanguage or Translate, because all three read the entry it binds. After
 * binding, it registers all six translation groups.
 */
using BepInEx.Configuration;

using System.Runtime.CompilerServices;

namespace LethalLegends.Localization
{
    public static class LocalizationManager
    {
        /// <summary>
        /// Stays null until Initialize binds it.
        /// </summary>
        private static ConfigEntry<string> language;

        public static bool IsFrench
        {
            get
            {
                // Exact, case-sensitive match, so any value other than "fr" counts as English.
                return language.Value == "fr";
            }
        }

        public static void Initialize(ConfigFile config)
        {
            language = config.Bind(
                "General",
                "Language",
                "en",
                new ConfigDescription(
                    "Display language of Lethal Legends.",
                    new AcceptableValueList<string>("en", "fr")
                )
            );

            DeathTranslations.RegisterAll();
            KillTranslations.RegisterAll();
            ExplorationTranslations.RegisterAll();
            ScrapEconomyTranslations.RegisterAll();
            FunSecretsTranslations.RegisterAll();
            LegendaryTranslations.RegisterAll();
        }

        public static void SetLanguage(string value)
        {
            // Codes other than "en" and "fr" are ignored silently, and an unchanged value skips
            // the write.
            if (value != "en" && value != "fr")
            {
                return;
            }

            if (language.Value == value)
            {
                return;
            }

            language.Value = value;
        }

        /// <summary>
        /// Callers pass both texts. The French one is returned only when the setting is "fr".
        /// </summary>
        public static string Translate(string french, string english)
        {
            if (!IsFrench)
            {
                return english;
            }

            return french;
        }
    }
}
