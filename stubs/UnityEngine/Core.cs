// Stand-in for the engine's (UnityEngine) object model: objects, game objects, components,
// behaviours with Awake and coroutines, transforms, time, screen and cursor. The frame loop that
// calls Update/LateUpdate/OnGUI lives in example/, which plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates the engine's object model in memory. Game objects sit in a static list, each with a
    /// Transform as its first component, and behaviours sit in a static list. Their coroutines
    /// advance only when RunCoroutines is called. Destroying an object marks it so it compares
    /// equal to null and removes it from its owner and lists at once. Time moves only through
    /// Time.Advance.
    /// </summary>
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

    public enum FindObjectsSortMode { None, InstanceID }

    public class Object
    {
        private static int nextId = 1;
        private readonly int instanceId = nextId++;
        internal bool destroyed;

        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => instanceId;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => instanceId;

        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            obj.OnDestroyed();
        }

        /// <summary>
        /// The delay is ignored and the object is destroyed at once; the engine waits for the
        /// delay, and even without one it destroys at the end of the current frame.
        /// </summary>
        public static void Destroy(Object obj, float delay) => Destroy(obj);

        /// <summary>
        /// Does nothing here; in the engine it keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        internal virtual void OnDestroyed() => destroyed = true;

        public static T FindFirstObjectByType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => FindFirstObjectByType<T>();

        /// <summary>
        /// The sort mode is ignored, so InstanceID gives list order rather than the engine's
        /// instance ID order.
        /// </summary>
        public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Object
        {
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
                return GameObject.All.Where(g => g.activeInHierarchy).OfType<T>().ToArray();
            return GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsByType<T>(FindObjectsSortMode.None);

        public override string ToString() => name;
    }

    /// <summary>
    /// Takes one type only; the engine's attribute also has constructors for two and three types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        [ThreadStatic] internal static GameObject constructing;
        internal readonly List<Component> components = new List<Component>();
        private bool activeSelfValue = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            All.Add(this);
            AddComponentInternal(typeof(Transform));
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type type in components) AddComponent(type);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag; the engine also sends OnEnable or OnDisable to the behaviours, and
        /// deactivating stops their coroutines.
        /// </summary>
        public void SetActive(bool value) => activeSelfValue = value;
        public bool CompareTag(string tag) => this.tag == tag;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the required components first, then the component, then runs its Awake.</summary>
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            }

            Component component = AddComponentInternal(componentType);
            // Awake and OnEnable are sent here even on an inactive game object; the engine holds
            // them back until the object is active.
            if (component is MonoBehaviour behaviour)
            {
                MonoBehaviour.Live.Add(behaviour);
                behaviour.Invoke("Awake");
                behaviour.Invoke("OnEnable");
            }
            return component;
        }

        private Component AddComponentInternal(Type componentType)
        {
            GameObject previous = constructing;
            constructing = this;
            try
            {
                var component = (Component)Activator.CreateInstance(componentType, true);
                component.name = name;
                components.Add(component);
                return component;
            }
            finally
            {
                constructing = previous;
            }
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => transform.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();

        /// <summary>Calls the named method, with the argument, on every behaviour of this object that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Objects without the method are skipped silently; the engine by default logs an error
            // when no behaviour receives the message.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Invoke(methodName, value);
        }

        public static GameObject Find(string name) => All.FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        internal override void OnDestroyed()
        {
            foreach (Transform child in transform.children.ToList()) Destroy(child.gameObject);
            foreach (Component component in components.ToList()) component.OnDestroyed();
            base.OnDestroyed();
            All.Remove(this);
        }
    }

    public class Component : Object
    {
        private readonly GameObject owner;

        protected Component()
        {
            owner = GameObject.constructing ?? throw new InvalidOperationException("Components are created by GameObject.AddComponent.");
        }

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public Component GetComponent(Type type) => owner.GetComponent(type);
        public T[] GetComponents<T>() => owner.GetComponents<T>();
        public void SendMessage(string methodName, object value) => owner.SendMessage(methodName, value);
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal float waitUntil;
        internal bool done;
    }

    /// <summary>
    /// Behaviours added to a game object are kept in <see cref="Live"/>, and their coroutines run
    /// when the frame loop calls <see cref="RunCoroutines"/>. A coroutine runs to its first yield
    /// when started, as in the engine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        public static readonly List<MonoBehaviour> Live = new List<MonoBehaviour>();
        private static readonly List<Coroutine> Running = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Calls the named engine message (Awake, Update, OnGUI, OnTriggerExit, ...) if this behaviour
        /// declares it, passing the argument to a method that takes one; a returned coroutine is started.
        /// </summary>
        public void Invoke(string message, object argument = null)
        {
            // Unlike the engine's Invoke(string, float), which calls a method after a delay, a
            // second argument here is passed to the method itself.
            MethodInfo method = FindMessage(GetType(), message);
            if (method == null) return;
            object result = method.Invoke(this, method.GetParameters().Length == 1 ? new[] { argument } : null);
            if (result is IEnumerator routine) StartCoroutine(routine);
        }

        private static MethodInfo FindMessage(Type behaviourType, string message)
        {
            if (Messages.TryGetValue((behaviourType, message), out MethodInfo found)) return found;
            for (Type type = behaviourType; found == null && type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
            }
            return Messages[(behaviourType, message)] = found;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            Running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            Running.Remove(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Running.Where(c => c.stack.Contains(routine)).ToList()) StopCoroutine(c);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Running.Where(c => c.owner == this).ToList()) StopCoroutine(c);
        }

        /// <summary>Runs one frame of every coroutine whose wait is over.</summary>
        public static void RunCoroutines()
        {
            foreach (Coroutine coroutine in Running.ToList())
            {
                if (coroutine.owner == null)
                {
                    Running.Remove(coroutine);
                    continue;
                }
                if (!coroutine.done && Time.time >= coroutine.waitUntil) Step(coroutine);
            }
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.done && coroutine.stack.Count > 0)
            {
                IEnumerator top = coroutine.stack.Peek();
                if (!top.MoveNext())
                {
                    coroutine.stack.Pop();
                    continue;
                }

                switch (top.Current)
                {
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        coroutine.stack.Push(WaitFor(other));
                        continue;
                    case WaitForSeconds wait:
                        coroutine.waitUntil = Time.time + wait.seconds;
                        return;
                    default:
                        // WaitForEndOfFrame lands here and resumes on the next RunCoroutines call;
                        // the engine resumes it at the end of the same frame.
                        coroutine.waitUntil = Time.time;
                        return;
                }
            }

            coroutine.done = true;
            Running.Remove(coroutine);
        }

        private static IEnumerator WaitFor(Coroutine other)
        {
            while (!other.done) yield return null;
        }

        internal override void OnDestroyed()
        {
            if (destroyed) return;
            Invoke("OnDisable");
            Invoke("OnDestroy");
            StopAllCoroutines();
            Live.Remove(this);
            base.OnDestroyed();
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentValue;

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => parentValue;
            set => SetParent(value, true);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            parentValue?.children.Remove(this);
            parentValue = newParent;
            newParent?.children.Add(this);
            // Only world position and rotation are kept; the engine also keeps the world scale.
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }

        public Vector3 position
        {
            // The offset is scaled by the parent's own localScale only; the engine applies the
            // scale of every ancestor.
            get => parentValue == null ? localPosition : parentValue.position + parentValue.rotation * Scale(localPosition, parentValue.localScale);
            set
            {
                if (parentValue == null) { localPosition = value; return; }
                Vector3 local = Inverse(parentValue.rotation) * (value - parentValue.position);
                Vector3 s = parentValue.localScale;
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Inverse(parentValue.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;

        public new T GetComponentInParent<T>()
        {
            for (Transform t = this; t != null; t = t.parentValue)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default;
        }
        public new T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public new T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        private static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeSelf) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        private static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        private static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
    }

    /// <summary>Advanced by the frame loop through <see cref="Advance"/>.</summary>
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advanced by the frame's seconds like the other clocks; in the engine it is real elapsed
        /// time.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        public static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            unscaledTime += seconds;
            realtimeSinceStartup += seconds;
            deltaTime = seconds * timeScale;
            time += deltaTime;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here; the engine's Screen.width and height are read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine(message);
    }
}
