/*
 * Tests the achievement UI end to end: the unlock popup and its sound, the K menu with its
 * filters, the language switch, and loading sound and icon files. The tests read shared logs that
 * grow across tests: AudioSource.Played, GUI.Drawn and ManualLogSource.Lines. Each test notes a
 * log's length first and inspects only the entries added after that. WAV and icon loading are
 * re-run on a temporary folder of generated files. This exercises both the accepted and the
 * refused inputs.
 */
using System.IO;
using System.Linq;
using BepInEx.Logging;
using LethalLegends.Achievements;
using LethalLegends.UI;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

namespace LethalLegends.Tests
{
    public class UiTests
    {
        /// <summary>
        /// Counted live from the manager, so the expected header matches whatever earlier tests
        /// have already unlocked.
        /// </summary>
        private static int UnlockedCount => AchievementManager.GetAll().Count(a => AchievementManager.IsUnlocked(a.Id));

        [Fact]
        public void Unlock_shows_the_popup_and_plays_the_rarity_sound_once()
        {
            Game.Settle();
            // The play count is noted before the unlock, so only plays caused by it are inspected.
            int plays = AudioSource.Played.Count;

            AchievementManager.Unlock("kill_braqueur_de_banque");
            Game.Seconds(0.2f);
            // No sound 0.2 s after the unlock: the popup and its sound come later, and are checked
            // after a further 1.2 s.
            Assert.Equal(plays, AudioSource.Played.Count);
            Game.Seconds(1.2f);

            foreach (string text in new[] { "ACHIEVEMENT UNLOCKED!", "Bank Robber", "Kill 10 Hoarding Bugs.", "Title: Bank Robber", "★" })
                Assert.True(Game.OnScreen(text), text);
            AudioPlay play = Assert.Single(AudioSource.Played.Skip(plays));
            // The sound is chosen by the achievement's rarity, and it is played at half volume.
            Assert.Equal("Medium", play.Clip.name);
            // Loaded from the shipped Sounds/medium.wav: a 44-byte header, then 16-bit mono frames.
            Assert.Equal((new FileInfo(Path.Combine(Game.PluginFolder, "Sounds", "medium.wav")).Length - 44) / 2, play.Clip.samples);
            Assert.Equal(0.5f, play.Volume);

            // After three more seconds the popup is gone and the sound has not played again.
            Game.Seconds(3f);
            Assert.False(Game.OnScreen("Bank Robber"));
            Assert.Single(AudioSource.Played.Skip(plays));
        }

        [Fact]
        public void K_opens_the_menu_whose_filters_change_the_cards_and_X_or_K_closes_it()
        {
            var host = Game.Host;
            Game.Settle();
            InputAction jump = InputSystem.actions.FindAction("Jump");

            // Opening the menu frees and shows the cursor and turns off the Jump action, so keys
            // typed in the menu do not move the player.
            host.PressKey("k");
            host.RunFrame();
            Assert.Equal(CursorLockMode.None, Cursor.lockState);
            Assert.True(Cursor.visible);
            Assert.False(jump.enabled);
            Assert.True(Game.OnScreen($"{UnlockedCount} / 294 achievements unlocked"));
            Assert.True(Game.OnScreen("294 ACHIEVEMENTS"));
            Assert.True(Game.OnScreen("???"));

            Game.Click("DEATHS");
            Assert.True(Game.OnScreen("63 ACHIEVEMENTS"));
            Game.Click("UNLOCKED");
            // The expected UNLOCKED count is computed from the manager rather than fixed, since it
            // depends on earlier unlocks.
            int unlockedDeaths = AchievementManager.GetAll().Count(a => a.Category == AchievementCategory.Deaths && AchievementManager.IsUnlocked(a.Id));
            Assert.True(Game.OnScreen($"{unlockedDeaths} ACHIEVEMENTS"));
            Game.Click("LOCKED");
            Game.Click("KILLS");
            // With LOCKED and KILLS chosen, at least one card shows a progress text such as "3 /
            // 10".
            Assert.Contains(GUI.Drawn, d => System.Text.RegularExpressions.Regex.IsMatch(d.Text ?? "", @"^\d+ / \d+$"));
            Game.Click("ALL");
            Game.Click("ALL", 1);

            // Closing with X undoes the cursor and input changes straight away. The menu is gone
            // from the screen only after the next frame.
            Game.Click("X");
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            Assert.False(Cursor.visible);
            Assert.True(jump.enabled);
            host.RunFrame();
            Assert.False(Game.OnScreen("LETHAL LEGENDS"));

            host.PressKey("k");
            host.RunFrame();
            Assert.True(Game.OnScreen("LETHAL LEGENDS"));
            host.PressKey("k");
            host.RunFrame();
            Assert.False(Game.OnScreen("LETHAL LEGENDS"));
            Assert.True(jump.enabled);

            // While the player is in the terminal, K is ignored and the cursor stays locked. The
            // finally block restores the flag for later tests.
            host.LocalPlayer.inTerminalMenu = true;
            try
            {
                host.PressKey("k");
                host.RunFrame();
                Assert.False(Game.OnScreen("LETHAL LEGENDS"));
                Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
            }
            finally
            {
                host.LocalPlayer.inTerminalMenu = false;
            }
        }

