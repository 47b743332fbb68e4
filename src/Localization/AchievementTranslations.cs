/*
 * Holds English achievement text keyed by id and returns it only while the game is not in French.
 * In French mode, or for an id never registered, each getter returns the caller's fallback
 * instead.
 */
using System.Collections.Generic;

namespace LethalLegends.Localization;

public static class AchievementTranslations
{
    private sealed class Translation
    {
        public string Name { get; }
        public string Description { get; }
        public string Hint { get; }
        public string Title { get; }
        public Translation(string name, string description, string hint, string title)
        {
            Name = name;
            Description = description;
            Hint = hint;
            Title = title;
        }
    }

    private static readonly Dictionary<string, Translation> English = new();

    /// <summary>
    /// Registering an id again replaces its entry. A null title falls back to the name. An omitted
    /// hint stays an empty string, and GetHint returns that empty string rather than the fallback.
    /// </summary>
    public static void Register(string id, string name, string description, string hint = "", string? title = null)
        => English[id] = new Translation(name, description, hint, title ?? name);

    public static string GetName(string id, string fallback)
        => LocalizationManager.IsFrench || !English.TryGetValue(id, out var t) ? fallback : t.Name;

    public static string GetDescription(string id, string fallback)
        => LocalizationManager.IsFrench || !English.TryGetValue(id, out var t) ? fallback : t.Description;

    public static string GetHint(string id, string fallback)
        => LocalizationManager.IsFrench || !English.TryGetValue(id, out var t) ? fallback : t.Hint;

    public static string GetTitle(string id, string fallback)
        => LocalizationManager.IsFrench || !English.TryGetValue(id, out var t) ? fallback : t.Title;
}
