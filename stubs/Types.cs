// Stand-in for the Unity engine (not Unity): the value types, static services and components that
// the game's scripts use, each doing the plain work its callers need in a console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        /// <summary>
        /// Components must be exactly equal here, whereas Unity's == counts vectors whose
        /// difference is shorter than about 1e-5 as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && v == this;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => "(" + string.Join(", ", new[] { x, y, z }.Select(f => f.ToString("0.##", CultureInfo.InvariantCulture))) + ")";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        /// <summary>Degrees, applied as Unity does: z, then x, then y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion Axis(float deg, int axis)
            {
                double h = deg * Math.PI / 360;
                float s = (float)Math.Sin(h), c = (float)Math.Cos(h);
                return new Quaternion(axis == 0 ? s : 0, axis == 1 ? s : 0, axis == 2 ? s : 0, c);
            }
            return Axis(y, 1) * Axis(x, 0) * Axis(z, 2);
        }

        public Vector3 eulerAngles
        {
            get
            {
                double r12 = 2 * (y * z - w * x), r02 = 2 * (x * z + w * y), r22 = 1 - 2 * (x * x + y * y);
                double r10 = 2 * (x * y + w * z), r11 = 1 - 2 * (x * x + z * z);
                // Angles are rounded to three decimals and a negative zero is reported as 0 here;
                // Unity's eulerAngles does no such rounding.
                float Deg(double rad) { double d = Math.Round(rad * 180 / Math.PI, 3) % 360; return (float)(d < 0 ? d + 360 : d == 0 ? 0 : d); }
                return new Vector3(Deg(Math.Asin(Math.Clamp(-r12, -1, 1))), Deg(Math.Atan2(r02, r22)), Deg(Math.Atan2(r10, r11)));
            }
        }
    }

    public struct Matrix4x4
    {
        Vector3 position, scale;
        Quaternion rotation;
        bool set;

        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4 { position = pos, rotation = q, scale = s, set = true };

        public Vector3 MultiplyPoint(Vector3 p)
        {
            // A default matrix returns the point unchanged here and its lossyScale gives one,
            // while Unity's default Matrix4x4 is all zeros; Matrix4x4.identity is the one that
            // leaves points alone.
            if (!set) return p;
            var v = new Quaternion(p.x * scale.x, p.y * scale.y, p.z * scale.z, 0);
            var conj = new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
            var r = rotation * v * conj;
            return new Vector3(r.x, r.y, r.z) + position;
        }
        public Vector3 lossyScale => set ? scale : Vector3.one;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0}, {1}, {2}, {3})", r, g, b, a);
    }

    public enum KeyCode { Escape, R }

    public enum RuntimePlatform { LinuxPlayer, OSXPlayer, IPhonePlayer }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type requiredComponent) { } }

    /// <summary>Saved keys, kept in memory for the life of the process.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>(StringComparer.Ordinal);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
        /// <summary>Every key with its value, for the start's prefs command.</summary>
        public static IEnumerable<KeyValuePair<string, int>> entries => ints.ToList();
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input
    {
        static HashSet<KeyCode> queued = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        /// <summary>A key press: down in the next frame, up in the one after.</summary>
        public static void Press(KeyCode key) => queued.Add(key);
        internal static void NextFrame() { up = down; down = queued; queued = new HashSet<KeyCode>(); }
    }

    public static class Application
    {
        /// <summary>
        /// Always LinuxPlayer here, unlike Unity, which reports the platform the player is running
        /// on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static int loadedLevel => Engine.sceneIndex;
        public static void LoadLevel(int index) => SceneManagement.SceneManager.LoadScene(index);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
        /// <summary>
        /// Prints the address instead of opening it, and Quit below only sets a flag rather than
        /// ending the process.
        /// </summary>
        public static void OpenURL(string url) => Engine.Out.WriteLine("OpenURL: " + url);
        public static void Quit() { Engine.Out.WriteLine("Application.Quit"); Engine.quitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Out.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => min >= max ? min : random.Next(min, max);
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Gizmos
    {
        public static Matrix4x4 matrix;
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) =>
            Engine.Out.WriteLine("Gizmos.DrawCube at " + matrix.MultiplyPoint(center) + " size " + size + " scale " + matrix.lossyScale + " color " + color);
    }

    public class Material : Object { public int renderQueue = 2000; }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        public Material sharedMaterial => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
    }

    public class Skybox : Behaviour { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        /// <summary>
        /// Plays nothing here, unlike Unity, which plays the clip once.
        /// </summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public class Collider : Component { }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
    }

    public class Rigidbody : Component { public bool isKinematic; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop(bool withChildren) => isPlaying = false;
    }
}
