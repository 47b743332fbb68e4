/*
 * Shows unlocked achievements one at a time as an animated banner drawn through IMGUI. Show only
 * queues an entry. Draw must be called from OnGUI each frame: it expires the current entry after a
 * duration set by its rarity, dequeues the next one, and plays its sound once. It then draws
 * particles, a rounded frame, the icon and the text, with fades computed from elapsed real time.
 * Styles and the frame mask are built lazily on the first draw and shared by every later call.
 */
using System.Collections.Generic;
using LethalLegends.Achievements;
using UnityEngine;

namespace LethalLegends.UI;

public static class AchievementNotification
{
    /// <summary>
    /// Entries wait here in arrival order until the current banner expires.
    /// </summary>
    private static readonly Queue<AchievementDefinition> queue = new();
    /// <summary>
    /// Reset for each new banner so the sound plays exactly once per entry.
    /// </summary>
    private static bool soundPlayed;

    private static AchievementDefinition? currentAchievement;
    /// <summary>
    /// Real time when the current banner began, from which every fade is computed.
    /// </summary>
    private static float startedAt;

    private static readonly Color IconBackground = new(0.120f, 0.150f, 0.210f, 0.96f);
    private static GUIStyle? headingStyle;
    private static GUIStyle? nameStyle;
    private static GUIStyle? descriptionStyle;
    private static GUIStyle? titleStyle;
    private static GUIStyle? fallbackStyle;
    /// <summary>
    /// White rounded mask that DrawMask tints to produce the border, the glow and the background.
    /// </summary>
    private static Texture2D? frameMask;

    public static void Show(AchievementDefinition achievement)
    {
        queue.Enqueue(achievement);
    }

    /// <summary>
    /// Display time in seconds, from 3.5 for Easy to 6.5 for Ultimate.
    /// </summary>
    private static float Duration(AchievementRarity rarity) => rarity switch
    {
        AchievementRarity.Easy => 3.5f,
        AchievementRarity.Medium => 4f,
        AchievementRarity.Hard => 4.5f,
        AchievementRarity.Impossible => 5f,
        AchievementRarity.Ultimate => 6.5f,
        _ => 4f
    };

    /// <summary>
    /// Easy and unlisted rarities draw no particles.
    /// </summary>
    private static int ParticleCount(AchievementRarity rarity) => rarity switch
    {
        AchievementRarity.Medium => 12,
        AchievementRarity.Hard => 24,
        AchievementRarity.Impossible => 64,
        AchievementRarity.Ultimate => 120,
        _ => 0
    };

    private static bool IsRainbow(AchievementRarity rarity) => rarity == AchievementRarity.Ultimate;

    private static GUIStyle MakeStyle(int size, bool bold)
    {
        return new GUIStyle(GUI.skin.label)
        {
            fontSize = size,
            fontStyle = bold ? FontStyle.Bold : FontStyle.Normal,
            alignment = TextAnchor.MiddleCenter,
            wordWrap = true,
            normal = { textColor = Color.white }
        };
    }

    /// <summary>
    /// Each style is created only while still null, so styles are built from GUI.skin once, during
    /// a draw.
    /// </summary>
    private static void InitializeStyles()
    {
        headingStyle ??= MakeStyle(15, true);
        nameStyle ??= MakeStyle(27, true);
        descriptionStyle ??= MakeStyle(17, false);
        titleStyle ??= MakeStyle(15, true);
        fallbackStyle ??= MakeStyle(48, true);
        frameMask ??= CartoonUI.CreateRoundedTexture(128, 128, 20, Color.white);
    }

