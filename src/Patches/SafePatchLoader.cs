/*
 * Applies the plug-in's Harmony patch classes one by one, so a class that throws while patching is
 * logged and skipped without stopping the rest. At the end it logs how many classes loaded and how
 * many failed, and warns if any failed.
 */
using System;
using HarmonyLib;

namespace LethalLegends.Patches
{
    public static class SafePatchLoader
    {
        public static void ApplyAll(Harmony harmony)
        {
            var success = 0;
            var failed = 0;

            LethalLegendsPlugin.Log.LogInfo("[Harmony] Starting safe patch loading...");

            var types = AccessTools.GetTypesFromAssembly(typeof(SafePatchLoader).Assembly);

            foreach (var type in types)
            {
                try
                {
                    // Check if type has ANY Harmony patches (using Attribute check)
                    if (!type.IsDefined(typeof(HarmonyPatch), inherit: false))
                        continue;

                    // Create processor for this specific type (no duplicate patches)
                    var processor = harmony.CreateClassProcessor(type);
                    processor.Patch();
                    // success counts patch classes, not patched methods.
                    success++;

                    LethalLegendsPlugin.Log.LogInfo($"[Harmony] OK: {type.FullName}");
                }
                catch (Exception ex)
                {
                    failed++;
                    LethalLegendsPlugin.Log.LogError($"[Harmony] FAILED: {type.FullName}");
                    LethalLegendsPlugin.Log.LogError(ex);
                }
            }

            LethalLegendsPlugin.Log.LogInfo(
                $"[Harmony] Patch loading completed: {success} loaded, {failed} failed."
            );

            if (failed > 0)
                LethalLegendsPlugin.Log.LogWarning(
                    "[Harmony] Some patches failed. Lethal Legends may have limited functionality."
                );
        }
    }
}
