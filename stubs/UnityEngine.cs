// Stand-in for the Unity engine (UnityEngine with UnityEngine.UI, UnityEngine.SceneManagement and
// UnityEngine.SocialPlatforms). It is not the engine: nothing is drawn. It holds only the members the
// scripts call, and Engine, the frame loop that the start program in play/ drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SkiaSharp;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    /// <summary>
    /// identity is the all-zero default struct in this stub, unlike Unity, whose identity is (0, 0,
    /// 0, 1).
    /// </summary>
    public struct Quaternion { public static Quaternion identity => default; }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum KeyCode { Escape }
    public enum TextureFormat { RGB24 }

    public class Object
    {
        public string name;

        /// <summary>Clones the prefab with its children and components; references inside it point at the clone's own parts.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = original.Copy(map, null);
            copy.transform.position = position;
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    object v = f.GetValue(c);
                    if (v is Array a)
                    {
                        v = a = (Array)a.Clone();
                        for (int i = 0; i < a.Length; i++) a.SetValue(Map(map, a.GetValue(i)), i);
                    }
                    f.SetValue(c, Map(map, v));
                }
            return copy;
        }

        static object Map(Dictionary<object, object> map, object v) => v != null && map.TryGetValue(v, out object m) ? m : v;

        /// <summary>A GameObject goes at the end of the frame; nothing else holds engine memory here.</summary>
        public static void Destroy(Object obj)
        {
            // Destroy on a component does nothing in this stub, unlike Unity, which removes that
            // component from its object.
            if (obj is GameObject g) Engine.dying.Add(g);
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.scene.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// SetActive only flips the flag in this stub, unlike Unity, which also calls OnEnable or
        /// OnDisable on the object's scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T AddComponent<T>() where T : Component, new()
        {
            // Awake and OnEnable are never called in this stub, unlike Unity, which calls them
            // during AddComponent; scripts here first run in Start.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
        public GameObject gameObject => this;
        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal GameObject Copy(Dictionary<object, object> map, Transform parent)
        {
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            foreach (Component c in components)
            {
                var k = (Component)c.MemberwiseCopy();
                k.gameObject = copy;
                copy.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in transform.children) child.gameObject.Copy(map, copy.transform);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c) return c;
            return default;
        }
        internal object MemberwiseCopy() => MemberwiseClone();
    }

    /// <summary>No rotation or scale: an object's position is its parent's plus its own.</summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>Runs the routine to its first yield; the frame loop resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    /// <summary>
    /// The host's side, which Unity itself plays: the open scene's objects and the frame loop. Each frame runs
    /// Start for new behaviours, Update, the coroutines, the 2D triggers and the visibility check, then at its
    /// end the WaitForEndOfFrame coroutines, the destroys and a scene load.
    /// </summary>
    public static class Engine
    {
        /// <summary>The camera sees down to y = -5; below this an object is out of view.</summary>
        const float ViewBottom = -6f;
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static readonly List<GameObject> scene = new List<GameObject>();
        /// <summary>The scenes of the build, by name: each builds its objects.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string loaded;
        internal static string loading;
        internal static readonly List<GameObject> dying = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static KeyCode? down;
        static KeyCode? typed;
        static double time;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public bool endOfFrame;
        }

        /// <summary>The key counts as pressed during the next frame.</summary>
        public static void Press(KeyCode key) => typed = key;

        /// <summary>Takes an object and its children out of the scene, to be kept as a prefab.</summary>
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject g in Tree(root).ToList()) scene.Remove(g);
            return root;
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            down = typed;
            typed = null;
            routines.RemoveAll(r => !scene.Contains(r.owner.gameObject));
            StartNew();
            foreach (GameObject g in Live()) Send(g, "Update");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && !r.endOfFrame && time >= r.until) Resume(r);
            Triggers();
            foreach (GameObject g in Live())
                if (g.transform.position.y < ViewBottom) Send(g, "OnBecameInvisible");
            foreach (Routine r in routines.ToList())
                if (routines.Contains(r) && r.endOfFrame) Resume(r);
            foreach (GameObject g in dying.SelectMany(Tree).ToList()) Remove(g);
            dying.Clear();
            if (loading != null)
            {
                List<GameObject> keep = scene.Where(g => g.kept).SelectMany(Tree).ToList();
                foreach (GameObject g in scene.Where(g => !keep.Contains(g)).ToList()) Remove(g);
                touching.Clear();
                loaded = loading;
                loading = null;
                scenes[loaded]();
            }
            StartNew();
        }

        static void Remove(GameObject g)
        {
            if (scene.Remove(g)) Send(g, "OnDestroy");
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            try
            {
                if (!r.body.MoveNext()) return;
            }
            catch (Exception e)
            {
                Console.WriteLine("[unity] coroutine stopped: " + e.Message);
                return;
            }
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.until = time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
        static List<GameObject> Live() => scene.Where(g => g.activeInHierarchy).ToList();
        static IEnumerable<MonoBehaviour> Scripts(GameObject g) => g.components.OfType<MonoBehaviour>().ToList();
        static void Call(MonoBehaviour m, string message, object[] args) => m.GetType().GetMethod(message, Members)?.Invoke(m, args);
        static void Send(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour m in Scripts(g)) Call(m, message, args);
        }

        static void StartNew()
        {
            foreach (GameObject g in Live())
                foreach (MonoBehaviour m in Scripts(g).Where(m => !m.started))
                {
                    m.started = true;
                    Call(m, "Start", null);
                }
        }

        /// <summary>OnTriggerEnter2D goes to both objects when two enabled colliders begin to overlap.</summary>
        static void Triggers()
        {
            List<Collider2D> all = Live().SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                    if (all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            foreach ((Collider2D a, Collider2D b) in now.Except(touching).ToList())
                if (a.enabled && b.enabled)
                {
                    Send(a.gameObject, "OnTriggerEnter2D", b);
                    Send(b.gameObject, "OnTriggerEnter2D", a);
                }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.scene.FirstOrDefault(g => g.tag == "MainCamera" && g.activeInHierarchy)?.GetComponent<Camera>();
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color32 color = new Color32(255, 255, 255, 255);
    }

    /// <summary>Keeps what it was last set to, as the state the animation would go to.</summary>
    public class Animator : Behaviour
    {
        public string state;
        public void SetBool(string name, bool value) => state = name + "=" + value;
        public void SetTrigger(string name) => state = name;
    }

    public class Collider2D : Behaviour
    {
        internal virtual float Radius => 0;
        internal virtual Vector2 Half => default;

        internal bool Overlaps(Collider2D o)
        {
            Vector3 d = transform.position - o.transform.position;
            float hx = Half.x + o.Half.x, hy = Half.y + o.Half.y, r = Radius + o.Radius;
            if (r == 0) return Math.Abs(d.x) < hx && Math.Abs(d.y) < hy;
            float dx = Math.Max(Math.Abs(d.x) - hx, 0), dy = Math.Max(Math.Abs(d.y) - hy, 0);
            return dx * dx + dy * dy < r * r;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float Radius => radius;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Half => size * 0.5f;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down == key;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    /// <summary>An int per key, saved to a file in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string file;

        static Dictionary<string, int> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "prefs.txt");
            if (file != path)
            {
                file = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
            }
            return values;
        }

        public static int GetInt(string key) => Values().TryGetValue(key, out int v) ? v : 0;
        /// <summary>
        /// SetInt writes the file at once in this stub, unlike Unity, which keeps the value in
        /// memory until PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in this stub, unlike Unity, which reports the real display's size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");
        /// <summary>Settable here so that tests can point it at a temporary folder.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }
        public static bool isEditor => false;
        public static string identifier => "com.example.game";
        /// <summary>
        /// This stub only prints the URL, unlike Unity, which opens it in the device's browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("[device] open " + url);
    }

    public class Texture2D : Object
    {
        readonly SKBitmap bitmap;
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) => bitmap = new SKBitmap(width, height);
        /// <summary>Nothing is rendered, so the screen it copies is blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY) => bitmap.Erase(SKColors.Black);
        public void Apply() { }
        public byte[] EncodeToPNG()
        {
            using SKData data = bitmap.Encode(SKEncodedImageFormat.Png, 100);
            return data.ToArray();
        }
    }

    /// <summary>Hands each call to the active platform, which PlayGamesPlatform.Activate sets.</summary>
    public static class Social
    {
        /// <summary>
        /// Active stays null in this stub until a platform sets it, so the calls below throw before
        /// PlayGamesPlatform.Activate, unlike Unity, which starts with a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
        public int fontSize;
    }

    public class Image : Component { public Color32 color = new Color32(255, 255, 255, 255); }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is built at the end of the frame; a name the build lacks is reported and nothing loads.</summary>
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName)) Engine.loading = sceneName;
            else Console.WriteLine($"Scene '{sceneName}' couldn't be loaded: it is not in the build");
        }
    }
}
