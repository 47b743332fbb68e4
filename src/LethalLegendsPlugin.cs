/*
 * Bootstraps the mod as a BepInEx plugin: Awake sets up storage, localization, achievements,
 * titles, icons and sounds, applies the Harmony patches and binds a key that toggles the
 * achievements menu. Each Update flushes storage every 10 seconds and follows the network session.
 * When the NetworkManager singleton stops listening, it tears down title sync and the per-player
 * displays. When a new listening manager appears, it starts title sync. Once per second it
 * attaches a PlayerTitleDisplay to each controlled player. Opening the menu disables a fixed set
 * of gameplay actions and look input and frees the cursor until CloseAchievementsMenu restores
 * them.
 */
using BepInEx;
using BepInEx.Logging;
using HarmonyLib;
using LethalLegends.Achievements;
using LethalLegends.Input;
using LethalLegends.Localization;
using LethalLegends.Patches;
using LethalLegends.Persistence;
using LethalLegends.Titles;
using LethalLegends.Tracking;
using LethalLegends.UI;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;

namespace LethalLegends
{
    [BepInPlugin("com.lethallegends.mod", "Lethal Legends", "1.0.0")]
    [BepInDependency("com.rune580.LethalCompanyInputUtils", BepInDependency.DependencyFlags.HardDependency)]
    public class LethalLegendsPlugin : BaseUnityPlugin
    {
        /// <summary>
        /// Names looked up in InputSystem.actions when the menu opens; a name that is not found is
        /// skipped.
        /// </summary>
        private static readonly string[] GameplayActions =
        {
            "Move", "Sprint", "Jump", "Crouch", "Interact",
            "ActivateItem", "ItemSecondaryUse", "ItemTertiaryUse",
            "Discard", "SwitchItem", "InspectItem",
            "Emote1", "Emote2",
            "UseUtilitySlot", "OpenMenu"
        };

        /// <summary>
        /// Static so other classes can log through the plugin; it is null until Awake assigns it.
        /// </summary>
        internal static ManualLogSource Log;
        private LethalLegendsKeybinds keybinds;
        /// <summary>
        /// Holds only the actions this code disabled, so unlocking re-enables those and leaves
        /// actions the game had disabled alone.
        /// </summary>
        private readonly List<InputAction> disabledGameplayActions = new List<InputAction>();
        /// <summary>
        /// Keyed by actualClientId; an entry is kept while its display sits on the same GameObject
        /// as that player's script.
        /// </summary>
        private readonly Dictionary<ulong, PlayerTitleDisplay> playerTitleDisplays = new Dictionary<ulong, PlayerTitleDisplay>();
        private const float TitleScanInterval = 1f;
        /// <summary>
        /// Zero makes the next Update run a scan at once, since unscaledTime is never below zero.
        /// </summary>
        private float nextTitleScanTime;
        private const float SaveInterval = 10f;
        /// <summary>
        /// Starts at zero, so the first Update flushes immediately and then every SaveInterval
        /// seconds.
        /// </summary>
        private float nextSaveTime;
        private bool achievementsMenuOpen;
        /// <summary>
        /// Local player captured when the menu opened; LateUpdate closes the menu if the current
        /// local player differs.
        /// </summary>
        private GameNetcodeStuff.PlayerControllerB menuPlayer;
        /// <summary>
        /// Look-input value from before the menu opened, put back on close.
        /// </summary>
        private bool previousDisableLookInput;
        /// <summary>
        /// Manager for which title sync was last initialized; null means no session is active.
        /// </summary>
        private Unity.Netcode.NetworkManager activeNetworkManager;

        private void Awake()
        {
            Log = Logger;
            // HideAndDontSave keeps the plugin object hidden, unsaved and out of Unity's
            // unused-asset cleanup.
            gameObject.hideFlags |= HideFlags.HideAndDontSave;
            Log.LogInfo("Lethal Legends v1.0.0 chargé !");

            // Initialize Config
            AchievementStorage.Initialize(Config);
            LocalizationManager.Initialize(Config);

            // Initialiser le moteur de succès
            AchievementManager.Initialize();
            TitleManager.Initialize(Config);

            // Initialiser le feedback du menu : petit son lors du debloquage et icones des succes
            // chargees depuis <dossier du plugin>/Icons/<achievement_id>.png.
            string pluginDirectory = Path.GetDirectoryName(Info.Location);

            // Idempotent, so the menu refreshes its icons if it is set up again without a full reload.
            AchievementIcons.Initialize(pluginDirectory);
            // Icons and sounds are both resolved relative to the plugin's own folder.
            AchievementSounds.Initialize(Config, pluginDirectory);

            // Appliquer les patchs
            SafePatchLoader.ApplyAll(new Harmony("com.lethallegends.mod"));

            keybinds = new LethalLegendsKeybinds();
            keybinds.ToggleAchievementsMenu.performed += OnToggleAchievementsMenu;
            // Routes the menu's own close action through CloseAchievementsMenu, so input and
            // cursor are restored the same way as with the key.
            AchievementMenu.OnClose = CloseAchievementsMenu;

            Log.LogInfo("InputUtils : raccourcis enregistrés !");
        }

