/*
 * Holds fixed, case-insensitive name sets for the vanilla moons, split into free and paid. The
 * combined set is built in the static constructor as the union of both. A Normalize helper strips
 * the leading number that planet names carry.
 */
namespace LethalLegends.Tracking;
using System.Collections.Generic;
using System;
internal static class MoonCatalog
{
    private static readonly HashSet<string> FreeMoons = new(StringComparer.OrdinalIgnoreCase)
    {
        "Experimentation", "Assurance", "Vow", "Offense", "March", "Adamance"
    };

    private static readonly HashSet<string> PaidMoons = new(StringComparer.OrdinalIgnoreCase)
    {
        "Rend", "Dine", "Titan", "Artifice", "Embrion"
    };

    /// <summary>
    /// Field initializers run in textual order before the static constructor body, so FreeMoons is
    /// filled when it is copied here and the paid names are added afterwards, giving 11 names.
    /// </summary>
    private static readonly HashSet<string> AllMoons = new(FreeMoons, StringComparer.OrdinalIgnoreCase);

    static MoonCatalog()
    {
        AllMoons.UnionWith(PaidMoons);
    }

    public static int TotalCount => AllMoons.Count;
    public static int FreeCount => FreeMoons.Count;
    public static int PaidCount => PaidMoons.Count;

    public static bool IsVanilla(string moon) => AllMoons.Contains(moon);
    public static bool IsFree(string moon) => FreeMoons.Contains(moon);
    public static bool IsPaid(string moon) => PaidMoons.Contains(moon);

    /// <summary>
    /// Extra names in the visited set, such as modded moons, do not affect the result.
    /// </summary>
    public static bool ContainsAll(HashSet<string> visitedMoons)
        => visitedMoons.IsSupersetOf(AllMoons);

    public static string Normalize(string planetName)
    {
        // Null, empty or whitespace input yields an empty string.
        if (string.IsNullOrWhiteSpace(planetName)) return string.Empty;
        string trimmed = planetName.Trim();
        int index = 0;
        while (index < trimmed.Length && char.IsDigit(trimmed[index])) index++;
        return trimmed.Substring(index).Trim();
    }

    public static bool ContainsAllPaid(HashSet<string> visitedMoons)
        => visitedMoons.IsSupersetOf(PaidMoons);
}