    public static void Draw()
    {
        // Acts only on Repaint, so the timers and the queue advance once per frame instead of once
        // per GUI event.
        if (Event.current.type != EventType.Repaint)
            return;

        float now = Time.realtimeSinceStartup;

        // Clearing the expired entry here lets the next queued one start in the same frame.
        if (currentAchievement != null && now - startedAt >= Duration(currentAchievement.Rarity))
            currentAchievement = null;

        if (currentAchievement == null)
        {
            if (queue.Count == 0)
                return;

            currentAchievement = queue.Dequeue();
            startedAt = now;
            soundPlayed = false;
        }

        InitializeStyles();

        var achievement = currentAchievement;

        float elapsed = now - startedAt;
        // The sound waits 0.35 s so that it lines up with the text fading in.
        if (!soundPlayed && elapsed >= 0.35f)
        {
            soundPlayed = true;
            AchievementSounds.Play(achievement.Rarity);
        }

        float duration = Duration(achievement.Rarity);
        // The frame fades in over the first 0.22 s and out over the last 0.55 s: with a duration
        // of 4 and elapsed at 3.725, (4 − 3.725) / 0.55 = 0.5, and Smooth(0.5) = 0.5.
        float frameAlpha = Smooth(elapsed / 0.22f) * Smooth((duration - elapsed) / 0.55f);
        float textAlpha = Smooth((elapsed - 0.35f) / 0.40f);
        // Starts at 0.85 s and is multiplied by frameAlpha so the text also fades out with the
        // frame.
        float revealAlpha = frameAlpha * Smooth((elapsed - 0.85f) / 0.40f);
        // The frame grows from 72% to full size over 0.35 s.
        float frameScale = Mathf.Lerp(0.72f, 1f, Smooth(elapsed / 0.35f));
        // Scales against a 1440×810 layout: at 1920×1080 both ratios are 1.333, and the smaller
        // ratio keeps the layout inside the screen.
        float scale = Mathf.Min(Screen.width / 1440f, Screen.height / 810f);

        // A zero-sized screen would make the divisions by scale below meaningless.
        if (scale <= 0f)
            return;

        // Ultimate's color comes from a time-based hue, so it shifts from frame to frame.
        var color = achievement.Rarity == AchievementRarity.Easy ? Color.white : AchievementRarityUI.GetColor(achievement.Rarity);
        var oldMatrix = GUI.matrix;
        var oldColor = GUI.color;
        int oldDepth = GUI.depth;

        // The finally block restores the matrix, color and depth, so other GUI code is unaffected
        // even if drawing throws.
        try
        {
            GUI.matrix = Matrix4x4.Scale(new Vector3(scale, scale, 1f));
            GUI.depth = -100;

            // Screen size is divided by scale because the matrix multiplies every coordinate, so
            // the layout works in unscaled units.
            float centerX = Screen.width / scale * 0.5f;
            float centerY = Screen.height / scale * 0.25f;

            float frameSize = 108f * frameScale;
            var frame = new Rect(centerX - frameSize / 2f, centerY - frameSize / 2f, frameSize, frameSize);

            // Particles are drawn before the frame so the frame covers them.
            DrawParticles(frame.center, achievement.Rarity, color, elapsed, frameAlpha * textAlpha);
            DrawFrame(frame, achievement.Rarity, color, elapsed, frameAlpha, textAlpha);

            var icon = AchievementIcons.Get(achievement.Id);

            GUI.color = new Color(1f, 1f, 1f, frameAlpha);
            if (icon != null)
                GUI.DrawTexture(Inset(frame, 9f), icon, ScaleMode.ScaleToFit);
            else
                DrawLabel(frame, "★", fallbackStyle!, Color.white, frameAlpha);

            if (revealAlpha > 0f)
            {
                // The text block slides up 8 units while it fades in.
                float top = centerY + 59f + (1f - Smooth((elapsed - 0.85f) / 0.4f)) * 8f;
                // Width is capped at 520 and otherwise keeps a 12-unit margin on each side.
                float width = Mathf.Min(520f, Screen.width / scale - 24f);
                float left = centerX - width / 2f;

                DrawLabel(new Rect(left, top, width, 23f), LethalLegends.Localization.LocalizationManager.Translate("SUCCÈS DÉBLOQUÉ !", "ACHIEVEMENT UNLOCKED!"), headingStyle!, color, revealAlpha);
                DrawLabel(new Rect(left, top + 23f, width, 37f), achievement.LocalizedName, nameStyle!, Color.white, revealAlpha);
                DrawLabel(new Rect(left, top + 60f, width, 44f), achievement.LocalizedDescription, descriptionStyle!, Color.white, revealAlpha);
                DrawLabel(new Rect(left, top + 104f, width, 25f), LethalLegends.Localization.LocalizationManager.Translate("Titre : ", "Title: ") + achievement.LocalizedTitle, titleStyle!, color, revealAlpha);
            }
        }
        finally
        {
            GUI.matrix = oldMatrix;
            GUI.color = oldColor;
            GUI.depth = oldDepth;
        }
    }

