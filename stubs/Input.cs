// Stand-in for the engine's input system (UnityEngine.InputSystem) and for the input-binding
// library (LethalCompanyInputUtils.Api). A key press given to Keyboard.Press performs every enabled
// action bound to that key; InputSystem.actions holds the game's own actions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.InputSystem;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        internal static readonly List<InputAction> All = new List<InputAction>();

        public InputAction(string name = null, string binding = null)
        {
            this.name = name ?? "";
            bindingPath = binding;
            All.Add(this);
        }

        public string name { get; }
        public string bindingPath { get; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> performed;

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;

        internal void Perform()
        {
            if (enabled) performed?.Invoke(new CallbackContext(this));
        }

        public readonly struct CallbackContext
        {
            public CallbackContext(InputAction action) { this.action = action; }
            public InputAction action { get; }
            /// <summary>
            /// Fixed at true in this stub; in Unity it is true only while the context's phase is
            /// Performed.
            /// </summary>
            public bool performed => true;
        }
    }

    public class InputActionAsset
    {
        private readonly List<InputAction> actions = new List<InputAction>();
        public void Add(InputAction action) => actions.Add(action);
        /// <summary>
        /// Matches the action name alone, ignoring case; Unity's FindAction also accepts a
        /// map-qualified name such as map/action, and an action id.
        /// </summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
            => actions.FirstOrDefault(a => string.Equals(a.name, actionNameOrId, StringComparison.OrdinalIgnoreCase))
               ?? (throwIfNotFound ? throw new ArgumentException("No action " + actionNameOrId) : null);
    }

    public static class InputSystem
    {
        private static readonly string[] GameActions =
        {
            "Move", "Look", "Sprint", "Jump", "Crouch", "Interact", "ActivateItem", "ItemSecondaryUse",
            "ItemTertiaryUse", "Discard", "SwitchItem", "InspectItem", "Emote1", "Emote2", "UseUtilitySlot",
            "OpenMenu", "PingScan", "OpenChat"
        };

        /// <summary>The game's input actions, all enabled at start.</summary>
        public static InputActionAsset actions { get; set; } = CreateGameActions();

        private static InputActionAsset CreateGameActions()
        {
            var asset = new InputActionAsset();
            foreach (string name in GameActions)
            {
                var action = new InputAction(name);
                action.Enable();
                asset.Add(action);
            }
            return asset;
        }
    }

    public static class Keyboard
    {
        /// <summary>Presses a key ("k"): every enabled action bound to &lt;Keyboard&gt;/k is performed.</summary>
        public static void Press(string key)
        {
            string path = "<Keyboard>/" + key.ToLowerInvariant();
            foreach (InputAction action in InputAction.All.Where(a => string.Equals(a.bindingPath, path, StringComparison.OrdinalIgnoreCase)).ToList())
                action.Perform();
        }
    }
}

namespace LethalCompanyInputUtils.Api
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InputActionAttribute : Attribute
    {
        public InputActionAttribute(string kbmPath) { KbmPath = kbmPath; }
        public string KbmPath { get; }
        public string Name { get; set; }
    }

    /// <summary>Creates and enables one action per [InputAction] property, bound to its keyboard path.</summary>
    public abstract class LcInputActions
    {
        protected LcInputActions()
        {
            foreach (PropertyInfo property in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                var attribute = property.GetCustomAttribute<InputActionAttribute>();
                if (attribute == null || property.PropertyType != typeof(InputAction)) continue;
                var action = new InputAction(property.Name, attribute.KbmPath);
                action.Enable();
                property.SetValue(this, action);
            }
        }
    }
}
