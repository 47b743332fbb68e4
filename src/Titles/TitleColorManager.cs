/*
 * Maps an achievement rarity to a title color. Easy and any unknown value are white, the three
 * middle tiers use fixed hex colors, and Ultimate gets a hue that cycles with unscaled time, so it
 * must be queried again each frame to animate.
 */
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.Titles
{
    public static class TitleColorManager
    {
        public static Color GetColor(AchievementRarity rarity)
        {
            return rarity switch
            {
                AchievementRarity.Easy => Color.white,
                AchievementRarity.Medium => Hex("#00FF55"),
                AchievementRarity.Hard => Hex("#0080FF"),
                AchievementRarity.Impossible => Hex("#9900FF"),
                AchievementRarity.Ultimate => GetRainbowColor(),
                _ => Color.white
            };
        }

        private static Color GetRainbowColor()
        {
            // The hue wraps back to 0 every 1 / 0.15, about 6.7 s, with full saturation and
            // brightness.
            float hue = Mathf.Repeat(Time.unscaledTime * 0.15f, 1f);

            return Color.HSVToRGB(hue, 1f, 1f);
        }

        public static Color GetUltimateGlowColor()
        {
            Color baseColor = GetRainbowColor();

            // The sine maps into 0..1 and then into 0.7..1, one pulse about every 2.1 s; Unity's
            // Color times a float also scales alpha.
            float intensity = Mathf.Lerp(
                0.7f,
                1f,
                (Mathf.Sin(Time.unscaledTime * 3f) + 1f) / 2f
            );

            return baseColor * intensity;
        }

        private static Color Hex(string hex)
        {
            // A string that does not parse yields white instead of failing.
            return ColorUtility.TryParseHtmlString(hex, out Color color)
                ? color
                : Color.white;
        }
    }
}