        private void Update()
        {
            // Uses unscaled time, so a paused or slowed time scale does not delay saving.
            if (Time.unscaledTime >= this.nextSaveTime)
            {
                this.nextSaveTime = Time.unscaledTime + SaveInterval;
                AchievementStorage.Flush();
            }

            // A network session can start and end many times within a play session.
            var networkManager = Unity.Netcode.NetworkManager.Singleton;
            if (networkManager == null || !networkManager.IsListening)
            {
                if (achievementsMenuOpen)
                {
                    CloseAchievementsMenu();
                }

                // Runs only on the transition from a session to none; later frames without a
                // session skip it.
                if (this.activeNetworkManager != null)
                {
                    TitleNetworkSync.Shutdown();
                    this.activeNetworkManager = null;
                    this.playerTitleDisplays.Clear();
                    // Reset so the next session scans on its first eligible frame.
                    this.nextTitleScanTime = 0f;
                    AchievementStorage.Flush();
                }

                return;
            }

            // Comparing references detects a new session or a replaced singleton, so sync is
            // initialized once per manager instance.
            if (this.activeNetworkManager != networkManager)
            {
                TitleNetworkSync.Initialize(networkManager);
                this.activeNetworkManager = networkManager;
                Log.LogInfo("Réseau Lethal Legends initialisé !");

                // The local title is sent only if the client is already connected in the frame the
                // manager is first seen.
                if (networkManager.IsConnectedClient)
                {
                    TitleNetworkSync.SendLocalTitle();
                }
            }

            // Throttles the player scan to once per TitleScanInterval, one second.
            if (Time.unscaledTime < this.nextTitleScanTime)
            {
                return;
            }

            this.nextTitleScanTime = Time.unscaledTime + TitleScanInterval;

            if (StartOfRound.Instance == null || StartOfRound.Instance.allPlayerScripts == null)
            {
                return;
            }

            foreach (var playerScript in StartOfRound.Instance.allPlayerScripts)
            {
                if (playerScript == null)
                {
                    continue;
                }

                ulong playerId = playerScript.actualClientId;
                // Slots that are not player-controlled are skipped, and their existing dictionary
                // entries stay as they are.
                if (playerScript.isPlayerControlled)
                {
                    if (playerTitleDisplays.TryGetValue(playerId, out var playerTitleDisplay))
                    {
                        // A destroyed display compares equal to null under Unity's overloaded ==,
                        // so its entry is dropped and rebuilt below.
                        if (playerTitleDisplay != null && playerTitleDisplay.gameObject == playerScript.gameObject)
                        {
                            continue;
                        }

                        playerTitleDisplays.Remove(playerId);
                    }

                    // Reuses a component already on the player rather than adding a second one;
                    // Initialize runs in either case.
                    var titleDisplay = playerScript.GetComponent<PlayerTitleDisplay>();
                    if (titleDisplay == null)
                    {
                        titleDisplay = playerScript.gameObject.AddComponent<PlayerTitleDisplay>();
                    }
                    titleDisplay.Initialize(playerScript);
                    playerTitleDisplays[playerId] = titleDisplay;
                    Log.LogInfo($"Affichage du titre initialisé pour le joueur {playerId}");
                }
            }
        }

        private void LockGameplayInput()
        {
            disabledGameplayActions.Clear();
            // May be null, for example before a local player exists; look input is then left
            // untouched.
            this.menuPlayer = GameNetworkManager.Instance?.localPlayerController;

            if (menuPlayer != null)
            {
                this.previousDisableLookInput = menuPlayer.disableLookInput;
                menuPlayer.disableLookInput = true;
            }

            foreach (string actionName in GameplayActions)
            {
                InputAction action = InputSystem.actions?.FindAction(actionName);
                // Actions that are already disabled are not recorded, so unlocking will not enable
                // them.
                if (action != null && action.enabled)
                {
                    action.Disable();
                    disabledGameplayActions.Add(action);
                }
            }
        }

