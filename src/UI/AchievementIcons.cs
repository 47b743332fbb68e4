using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LethalLegends.UI
{
    /// <summary>
    /// Loads achievement icons from PNG files at plugin startup.
    ///
    /// Icon location: <plugin dir>/Icons/<achievement_id>.png
    ///
    /// If a file is missing, no icon is available for that id.
    /// </summary>
    public static class AchievementIcons
    {
        /// <summary>
        /// Keyed by file name without extension; the default comparer is case-sensitive, so ids
        /// must match the file name's casing.
        /// </summary>
        private static readonly Dictionary<string, Texture2D> icons = new Dictionary<string, Texture2D>();

        /// <summary>
        /// Scans the Icons folder next to the plugin and loads every .png found.
        /// Safe to call more than once: previously loaded icons are destroyed
        /// and the folder is scanned again.
        /// </summary>
        public static void Initialize(string pluginDirectory)
        {
            // Drop the previous textures so repeated calls do not leak GPU memory.
            foreach (Texture2D previous in icons.Values)
            {
                // Unity defers the destruction to the end of the frame.
                Object.Destroy(previous);
            }
            icons.Clear();

            string iconsDir = Path.Combine(pluginDirectory, "Icons");

            if (!Directory.Exists(iconsDir))
            {
                LethalLegendsPlugin.Log.LogWarning($"Icons directory not found: {iconsDir}");
                return;
            }

            // Only files directly in Icons are read; subfolders are not searched.
            foreach (string path in Directory.GetFiles(iconsDir, "*.png"))
            {
                string id = Path.GetFileNameWithoutExtension(path);
                byte[] bytes = File.ReadAllBytes(path);

                // The 2x2 size is a placeholder; LoadImage resizes the texture to the image.
                // Passing true frees the CPU-side copy, so pixels cannot be read back.
                var tex = new Texture2D(2, 2);
                if (tex.LoadImage(bytes, true))
                {
                    tex.filterMode = FilterMode.Bilinear;
                    icons[id] = tex;
                }
                else
                {
                    // Broken or unsupported PNG : no texture for this id.
                    Object.Destroy(tex);
                }
            }

            LethalLegendsPlugin.Log.LogInfo($"{icons.Count} achievement icons loaded.");
        }

        /// <summary>
        /// Returns the loaded icon for this id, or null if there is none.
        /// </summary>
        public static Texture2D Get(string achievementId)
        {
            // Dictionary lookup throws on a null key, so achievementId must not be null.
            return icons.TryGetValue(achievementId, out Texture2D tex) ? tex : null;
        }
    }
}
