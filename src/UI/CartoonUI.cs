/*
 * Draws rounded rectangles in IMGUI by stretching white anti-aliased textures and tinting them
 * with GUI.color. The textures are cached by integer size and clamped radius. DrawRoundedBorder
 * stacks two such rectangles: the border color, then the background inset by the border thickness.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LethalLegends.UI;

public static class CartoonUI
{
    private static readonly Dictionary<(int width, int height, int radius), Texture2D> cache = new();

    // Sizes follow the screen and the progress bars, so the cache is emptied, its textures
    // destroyed, once it holds this many.
    private const int MaxCachedTextures = 256;

    /// <summary>
    /// Builds a new texture on every call; callers that use it directly hold it themselves, outside
    /// the cache.
    /// </summary>
    public static Texture2D CreateRoundedTexture(int width, int height, int radius, Color color)
    {
        var texture = new Texture2D(width, height, TextureFormat.RGBA32, false)
        {
            filterMode = FilterMode.Bilinear,
            wrapMode = TextureWrapMode.Clamp
        };

        // The radius is clamped to half the shorter side, so corners never overlap.
        radius = Mathf.Clamp(radius, 0, Mathf.Min(width, height) / 2);
        var pixels = new Color32[width * height];

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                // Each pixel center is measured against the nearest point of the inner rectangle;
                // pixels inside the straight edges get a distance of 0.
                float nearestX = Mathf.Clamp(x + 0.5f, radius, width - radius);
                float nearestY = Mathf.Clamp(y + 0.5f, radius, height - radius);
                float dx = x + 0.5f - nearestX;
                float dy = y + 0.5f - nearestY;
                float distance = Mathf.Sqrt(dx * dx + dy * dy);
                // Coverage gives a one-pixel soft edge: with radius 20, distances of 19.5, 20 and
                // 20.5 give 1, 0.5 and 0.
                float coverage = radius == 0 ? 1f : Mathf.Clamp01(radius - distance + 0.5f);

                Color pixel = color;
                pixel.a *= coverage;
                pixels[y * width + x] = pixel;
            }
        }

        texture.SetPixels32(pixels);
        // The second argument makes the texture no longer readable, which frees its CPU-side pixel
        // copy.
        texture.Apply(false, true);

        return texture;
    }

    public static void DrawRoundedBorder(
        Rect rect,
        Color background,
        Color borderColor,
        int radius = 16,
        int thickness = 2)
    {
        DrawRoundedRect(rect, borderColor, radius);

        DrawRoundedRect(
            new Rect(
                rect.x + thickness,
                rect.y + thickness,
                rect.width - thickness * 2,
                rect.height - thickness * 2),
            background,
            Mathf.Max(0, radius - thickness));
    }

    public static void DrawRoundedRect(
        Rect rect,
        Color color,
        int radius = 16)
    {
        if (Event.current.type != EventType.Repaint)
            return;

        if (rect.width <= 0f || rect.height <= 0f)
            return;

        // The size is rounded up to whole units so that nearby sizes share a cached texture.
        int width = Mathf.Max(1, Mathf.CeilToInt(rect.width));
        int height = Mathf.Max(1, Mathf.CeilToInt(rect.height));

        var texture = GetCachedTexture(width, height, radius);

        var previousColor = GUI.color;

        try
        {
            // Multiplying by the current GUI color keeps any enclosing tint and alpha.
            GUI.color = previousColor * color;
            GUI.DrawTexture(rect, texture);
        }
        finally
        {
            GUI.color = previousColor;
        }
    }

    private static Texture2D GetCachedTexture(int width, int height, int radius)
    {
        // The radius is clamped before building the key, so radii that clamp to the same value
        // share an entry.
        radius = Mathf.Clamp(radius, 0, Mathf.Min(width, height) / 2);

        var key = (width, height, radius);

        // The null check also catches textures Unity has already destroyed, and rebuilds them.
        if (!cache.TryGetValue(key, out var texture) || texture == null)
        {
            if (cache.Count >= MaxCachedTextures)
            {
                foreach (var cached in cache.Values) Object.Destroy(cached);
                cache.Clear();
            }

            texture = CreateRoundedTexture(
                width,
                height,
                radius,
                Color.white);

            cache[key] = texture;
        }

        return texture;
    }
}