        private void UnlockGameplayInput()
        {
            foreach (var action in disabledGameplayActions)
            {
                action.Enable();
            }
            disabledGameplayActions.Clear();

            if (menuPlayer != null)
            {
                menuPlayer.disableLookInput = previousDisableLookInput;
            }

            menuPlayer = null;
        }

        /// <summary>
        /// True only for active gameplay: a local player exists, it is not in the terminal or
        /// typing in chat, and the cursor is locked and hidden.
        /// </summary>
        private bool CanOpenAchievementsMenu()
        {
            if (GameNetworkManager.Instance == null)
            {
                return false;
            }

            GameNetcodeStuff.PlayerControllerB player = GameNetworkManager.Instance.localPlayerController;
            if (player == null)
            {
                return false;
            }

            // Pas pendant l'utilisation du terminal
            if (player.inTerminalMenu)
            {
                return false;
            }

            // Pas pendant une saisie dans le chat
            if (player.isTypingChat)
            {
                return false;
            }

            // On requiert que le curseur soit gere par le jeu (un gameplay actif).
            if (Cursor.lockState != CursorLockMode.Locked)
            {
                return false;
            }

            // Pas si un autre UI standard / pause est affiché
            if (Cursor.visible)
            {
                return false;
            }

            return true;
        }

        private void OnToggleAchievementsMenu(InputAction.CallbackContext context)
        {
            // Closing through the key skips the CanOpenAchievementsMenu checks.
            if (achievementsMenuOpen)
            {
                CloseAchievementsMenu();
                return;
            }

            if (!CanOpenAchievementsMenu())
            {
                return;
            }

            achievementsMenuOpen = true;
            // Input is locked before the cursor is freed; this also captures menuPlayer, which
            // LateUpdate relies on.
            LockGameplayInput();

            // Menu de jeu (curseur visible) : liberer le curseur.
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        private void LateUpdate()
        {
            // Ticks every frame, whether or not the menu is open.
            DeathResolver.Tick();

            if (!achievementsMenuOpen)
            {
                return;
            }

            // Si le joueur local n'est plus valide (deconnexion), on ferme ;
            // sinon on garde le curseur libre meme si le jeu l'a relocke.
            if (menuPlayer == null || menuPlayer != GameNetworkManager.Instance?.localPlayerController)
            {
                CloseAchievementsMenu();
                return;
            }

            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
            // Reapplied every frame in case the game reset it while the menu is open.
            menuPlayer.disableLookInput = true;
        }

        private void CloseAchievementsMenu()
        {
            // The guard lets Update, LateUpdate, the key, OnClose and OnDestroy all call this
            // without unlocking input twice.
            if (!achievementsMenuOpen)
            {
                return;
            }

            achievementsMenuOpen = false;
            UnlockGameplayInput();
            // Always relocks and hides the cursor, rather than restoring its state from before the
            // menu opened.
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }

        private void OnGUI()
        {
            // Toujours visible, meme hors menu : les notifications de succes
            // s'affichent pendant le jeu.
            AchievementNotification.Draw();

            if (achievementsMenuOpen)
            {
                // Drawn after the notifications in the same OnGUI pass, so it is painted over
                // them.
                AchievementMenu.Draw();
            }
        }

        private void OnDestroy()
        {
            if (achievementsMenuOpen)
            {
                // Closing first re-enables the disabled gameplay actions before the plugin goes
                // away.
                CloseAchievementsMenu();
            }

            // Resolved before the final Flush, so that flush runs after any pending death is
            // handled.
            DeathResolver.ResolvePendingDeath();

            AchievementStorage.Flush();

            if (keybinds != null)
            {
                // Unsubscribing keeps the key from calling into a destroyed plugin instance.
                keybinds.ToggleAchievementsMenu.performed -= OnToggleAchievementsMenu;
            }

            // Cleared so the menu keeps no delegate pointing at this instance.
            AchievementMenu.OnClose = null;
            TitleNetworkSync.Shutdown();
            activeNetworkManager = null;
            playerTitleDisplays.Clear();
            this.nextTitleScanTime = 0f;
        }

        private void OnApplicationQuit()
        {
            // Saves on quit as well; OnDestroy also flushes, so storage may be flushed twice at
            // shutdown.
            AchievementStorage.Flush();
        }
    }
}
