/*
 * Checks what the plug-in's start leaves behind: its achievements, its Harmony patches, its sounds
 * and its config sections. It also checks that progress saved to the config file can be read back.
 */
using System.IO;
using System.Linq;
using BepInEx.Configuration;
using BepInEx.Logging;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Persistence;
using Xunit;

namespace LethalLegends.Tests
{
    public class LoadAndSaveTests
    {
        [Fact]
        public void Load_registers_achievements_binds_config_and_applies_every_patch()
        {
            var host = Game.Host;

            // The test expects 294 achievements in 6 categories. The Harmony log line must report
            // as many patches loaded as the assembly has types marked directly with
            // [HarmonyPatch], and none failed.
            Assert.Equal(294, AchievementManager.GetAll().Count());
            Assert.Equal(6, AchievementManager.GetAll().Select(a => a.Category).Distinct().Count());
            int patchClasses = AccessTools.GetTypesFromAssembly(typeof(LethalLegendsPlugin).Assembly)
                .Count(t => t.IsDefined(typeof(HarmonyPatch), false));
            Assert.Contains($"[Harmony] Patch loading completed: {patchClasses} loaded, 0 failed.", string.Join("\n", ManualLogSource.Lines));
            Assert.DoesNotContain(ManualLogSource.Lines, l => l.Contains("[Harmony] FAILED"));
            Assert.Contains(ManualLogSource.Lines, l => l.EndsWith("] 5 achievement sounds loaded."));
            Assert.DoesNotContain(ManualLogSource.Lines, l => l.Contains("Sounds directory not found"));

            string file = File.ReadAllText(host.ConfigFile);
            foreach (string entry in new[] { "[General]", "Language = ", "[Achievements]", "Unlocked = ", "[Titles]", "SelectedTitle = ", "[Audio]", "AchievementVolume = 0.5" })
                Assert.Contains(entry, file);
        }

        [Fact]
        public void Unlocks_and_progress_are_flushed_and_read_back_by_a_new_start()
        {
            var host = Game.Host;
            AchievementManager.Unlock("kill_yipee");
            // Adding 0 reads the current landings without changing them, and 3 more is the value
            // then set.
            long landings = AchievementProgressManager.Increment("exploration.total_landings", 0) + 3;
            AchievementProgressManager.SetCounter("exploration.total_landings", landings);
            // Writes are not immediate: the file lacks kill_yipee until 10.5 s of frames have
            // passed.
            Assert.DoesNotContain("kill_yipee", File.ReadAllText(host.ConfigFile));

            Game.Seconds(10.5f);

            // A second ConfigFile on the same path reads only what was flushed. The finally block
            // points storage back at the plug-in's config, so later writes go there.
            var fresh = new ConfigFile(host.ConfigFile, false);
            try
            {
                AchievementStorage.Initialize(fresh);
                Assert.Contains("kill_yipee", AchievementStorage.Load());
                Assert.Equal(landings, AchievementStorage.BindProgress("exploration.total_landings", 0L).Value);
            }
            finally
            {
                AchievementStorage.Initialize(host.Plugin.Config);
            }
        }
    }
}