        [Fact]
        public void FR_switches_the_menu_to_French_and_saves_the_language()
        {
            var host = Game.Host;
            host.PressKey("k");
            host.RunFrame();
            try
            {
                Game.Click("FR");
                Assert.True(Game.OnScreen("TA COLLECTION DE SUCCÈS"));
                Assert.True(Game.OnScreen($"{UnlockedCount} / 294 succès débloqués"));
                // The language reaches the config file only after 10.5 s of game time have passed,
                // not at the moment of the click.
                Game.Seconds(10.5f);
                Assert.Contains("Language = fr", File.ReadAllText(host.ConfigFile));
                Game.Click("EN");
                Assert.True(Game.OnScreen("YOUR ACHIEVEMENT COLLECTION"));
            }
            finally
            {
                // Closes the menu even if an assert failed.
                host.PressKey("k");
                host.RunFrame();
            }
        }

        [Fact]
        public void Wav_reader_takes_16_bit_pcm_and_32_bit_float_and_refuses_other_formats()
        {
            Game.Settle();
            string folder = Media.TempFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Sounds"));
            // Format 3 is 32-bit float: stereo with 100 frames, which must load.
            File.WriteAllBytes(Path.Combine(folder, "Sounds", "hard.wav"), Media.Wav(format: 3, channels: 2, bits: 32, frames: 100));
            // An 8-bit file, a 3-channel file and a 12-byte file without a RIFF header must each
            // be refused with its own log message.
            File.WriteAllBytes(Path.Combine(folder, "Sounds", "easy.wav"), Media.Wav(bits: 8));
            File.WriteAllBytes(Path.Combine(folder, "Sounds", "impossible.wav"), Media.Wav(channels: 3));
            File.WriteAllBytes(Path.Combine(folder, "Sounds", "ultimate.wav"), new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 });
            int lines = ManualLogSource.Lines.Count;

            // Loading reads the Sounds subfolder of the given folder. Only the log lines written
            // from here on are checked.
            AchievementSounds.Initialize(Game.Host.Plugin.Config, folder);

            string log = string.Join("\n", ManualLogSource.Lines.Skip(lines));
            Assert.Contains("Achievement audio Easy: Unsupported WAV: format=1, channels=1, bits=8", log);
            Assert.Contains("Achievement audio Impossible: Unsupported WAV", log);
            Assert.Contains("Achievement audio Ultimate: Invalid RIFF header", log);
            Assert.DoesNotContain("Achievement audio Hard", log);
            int plays = AudioSource.Played.Count;
            AchievementSounds.Play(AchievementRarity.Hard);
            AudioClip clip = AudioSource.Played.Skip(plays).Single().Clip;
            // The samples value counts frames per channel, so 100 stereo frames give 100 and not
            // 200.
            Assert.Equal((2, 100), (clip.channels, clip.samples));
        }

        [Fact]
        public void An_icon_that_does_not_decode_leaves_the_star_and_one_that_does_is_drawn()
        {
            Game.Settle();
            string folder = Media.TempFolder();
            Directory.CreateDirectory(Path.Combine(folder, "Icons"));
            // An eight-byte file that does not decode as an image: Get returns null for it, and
            // the popup keeps the star.
            File.WriteAllBytes(Path.Combine(folder, "Icons", "kill_dexter.png"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 0, 1, 2, 3 });
            AchievementIcons.Initialize(folder);
            Assert.Null(AchievementIcons.Get("kill_dexter"));

            AchievementManager.Unlock("kill_dexter");
            Game.Seconds(1f);
            Assert.True(Game.OnScreen("★"));
            // Settle lets the first popup finish before the second unlock.
            Game.Settle();
            AchievementManager.Unlock("kill_tchaikovski");
            // The icon is written and loaded after the unlock but before the popup appears, which
            // happens after more than 0.2 s. The popup therefore draws the loaded texture instead
            // of the star.
            File.WriteAllBytes(Path.Combine(folder, "Icons", "kill_tchaikovski.png"), Media.Png1x1);
            AchievementIcons.Initialize(folder);
            Texture2D icon = AchievementIcons.Get("kill_tchaikovski");
            Assert.Equal((1, 1), (icon.width, icon.height));
            Game.Seconds(1f);
            Assert.False(Game.OnScreen("★"));
            Assert.Contains(GUI.Drawn, d => d.Texture == icon);
        }
    }
}
