// Stand-in for the Unity engine, which does not run here: the scene's objects, their components and
// the frame loop that sends the scripts their messages. Only what the game's scripts and the player call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.Clone(map);
            // Fields that point inside the copied objects now point at the copies.
            foreach (Object clone in map.Values)
                for (Type type = clone.GetType(); type != typeof(object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(clone) is Object value && map.TryGetValue(value, out Object mapped))
                            field.SetValue(clone, mapped);
            copy.name = source.name + "(Clone)";
            copy.transform.parent = null;
            Engine.roots.Add(copy);
            copy.transform.localPosition = position;
            copy.transform.rotation = rotation;
            return (T)map[original];
        }

        /// <summary>Takes the object and its children out of the scene.</summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
                gameObject.transform.Detach();
        }

        /// <summary>The components of type T on objects active in the hierarchy.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active(Engine.roots).SelectMany(g => g.components.OfType<T>()).ToArray();

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.roots.Add(this);
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null ? Engine.roots.Contains(this) : transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                Engine.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => Engine.Active(new[] { this }).SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>Calls the method of that name, private ones included, on every script of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy)
                foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                    Engine.Call(behaviour, methodName, value);
        }

        public static GameObject Find(string name) => Engine.Active(Engine.roots).FirstOrDefault(g => g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active(Engine.roots).Where(g => g.tag == tag).ToArray();

        internal GameObject Clone(Dictionary<Object, Object> map)
        {
            var copy = (GameObject)Copy();
            map[this] = copy;
            copy.components = components.Select(component =>
            {
                var clone = (Component)component.Copy();
                map[component] = clone;
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.awoken = behaviour.started = false;
                    Engine.behaviours.Add(behaviour);
                }
                return clone;
            }).ToList();
            ((Transform)map[transform]).children = transform.children.Select(child => (Transform)map[child.gameObject.Clone(map).transform]).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.components.OfType<T>().ToArray();
    }

    /// <summary>The world position is the parent's plus localPosition; there is no scale, and rotation is only kept.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent { get; internal set; }
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>Keeps the world position.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            Detach();
            parent = newParent;
            if (newParent == null)
                Engine.roots.Add(gameObject);
            else
                newParent.children.Add(this);
            position = world;
        }

        internal void Detach()
        {
            if (parent == null)
                Engine.roots.Remove(gameObject);
            else
                parent.children.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine to its first yield now, and on from there when its wait is over.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>
    /// The engine's player loop, driven by the player program: it holds the scene and runs its frames.
    /// Not a Unity type.
    /// </summary>
    public static class Engine
    {
        /// <summary>Seconds a frame, and the physics step of AddForce.</summary>
        public const float step = 0.02f;
        internal static int frames;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        /// <summary>Empties the scene for a new one.</summary>
        public static void Reset()
        {
            roots.Clear();
            behaviours.Clear();
            routines.Clear();
            frames = 0;
        }

        /// <summary>
        /// One frame: Awake, then Start, for scripts active in the hierarchy that have not had them, then
        /// Update, the coroutines whose time has come, and OnGUI.
        /// </summary>
        public static void Frame()
        {
            frames++;
            List<MonoBehaviour> live = behaviours.Where(b => b.gameObject.activeInHierarchy).ToList();
            Send(live, "Awake", b => !b.awoken && (b.awoken = true));
            Send(live, "Start", b => !b.started && (b.started = true));
            Send(live, "Update", b => b.started);
            foreach (Routine routine in routines.ToList())
                if (!routine.owner.gameObject.activeInHierarchy || Time.time >= routine.resumeAt && !Step(routine))
                    routines.Remove(routine);
            Send(live, "OnGUI", b => b.started);
        }

        static void Send(List<MonoBehaviour> live, string message, Func<MonoBehaviour, bool> due)
        {
            foreach (MonoBehaviour behaviour in live)
                if (behaviour.gameObject.activeInHierarchy && due(behaviour))
                    Call(behaviour, message);
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { owner = owner, body = body };
            if (Step(routine))
                routines.Add(routine);
        }

        static bool Step(Routine routine)
        {
            if (!Guard(routine.body.MoveNext))
                return false;
            // The frame nearest its time, and never this one.
            routine.resumeAt = Time.time + (routine.body.Current is WaitForSeconds wait ? Math.Max(wait.seconds, step) : step) - step / 2f;
            return true;
        }

        /// <summary>Calls the script's method of that name, if it has one, as Unity does: by name, private ones included.</summary>
        internal static void Call(MonoBehaviour behaviour, string name, object value = null)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out MethodInfo method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                Guard(() => method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : new[] { value }) == null);
        }

        /// <summary>Like Unity, an exception in a script is logged and the frame goes on.</summary>
        static bool Guard(Func<bool> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                Debug.Log(e is TargetInvocationException ? e.InnerException : e);
                return false;
            }
        }

        /// <summary>The objects active in the hierarchy, depth first, from the given ones.</summary>
        internal static IEnumerable<GameObject> Active(IEnumerable<GameObject> from)
        {
            foreach (GameObject gameObject in from.ToList())
                if (gameObject.activeInHierarchy)
                {
                    yield return gameObject;
                    foreach (GameObject child in Active(gameObject.transform.children.Select(c => c.gameObject)))
                        yield return child;
                }
        }
    }
}
