// Stand-in for the Unity engine (not Unity's code): the frame loop, the script messages and scene
// loading, which Unity's player does. Scenes are registered by build index as code that makes
// their objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What a host needs beyond Unity's API: registering scenes, running frames, starting afresh.
    /// </summary>
    public static class Host
    {
        public const int FramesPerSecond = 60;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly Queue<(int index, SceneManagement.LoadSceneMode mode)> pendingLoads = new Queue<(int, SceneManagement.LoadSceneMode)>();
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool loading;
        internal static int frame;

        public static void RegisterScene(int buildIndex, Action build) => scenes[buildIndex] = build;

        /// <summary>
        /// Runs frames for that many seconds of real time, 60 to a second.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * FramesPerSecond); i > 0; i--) Frame();
        }

        /// <summary>
        /// Destroys every object, kept ones too, and puts time, loads and PlayerPrefs back to new.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) Object.Destroy(go);
            pendingLoads.Clear();
            PlayerPrefs.DeleteAll();
            Time.Reset();
        }

        private static void Frame()
        {
            frame++;
            Time.Advance();
            while (pendingLoads.Count > 0)
            {
                var (index, mode) = pendingLoads.Dequeue();
                Load(index, mode);
            }
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour mb in behaviours.Where(b => b.onEnabled && !b.started))
            {
                mb.started = true;
                Send(mb, "Start");
            }
            foreach (MonoBehaviour mb in behaviours.Where(b => b.started && b.onEnabled)) Send(mb, "Update");
            // An object turned on this frame has no coroutine that may resume yet, and one turned off
            // has had its coroutines stopped, so the list from the frame's start serves.
            foreach (MonoBehaviour mb in behaviours)
                foreach (Coroutine c in mb.routines.ToList())
                    if (!c.stopped && frame > c.yieldFrame && Time.now >= c.resumeAt) Step(mb, c);
        }

        private static void Load(int index, SceneManagement.LoadSceneMode mode)
        {
            if (mode == SceneManagement.LoadSceneMode.Single)
                foreach (GameObject go in roots.Where(r => !r.kept).ToList()) Object.Destroy(go);
            int first = roots.Count;
            loading = true;
            try { scenes[index](); }
            finally { loading = false; }
            foreach (GameObject go in roots.Skip(first).ToList()) if (go.activeSelf) Enable(go);
        }

        internal static IEnumerable<GameObject> Hierarchy(bool includeInactive)
        {
            foreach (GameObject root in roots.ToList())
                foreach (Transform t in root.transform.Descendants())
                    if (includeInactive || t.gameObject.activeInHierarchy) yield return t.gameObject;
        }

        private static List<MonoBehaviour> ActiveBehaviours() => Hierarchy(false).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>
        /// Awake then OnEnable for each script of an object now active, parents before children.
        /// </summary>
        internal static void Enable(GameObject go)
        {
            foreach (Transform t in go.transform.Descendants())
            {
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || !t.gameObject.activeInHierarchy) continue;
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (mb.enabled && !mb.onEnabled && !mb.destroyed && t.gameObject.activeInHierarchy) { mb.onEnabled = true; Send(mb, "OnEnable"); }
                }
            }
        }

        /// <summary>
        /// OnDisable for each enabled script of an object no longer active; its coroutines stop.
        /// </summary>
        internal static void Disable(GameObject go)
        {
            foreach (Transform t in go.transform.Descendants())
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList()) Disable(mb);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            foreach (Coroutine c in mb.routines.ToList()) mb.Stop(c);
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>
        /// Runs a coroutine to its next yield: null waits a frame, WaitForSeconds scaled game time.
        /// </summary>
        internal static void Step(MonoBehaviour owner, Coroutine c)
        {
            if (!c.routine.MoveNext())
            {
                owner.Stop(c);
                return;
            }
            c.yieldFrame = frame;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.now + wait.seconds : 0;
        }

        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        private static void Send(MonoBehaviour mb, string message)
        {
            Type type = mb.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null) return;
            try { method.Invoke(mb, null); }
            catch (TargetInvocationException e) { throw new Exception(type.Name + "." + message + " failed: " + e.InnerException.Message, e.InnerException); }
        }

        /// <summary>
        /// Unity's serializer never leaves a serialized list or [Serializable] class null.
        /// </summary>
        internal static void Deserialize(object target)
        {
            foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                Type type = field.FieldType;
                bool isList = type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>);
                bool isSerializable = type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(type) && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type);
                if (field.GetValue(target) != null || !(isList || isSerializable)) continue;
                object value = Activator.CreateInstance(type, true);
                field.SetValue(target, value);
                if (!isList) Deserialize(value);
            }
        }
    }
}
