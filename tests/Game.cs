using System;
using System.IO;
using System.Linq;
using LethalLegends.Example;
using UnityEngine;
using Xunit;

// The plug-in's state and Harmony's patches are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LethalLegends.Tests
{
    /// <summary>The plug-in, started once per process the way example/ starts it.</summary>
    public static class Game
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "lethal-legends-tests-" + Guid.NewGuid().ToString("N"));
        private static readonly Lazy<GameHost> host = new(() =>
        {
            // The plug-in reads its sounds from <plug-in folder>/Sounds at start.
            string sounds = Path.Combine(PluginFolder, "Sounds");
            Directory.CreateDirectory(sounds);
            foreach (string rarity in new[] { "easy", "medium", "hard", "impossible", "ultimate" })
                File.WriteAllBytes(Path.Combine(sounds, rarity + ".wav"), Media.Wav());
            GameHost started = GameHost.Start(Folder);
            started.RunFrame();
            return started;
        });

        public static GameHost Host => host.Value;

        public static string PluginFolder => Path.GetDirectoryName(typeof(LethalLegendsPlugin).Assembly.Location);

        /// <summary>Runs frames for the given seconds.</summary>
        public static void Seconds(float seconds) => Host.RunFrames((int)Math.Ceiling(seconds / GameHost.FrameTime));

        /// <summary>Runs frames until no pop-up is on the screen (the menu must be closed).</summary>
        public static void Settle()
        {
            int quiet = 0;
            for (int i = 0; i < 60 * 600 && quiet < 3; i++)
            {
                Host.RunFrame();
                quiet = GUI.Drawn.Count == 0 ? quiet + 1 : 0;
            }
        }

        public static bool OnScreen(string text) => GUI.Drawn.Any(d => d.Text == text);
    }
}
