// Stand-in for the Unity engine (not Unity's code): values, time, settings storage and the
// components that the scripts use. Nothing is drawn or heard: sprites, clips and models are
// blank placeholders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => a.Equals(b);
        public static bool operator !=(Vector3 a, Vector3 b) => !a.Equals(b);
        /// <summary>Exact comparison, as Unity's Equals.</summary>
        public override bool Equals(object other) => other is Vector3 v && x == v.x && y == v.y && z == v.z;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        /// <summary>t is clamped to 0..1; as in Unity, t of 1 gives a + (b - a), which can miss b by rounding.</summary>
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            float distance = Distance(current, target);
            return distance <= maxDistanceDelta || distance == 0 ? target : current + (target - current) * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0, 1);
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    /// <summary>
    /// Game time: each frame is 1/60 s times timeScale, so a scale of 0 holds time and deltaTime at 0.
    /// </summary>
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static float fixedDeltaTime => 0.02f;

        internal static void Advance()
        {
            deltaTime = timeScale / Host.FramesPerSecond;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            timeScale = 1;
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        /// <summary>max is exclusive.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Kept in memory for the run; a missing key reads as the default given, else 0 or "".
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    /// <summary>
    /// Quit raises quitting, which the host ends on; an address to open is logged, since there is no browser.
    /// </summary>
    public static class Application
    {
        public static event Action quitting;
        public static string identifier => "com.example.fpsweapons";
        public static void Quit() => quitting?.Invoke();
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }
    public class Collider : Behaviour { }
    public class Camera : Behaviour { public int cullingMask = -1; }

    /// <summary>
    /// Plays nothing; keeps what is playing, and logs each clip that Play starts.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        public bool isPlaying { get; private set; }
        public void Play()
        {
            isPlaying = clip;
            Debug.Log(name + " plays " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : "") + " at volume " + volume);
        }
        public void PlayOneShot(AudioClip oneShot, float volumeScale) => isPlaying = oneShot;
        public void Stop() => isPlaying = false;
    }

    /// <summary>
    /// Holds the parameters and logs each change; there are no animations to run.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public bool GetBool(string parameter) => bools.TryGetValue(parameter, out bool value) && value;
        public void SetBool(string parameter, bool value)
        {
            bools[parameter] = value;
            Debug.Log(name + " animator: " + parameter + " = " + value);
        }
        public void SetTrigger(string parameter) => Debug.Log(name + " animator: " + parameter);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1;
    }
    public class Slider : Behaviour { public float value { get; set; } }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// A load takes effect at the start of the next frame, in the order asked; Single first destroys
    /// every object not kept by DontDestroyOnLoad.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single) => Host.pendingLoads.Enqueue((sceneBuildIndex, mode));
    }
}
