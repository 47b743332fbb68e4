/*
 * Records a death in two stages so that a specific cause reported shortly after the game's generic
 * cause can replace it. RegisterDeath opens a pending death and first flushes any earlier one.
 * ReportDeathType offers specific causes and keeps the one with the highest priority. Tick
 * resolves the death once a later frame is reached. ResolvePendingDeath passes the chosen type to
 * DeathTracker, falling back to "unknown." plus the generic cause when no specific type arrived.
 */
using UnityEngine;

namespace LethalLegends.Tracking;

public static class DeathResolver
{
    private static bool pendingDeath;
    private static string? specificDeathType;
    private static int deathFrame;
    private static int specificDeathPriority;

    private static string genericDeathType = "";

    public const int GenericPriority = 10;
    public const int SpecificPriority = 100;

    public static void RegisterDeath(CauseOfDeath causeOfDeath)
    {
        // Flushes an unresolved earlier death first, so two deaths close together are each
        // recorded rather than merged.
        ResolvePendingDeath();

        pendingDeath = true;
        specificDeathType = null;
        specificDeathPriority = 0;
        genericDeathType = causeOfDeath.ToString();
        deathFrame = Time.frameCount;
    }

    public static void ReportDeathType(string deathType, int priority = SpecificPriority)
    {
        if (!pendingDeath)
            return;

        // A repeat of the current type can only raise its stored priority and never replaces it.
        if (specificDeathType == deathType)
        {
            if (priority > specificDeathPriority)
                specificDeathPriority = priority;
            return;
        }

        // On equal priority the first report wins: two reports at 100 keep the earlier type.
        if (specificDeathType != null && priority <= specificDeathPriority)
            return;

        specificDeathType = deathType;
        specificDeathPriority = priority;
    }

    public static void Tick()
    {
        if (!pendingDeath)
            return;

        // Waits until at least one frame after RegisterDeath, so reports made in the same frame as
        // the death can still take part.
        if (Time.frameCount <= deathFrame)
            return;

        ResolvePendingDeath();
    }

    public static void ResolvePendingDeath()
    {
        if (!pendingDeath)
            return;

        bool isSpecific = specificDeathType != null;
        string deathType = specificDeathType ?? "unknown." + genericDeathType;

        pendingDeath = false;
        specificDeathType = null;
        specificDeathPriority = 0;

        DeathTracker.RecordDeath(deathType, isSpecific);
    }
}
