// Stand-in for the Unity engine (not Unity's code): objects, components and the hierarchy, with
// only the members that the game's scripts call. Host.cs runs the frames and loads the scenes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed object reads as false and equals null, as in Unity.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        private static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// Components (or GameObjects) of active objects, in hierarchy order; inactive ones too when asked.
        /// </summary>
        public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Host.Hierarchy(includeInactive))
            {
                if (go is T self) found.Add(self);
                found.AddRange(go.components.OfType<T>());
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>
        /// Takes effect at once: OnDisable runs, then the object reads as destroyed.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb) Host.Disable(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            go.transform.SetParent(null);
            Host.roots.Remove(go);
            Host.Disable(go);
            foreach (Transform t in go.transform.Descendants())
            {
                t.gameObject.destroyed = true;
                foreach (Component comp in t.gameObject.components) comp.destroyed = true;
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : (GameObject)target;
            go.transform.root.gameObject.kept = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Fills the new component's serialized lists and classes as Unity's serializer does; outside
        /// a scene load it wakes at once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            Host.Deserialize(component);
            components.Add(component);
            if (!Host.loading && activeInHierarchy) Host.Enable(this);
            return component;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (Host.loading) return;
            if (!was && activeInHierarchy) Host.Enable(this);
            else if (was && !activeInHierarchy) Host.Disable(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Runs the routine at once up to its first yield; an inactive object starts none.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        /// <summary>
        /// Starts the behaviour's coroutine method of that name, with value as its one argument.
        /// </summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            return Begin((IEnumerator)method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }), methodName);
        }

        private Coroutine Begin(IEnumerator routine, string methodName)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { routine = routine, methodName = methodName };
            routines.Add(coroutine);
            Host.Step(this, coroutine);
            return coroutine;
        }

        /// <summary>
        /// Stops only the very enumerator that was started, not another one of the same method.
        /// </summary>
        public void StopCoroutine(IEnumerator routine) => Stop(routines.Find(c => c.routine == routine));

        public void StopCoroutine(Coroutine routine) => Stop(routine);

        /// <summary>
        /// Stops only the coroutines started by that name.
        /// </summary>
        public void StopCoroutine(string methodName) => routines.FindAll(c => c.methodName == methodName).ForEach(Stop);

        internal void Stop(Coroutine coroutine)
        {
            if (coroutine == null) return;
            coroutine.stopped = true;
            routines.Remove(coroutine);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string methodName;
        internal bool stopped;
        internal int yieldFrame;
        internal double resumeAt;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Positions add up through the parents; parent rotations and scales are not applied to children.
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        public Transform parent { get; private set; }
        public Transform root => parent == null ? this : parent.root;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Keeps the local values, as Unity's SetParent(parent, false).
        /// </summary>
        public void SetParent(Transform newParent)
        {
            if (parent != null) parent.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parent = newParent;
            if (parent != null) parent.children.Add(this);
            else if (!gameObject.destroyed) Host.roots.Add(gameObject);
        }

        internal IEnumerable<Transform> Descendants() => new[] { this }.Concat(children.ToList().SelectMany(c => c.Descendants()));
    }
}
