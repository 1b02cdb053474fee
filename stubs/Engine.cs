// Stand-in for the Unity engine (not Unity): scene objects, components, the scripts' messages and
// a player loop that the start (example/) steps frame by frame. It does what the game's scripts and
// the start call on it and no more; scenes are built in code by the start, not loaded from files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null and tests false.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        /// <summary>
        /// A destroyed object is equal to null under == here but not under Equals, unlike Unity,
        /// where Equals(null) is also true for a destroyed object.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes the object out of the scene at the end of the frame.</summary>
        public static void Destroy(Object obj) { if (obj) Engine.destroyQueue.Add(obj); }
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!live) { Debug.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Advance(co);
            return co;
        }
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, at = Engine.clock + time, rate = repeatRate });
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour mb) { Engine.behaviours.Add(mb); Engine.Sync(mb); }
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Position and rotation are stored on each object alone, so moving or turning a parent
        /// leaves its children where they are. In Unity the children move with the parent.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, localScale);

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            Engine.Refresh(gameObject);
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            double length = Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            if (length < 1e-6) return;
            rotation = Quaternion.Euler((float)(Math.Asin(-d.y / length) * 180 / Math.PI), (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI), 0);
        }
        public void Rotate(float xAngle, float yAngle, float zAngle) => rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double until;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>The player loop and scene list that the start drives.</summary>
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; public float rate; }

        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static bool building;
        static int pendingLoad = -1;
        internal static double clock;

        public static TextWriter Out = Console.Out;
        static int frameCount;
        public static int sceneIndex { get; private set; } = -1;
        public static string sceneName => sceneIndex < 0 ? "" : scenes[sceneIndex].name;
        public static bool quitRequested;
        public static IEnumerable<GameObject> roots => objects.Where(g => g.transform.parent == null);

        /// <summary>Adds a scene in build order; build makes its objects.</summary>
        public static void AddScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build); else scenes.Add((name, build));
        }
        internal static int IndexOf(string name) => scenes.FindIndex(s => s.name == name);
        internal static void RequestLoad(int index)
        {
            if (index < 0 || index >= scenes.Count) Debug.Log("Scene " + index + " couldn't be loaded because it is not in the build settings");
            else pendingLoad = index;
        }

        /// <summary>Drops the current scene's objects, builds the asked one at once and starts its scripts.</summary>
        public static void Load(int index)
        {
            // The old scene's scripts get no OnDisable or OnDestroy here, unlike Unity, which
            // sends both when a scene is replaced.
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
            pendingLoad = -1;
            sceneIndex = index;
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            RenderSettings.skybox = null;
            foreach (var root in roots.ToList()) Refresh(root);
            Out.WriteLine("Scene loaded: " + sceneName);
            StartAll();
        }

        /// <summary>Start for each active script that has not had it, and for those that these Starts enable.</summary>
        static void StartAll()
        {
            List<MonoBehaviour> todo;
            while ((todo = behaviours.Where(b => b.live && !b.started).ToList()).Count > 0)
                foreach (var b in todo) if (b.live && !b.started) { b.started = true; Send(b, "Start"); }
        }

        /// <summary>One frame: Starts, Updates, coroutines, Invokes, LateUpdates, destroys, then a scene load.</summary>
        public static void Step(float seconds)
        {
            frameCount++;
            double deltaTime = seconds * Time.timeScale;
            Input.NextFrame();
            StartAll();
            foreach (var b in behaviours.ToList()) if (b.live && b.started) Send(b, "Update");
            foreach (var co in coroutines.ToList())
                if (coroutines.Contains(co) && frameCount >= co.frame && clock + 1e-6 >= co.until) Advance(co);
            foreach (var inv in invokes.ToList())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (clock + 1e-6 < inv.at) continue;
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += inv.rate;
                MethodInfo m = inv.owner.GetType().GetMethod(inv.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (m == null) Debug.Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Run(() => m.Invoke(inv.owner, null), inv.owner.GetType().Name + "." + inv.method);
            }
            foreach (var b in behaviours.ToList()) if (b.live && b.started) Send(b, "LateUpdate");
            foreach (var o in destroyQueue.ToList()) DestroyNow(o);
            destroyQueue.Clear();
            // Time.time is the time at the start of the frame, as in Unity.
            clock += deltaTime;
            if (pendingLoad >= 0) Load(pendingLoad);
        }

        // The scripts destroy whole objects only.
        static void DestroyNow(Object o)
        {
            // Destroying a component does nothing at the end of the frame here, and a destroyed
            // object's scripts get no OnDisable or OnDestroy. Unity removes the component and
            // sends both messages.
            if (!(o is GameObject g) || g.destroyed) return;
            var all = Subtree(g).ToList();
            foreach (var d in all) { d.destroyed = true; foreach (var c in d.components) c.destroyed = true; }
            g.transform.parent = null;
            foreach (var d in all) objects.Remove(d);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static IEnumerable<GameObject> Subtree(GameObject g) =>
            new[] { g }.Concat(g.transform.children.SelectMany(t => Subtree(t.gameObject)));

        /// <summary>Brings each script below g in line with its object's state: Awake and OnEnable
        /// on becoming active, an end to its coroutines on becoming inactive.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) Sync(mb);
            foreach (var child in g.transform.children.ToList()) Refresh(child.gameObject);
        }

        internal static void Sync(MonoBehaviour mb)
        {
            if (building) return;
            bool on = !mb.destroyed && mb.gameObject.activeInHierarchy;
            if (on && !mb.live)
            {
                mb.live = true;
                if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                if (mb.live) Send(mb, "OnEnable");
            }
            else if (!on && mb.live)
            {
                // Deactivation here only stops the script's coroutines and sends no OnDisable,
                // unlike Unity.
                mb.live = false;
                coroutines.RemoveAll(co => co.owner == mb);
            }
        }

        internal static void Advance(Coroutine co)
        {
            bool more = false;
            Run(() => more = co.routine.MoveNext(), co.owner.GetType().Name + " coroutine");
            if (!more) { coroutines.Remove(co); return; }
            co.frame = frameCount + 1;
            // Any yielded value other than WaitForSeconds, including a nested Coroutine, waits
            // just one frame here. Unity waits for a nested coroutine to finish.
            co.until = co.routine.Current is WaitForSeconds w ? clock + w.seconds : 0;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var key = (mb.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
                messages[key] = m = mb.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && m.GetParameters().Length == args.Length) Run(() => m.Invoke(mb, args), mb.GetType().Name + "." + message);
        }

        /// <summary>Runs a script's code; an exception is printed as Unity's console does, and play goes on.</summary>
        public static void Run(Action action, string where)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Out.WriteLine(e.GetType().Name + ": " + e.Message + " (in " + where + ")");
            }
        }

        /// <summary>Sends a message with an argument to every active script on g.</summary>
        static void SendMessage(GameObject g, string message, object arg)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList()) if (mb.live) Send(mb, message, arg);
        }

        /// <summary>The physics trigger: a meets the trigger of b.</summary>
        public static void Trigger(GameObject a, GameObject b)
        {
            // The message reaches both objects whatever colliders or rigidbodies they have, and
            // the collider passed is null when the other object has none. Unity only reports a
            // trigger between colliders where one is a trigger and a rigidbody is involved.
            SendMessage(a, "OnTriggerEnter", b.GetComponent<Collider>());
            SendMessage(b, "OnTriggerEnter", a.GetComponent<Collider>());
        }

        /// <summary>The physics collision of a and b.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendMessage(a, "OnCollisionEnter", new Collision(b));
            SendMessage(b, "OnCollisionEnter", new Collision(a));
        }

        /// <summary>The editor's gizmo pass.</summary>
        public static void DrawGizmos()
        {
            foreach (var mb in behaviours.ToList()) if (mb.live) Send(mb, "OnDrawGizmos");
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(Engine.IndexOf(sceneName));
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.sceneIndex, name = Engine.sceneName };
    }
}

// Named in the scripts' using lines only; one type each makes the namespaces exist.
namespace UnityEngine.AI { public class NavMeshAgent : Behaviour { } }
namespace UnityEngine.EventSystems { public class EventSystem : Behaviour { } }
