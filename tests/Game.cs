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

        /// <summary>Clicks a text on the screen (the first one, or the given occurrence) and runs the frame that takes the click.</summary>
        public static void Click(string text, int occurrence = 0)
        {
            Assert.True(Host.ClickText(text, occurrence), text + " is not on the screen");
            Host.RunFrame();
        }
    }
}

namespace LethalLegends.Tests
{
    using GameNetcodeStuff;
    using LethalLegends.Achievements;

    /// <summary>Game state that the tests set up as the game would have it.</summary>
    public static class World
    {
        public static PlayerControllerB Local => Game.Host.LocalPlayer;

        /// <summary>The player is alive again, as after the end of a round.</summary>
        public static void Revive(PlayerControllerB player)
        {
            if (!player.isPlayerDead) return;
            player.isPlayerDead = false;
            player.isPlayerControlled = true;
            player.health = 100;
            player.causeOfDeath = CauseOfDeath.Unknown;
            Game.Host.Round.livingPlayers++;
        }

        public static T Spawn<T>(string name = null) where T : UnityEngine.Component
        {
            var gameObject = new UnityEngine.GameObject(name ?? typeof(T).Name);
            var networkObject = gameObject.AddComponent<Unity.Netcode.NetworkObject>();
            T component = gameObject.AddComponent<T>();
            Game.Host.Network.Spawn(networkObject);
            return component;
        }

        public static GrabbableObject Scrap(string itemName, int value, string assetName = null)
        {
            GrabbableObject item = Spawn<GrabbableObject>(itemName);
            item.itemProperties = new Item { itemName = itemName, name = assetName ?? itemName, isScrap = true };
            item.scrapValue = value;
            return item;
        }

        /// <summary>The local player is back in the ship room, out of the facility.</summary>
        public static void BackInShip()
        {
            Local.isInsideFactory = false;
            Local.isInHangarShipRoom = Local.isInElevator = true;
            Local.transform.position = UnityEngine.Vector3.zero;
        }

        /// <summary>The ship lands on the moon and its doors open.</summary>
        public static void BeginDay(string planet = "41 Experimentation", LevelWeatherType weather = LevelWeatherType.None, int levelID = 0)
        {
            var round = Game.Host.Round;
            round.currentLevel = new SelectableLevel { PlanetName = planet, levelID = levelID, currentWeather = weather, planetHasTime = planet != "71 Gordion" };
            Game.Host.TimeOfDay.currentLevelWeather = weather;
            round.StartCoroutine(round.openingDoorsSequence());
            Game.Host.RunFrame();
        }

        /// <summary>The ship leaves, the day ends, and the ship is ready to land again.</summary>
        public static void EndDay()
        {
            var round = Game.Host.Round;
            round.ShipLeave();
            round.StartCoroutine(round.EndOfGame());
            Game.Host.RunFrame();
            round.SetShipReadyToLand();
            Game.Host.RunFrame();
        }

        /// <summary>The host leaves and loads the save again: the round is destroyed and a new one starts.</summary>
        public static void ReloadSave()
        {
            StartOfRound old = Game.Host.Round;
            UnityEngine.Object.Destroy(old.gameObject);
            var round = new UnityEngine.GameObject("StartOfRound").AddComponent<StartOfRound>();
            Game.Host.Network.Spawn(round.gameObject.AddComponent<Unity.Netcode.NetworkObject>());
            round.allPlayerScripts = old.allPlayerScripts;
            round.livingPlayers = old.livingPlayers;
            Game.Host.RunFrame();
        }

        public static long Counter(string key) => AchievementProgressManager.GetCounter(key);

        public static bool Unlocked(string id) => AchievementManager.IsUnlocked(id);
    }
}
