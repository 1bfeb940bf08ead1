// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement). No Unity runs
// here: this holds only what the game's scripts call, plus Engine.Frame, with which the host runs a frame.
// Each outward effect (a sound, an animation clip, a URL, a scene) is one line on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    /// <summary>The host's side of the player loop: the scene's objects, and one call that runs a frame.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static string PendingScene;
        /// <summary>Builds the named scene after a load, where the host has it.</summary>
        public static Action<string> BuildScene;

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var b in Behaviours().Where(b => !b.awoken)) { b.awoken = true; b.Call("Awake"); }
            foreach (var b in Behaviours().Where(b => !b.started))
                if (b.gameObject.activeInHierarchy) { b.started = true; b.Call("Start"); }
            foreach (var b in Behaviours())
                if (b.gameObject.activeInHierarchy) b.Call("Update");
            // Invoke keeps running while its object is inactive.
            foreach (var b in Objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList()) b.RunTimers();
            if (PendingScene != null)
            {
                Objects.Clear();
                Application.loadedLevelName = PendingScene;
                PendingScene = null;
                Console.WriteLine("scene " + Application.loadedLevelName + " loaded");
                BuildScene?.Invoke(Application.loadedLevelName);
            }
        }

        static List<MonoBehaviour> Behaviours() =>
            Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        /// <summary>Art is a blank placeholder, so a copy is the object's name, tag and place.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";
        public bool isStatic;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only a flag changes here, and OnEnable and OnDisable are never called, unlike Unity,
        /// which sends them when activity changes.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method on every behaviour of an active object; Unity reports a message nobody takes.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (activeInHierarchy && !components.OfType<MonoBehaviour>().Select(b => b.Call(methodName, value)).ToList().Contains(true))
                Console.WriteLine("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        // Invokes and coroutines, each due at a time on the scaled clock.
        readonly List<(float at, string method, string routineName, IEnumerator routine)> timers = new List<(float, string, string, IEnumerator)>();

        internal bool Call(string method, object arg = null)
        {
            MethodInfo m = Method(method);
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            return m != null;
        }

        public void Invoke(string methodName, float time) => timers.Add((Time.time + time, methodName, null, null));
        public void StartCoroutine(IEnumerator routine) => Step(null, routine);

        public void StartCoroutine(string methodName) =>
            Step(methodName, (IEnumerator)Method(methodName).Invoke(this, null));

        MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        public void StopCoroutine(string methodName) => timers.RemoveAll(t => t.routine != null && t.routineName == methodName);

        void Step(string routineName, IEnumerator routine)
        {
            if (routine.MoveNext())
                timers.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), null, routineName, routine));
        }

        /// <summary>
        /// Coroutines here keep stepping while their object is hidden, unlike Unity, which stops a
        /// GameObject's coroutines when it is deactivated.
        /// </summary>
        internal void RunTimers()
        {
            foreach (var t in timers.Where(t => t.at <= Time.time).OrderBy(t => t.at).ToList())
            {
                if (!timers.Remove(t)) continue; // stopped by an earlier one
                if (t.routine != null) Step(t.routineName, t.routine);
                else Call(t.method);
            }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent => parentTransform;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are searched, by exact name, unlike Unity's Transform.Find, which
        /// also accepts a path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        /// <summary>Keeps the world position and rotation, as Unity does.</summary>
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => LerpUnclamped(a, b, Math.Clamp(t, 0, 1));
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>Equal within 0.00001, as Unity's == is.</summary>
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float half = angle * MathF.PI / 360f, s = MathF.Sin(half) / axis.magnitude;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

        /// <summary>Turns forward (0, 0, 1) toward the direction, yaw about up, then pitch, with no roll.</summary>
        internal static Quaternion LookRotation(Vector3 d) =>
            AngleAxis(MathF.Atan2(d.x, d.z) * 180 / MathF.PI, Vector3.up) *
            AngleAxis(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * 180 / MathF.PI, new Vector3(1, 0, 0));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Quaternion r = q * new Quaternion(v.x, v.y, v.z, 0) * Inverse(q);
            return new Vector3(r.x, r.y, r.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    /// <summary>Kept in a plain text file, one key=value a line: PLAYERPREFS_PATH names it, else PlayerPrefs.txt here.</summary>
    public static class PlayerPrefs
    {
        static readonly string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt";
        static readonly Dictionary<string, int> values = File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        /// <summary>
        /// Every change is written to the file at once, unlike Unity, which writes preferences on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
        static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>The host sets it when the device loses or gets its network.</summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string loadedLevelName;
        public static void OpenURL(string url) => Console.WriteLine("URL opened: " + url);
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Objects.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Animation : Component
    {
        string playing;
        public bool IsPlaying(string clip) => playing == clip;
        public void Stop(string clip) { if (playing == clip) playing = null; }
        public void Play(string clip)
        {
            // A clip never ends by itself here, so IsPlaying stays true until Stop or another
            // Play, unlike Unity, which stops a non-looping clip at its end.
            playing = clip;
            Console.WriteLine(name + " plays " + clip);
        }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        bool playing;
        public void PlayOneShot(AudioClip c) => Console.WriteLine("sound " + c.name + " once");

        public void Play()
        {
            playing = true;
            Console.WriteLine("sound " + clip.name + " plays");
        }

        public void Stop()
        {
            if (playing) Console.WriteLine("sound " + clip.name + " stops");
            playing = false;
        }
    }

    public class Material : Object { }
    public class MeshRenderer : Component { public Material material; }
    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class Collision { public GameObject gameObject; }
    public class Canvas : Component { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The value is stored as given, with no clamping and no onValueChanged event, unlike Unity's
    /// Slider, whose value setter clamps to its minimum and maximum and raises the event.
    /// </summary>
    public class Slider : Component { public float value; }
    public class Button : Component { }
    public class Text : Component { public string text = ""; }
    public class Image : Component { public Color color = new Color(1, 1, 1, 1); }
}