    private static void DrawFrame(Rect rect, AchievementRarity rarity, Color color, float elapsed, float alpha, float reveal)
    {
        bool rainbow = IsRainbow(rarity);
        // Only Hard, Impossible and Ultimate get the glow rings.
        bool epic = rarity != AchievementRarity.Easy && rarity != AchievementRarity.Medium;
        float glowPulse = 0.5f + 0.5f * Mathf.Sin(elapsed * 5f);

        if (epic)
        {
            // Three rings sit 9, 6 and 3 units outside the frame and are drawn outermost first.
            for (int i = 3; i >= 1; i--)
            {
                var glowColor = rainbow
                    ? Color.HSVToRGB(Mathf.Repeat(elapsed * 0.45f + i * 0.12f, 1f), 0.8f, 1f)
                    : color;
                // The pulse keeps each ring's alpha between 0.07 and 0.13 of the fade.
                DrawMask(Inset(rect, -i * 3f), glowColor, alpha * reveal * (0.07f + glowPulse * 0.06f));
            }
        }

        var borderColor = rainbow ? Color.HSVToRGB(Mathf.Repeat(elapsed * 0.55f, 1f), 0.8f, 1f) : color;
        DrawMask(rect, borderColor, alpha);
        // Filling an inset background leaves a border ring 3 units wide, or 4 for Ultimate.
        DrawMask(Inset(rect, rainbow ? 4f : 3f), IconBackground, alpha);
    }

    private static void DrawMask(Rect rect, Color color, float alpha)
    {
        GUI.color = new Color(color.r, color.g, color.b, color.a * alpha);
        GUI.DrawTexture(rect, frameMask!);
    }

    private static void DrawParticles(Vector2 center, AchievementRarity rarity, Color color, float elapsed, float alpha)
    {
        int count = ParticleCount(rarity);
        if (count == 0 || alpha <= 0f)
            return;

        bool rainbow = IsRainbow(rarity);
        for (int i = 0; i < count; i++)
        {
            // Each particle cycles its life phase from 0 to 1 at one of five speeds, with a
            // per-index offset that stops them moving in step.
            float life = Mathf.Repeat(elapsed * (0.55f + (i % 5) * 0.08f) + i * 0.618f, 1f);
            // A fixed angle step per index spreads the particles around the center, and the time
            // term turns the whole ring slowly.
            float angle = i * 2.3999632f + elapsed * 0.3f;
            // Particles travel outward from radius 54, reaching 105 for Ultimate and 80 otherwise.
            float radius = Mathf.Lerp(54f, rainbow ? 105f : 80f, life);
            float x = center.x + Mathf.Cos(angle) * radius;
            float y = center.y + Mathf.Sin(angle) * radius;
            // Base size runs from 2 to 5 and shrinks to 40% by the end of each life.
            float size = (2f + (i % 4)) * (1f - life * 0.6f);
            var particle = color;
            // sin(life·π) makes each particle fade in and back out across one cycle.
            GUI.color = new Color(particle.r, particle.g, particle.b, alpha * Mathf.Sin(life * Mathf.PI));
            GUI.DrawTexture(new Rect(x - size / 2f, y - size / 2f, size, size), Texture2D.whiteTexture);
        }
    }

    /// <summary>
    /// Smoothstep on a clamped input: 0.5 gives 0.5, and 0.25 gives 0.0625 × 2.5 = 0.15625.
    /// </summary>
    private static float Smooth(float t)
    {
        t = Mathf.Clamp01(t);
        return t * t * (3f - 2f * t);
    }

    private static Rect Inset(Rect rect, float amount)
    {
        return new Rect(rect.x + amount, rect.y + amount, rect.width - amount * 2f, rect.height - amount * 2f);
    }

    /// <summary>
    /// Draws a black copy offset by (1, 2) as a shadow, then the colored text. The shared style's
    /// text color is changed in place and is left set to the last color used.
    /// </summary>
    private static void DrawLabel(Rect rect, string text, GUIStyle style, Color color, float alpha)
    {
        GUI.color = new Color(1f, 1f, 1f, alpha);
        style.normal.textColor = Color.black;
        GUI.Label(new Rect(rect.x + 1f, rect.y + 2f, rect.width, rect.height), text, style);
        style.normal.textColor = color;
        GUI.Label(rect, text, style);
    }
}
