using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BepInEx;
using GameNetcodeStuff;
using Unity.Netcode;
using UnityEngine;
using UnityEngine.InputSystem;

namespace LethalLegends.Example
{
    /// <summary>
    /// The loader's and the engine's part: points the config folder, creates the plug-in on a game
    /// object as the loader does, sets up a hosted game with one local player, and runs frames
    /// (Update, coroutines, LateUpdate, then OnGUI once per event, each event after a layout event).
    /// </summary>
    public sealed class GameHost
    {
        public const float FrameTime = 1f / 60f;

        private readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private Vector2? queuedClick;

        public GameObject PluginObject { get; private set; }
        public LethalLegendsPlugin Plugin { get; private set; }
        public NetworkManager Network { get; private set; }
        public StartOfRound Round => StartOfRound.Instance;
        public TimeOfDay TimeOfDay { get; private set; }
        public Terminal Terminal { get; private set; }
        public PlayerControllerB LocalPlayer { get; private set; }
        public Camera Camera { get; private set; }

        /// <summary>The plug-in's config file.</summary>
        public string ConfigFile => Plugin.Config.ConfigFilePath;

        public static GameHost Start(string configFolder)
        {
            var host = new GameHost();
            host.Load(configFolder);
            host.SetUpGame();
            return host;
        }

        /// <summary>The loader: the config folder is set, then the plug-in is added to a game object (its Awake runs).</summary>
        private void Load(string configFolder)
        {
            Paths.ConfigPath = Path.GetFullPath(configFolder);
            ES3.SaveFolder = Path.Combine(Paths.ConfigPath, "saves");
            PluginObject = new GameObject("BepInEx_Manager");
            Plugin = PluginObject.AddComponent<LethalLegendsPlugin>();
        }

        /// <summary>The game: a hosted session with four player slots, the first one the local player's.</summary>
        private void SetUpGame()
        {
            var networkObject = new GameObject("NetworkManager");
            Network = networkObject.AddComponent<NetworkManager>();
            new GameObject("GameNetworkManager").AddComponent<GameNetworkManager>();

            var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
            Camera = cameraObject.AddComponent<Camera>();

            var environment = new GameObject("Environment");
            environment.AddComponent<RoundManager>();
            TimeOfDay = environment.AddComponent<TimeOfDay>();
            Terminal = new GameObject("Terminal").AddComponent<Terminal>();
            var round = new GameObject("StartOfRound").AddComponent<StartOfRound>();
            Network.Spawn(round.gameObject.AddComponent<NetworkObject>());
            Network.Spawn(environment.AddComponent<NetworkObject>());
            Network.Spawn(Terminal.gameObject.AddComponent<NetworkObject>());

            var players = new PlayerControllerB[4];
            for (int i = 0; i < players.Length; i++)
            {
                var playerObject = new GameObject("Player" + i) { tag = "Player" };
                playerObject.AddComponent<Collider>();
                var networkPlayer = playerObject.AddComponent<NetworkObject>();
                players[i] = playerObject.AddComponent<PlayerControllerB>();
                players[i].playerClientId = (ulong)i;
                players[i].actualClientId = (ulong)i;
                players[i].isPlayerControlled = i == 0;
                players[i].playerUsername = "Player #" + i;
                players[i].playerBodyAnimator = playerObject.AddComponent<Animator>();
                players[i].gameplayCamera = i == 0 ? Camera : null;
                Network.Spawn(networkPlayer);
                networkPlayer.OwnerClientId = (ulong)i;
            }

            LocalPlayer = players[0];
            cameraObject.transform.SetParent(LocalPlayer.transform, false);
            cameraObject.transform.localPosition = new Vector3(0f, 2.4f, 0f);
            Round.allPlayerScripts = players;
            Round.livingPlayers = 1;

            // The ship: its transform, and its bounds, a box around the players' starting point.
            var ship = new GameObject("HangarShip");
            Round.elevatorTransform = ship.transform;
            var bounds = new GameObject("ShipBounds").AddComponent<BoxCollider>();
            bounds.transform.SetParent(ship.transform, false);
            bounds.center = new Vector3(0f, 3f, 0f);
            bounds.size = new Vector3(12f, 6f, 24f);
            Round.shipBounds = bounds;
            GameNetworkManager.Instance.localPlayerController = LocalPlayer;

            Network.StartHost();
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        /// <summary>One frame: time advances, Start then Update, coroutines, LateUpdate, then OnGUI per event, each event after a layout event.</summary>
        public void RunFrame()
        {
            Time.Advance(FrameTime);
            foreach (MonoBehaviour behaviour in Active())
            {
                if (started.Add(behaviour)) behaviour.Invoke("Start");
            }
            foreach (MonoBehaviour behaviour in Active()) behaviour.Invoke("Update");
            MonoBehaviour.RunCoroutines();
            foreach (MonoBehaviour behaviour in Active()) behaviour.Invoke("LateUpdate");

            if (queuedClick.HasValue)
            {
                SendGuiEvent(new Event { type = EventType.Layout });
                SendGuiEvent(new Event { type = EventType.MouseDown, mousePosition = queuedClick.Value });
                queuedClick = null;
            }
            SendGuiEvent(new Event { type = EventType.Layout });
            SendGuiEvent(new Event { type = EventType.Repaint });
        }

        public void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) RunFrame();
        }

        private static List<MonoBehaviour> Active()
            => MonoBehaviour.Live.Where(b => b != null && b.isActiveAndEnabled).ToList();

        private static void SendGuiEvent(Event e)
        {
            GUI.BeginEvent(e);
            foreach (MonoBehaviour behaviour in Active()) behaviour.Invoke("OnGUI");
        }

        /// <summary>A key pressed on the keyboard.</summary>
        public void PressKey(string key) => Keyboard.Press(key);

        /// <summary>A click at a screen point, sent on the next frame.</summary>
        public void Click(float x, float y) => queuedClick = new Vector2(x, y);

        /// <summary>Clicks the centre of a text drawn on the last repaint (the first one, or the given occurrence in drawing order).</summary>
        public bool ClickText(string text, int occurrence = 0)
        {
            GUIDrawn drawn = GUI.Drawn.Where(d => d.Text == text).Skip(occurrence).FirstOrDefault();
            if (drawn == null) return false;
            Click(drawn.ScreenRect.center.x, drawn.ScreenRect.center.y);
            return true;
        }

        /// <summary>The texts drawn on the last repainted frame, one line each with its position.</summary>
        public List<string> Screen()
            => GUI.Drawn.Where(d => !string.IsNullOrEmpty(d.Text)).Select(d => $"{d.ScreenRect.x:0},{d.ScreenRect.y:0}  {d.Text}").Distinct().ToList();

        /// <summary>The game quits: OnApplicationQuit, then the plug-in's object is destroyed.</summary>
        public void Quit()
        {
            foreach (MonoBehaviour behaviour in MonoBehaviour.Live.ToList()) behaviour.Invoke("OnApplicationQuit");
            UnityEngine.Object.Destroy(PluginObject);
        }
    }
}
