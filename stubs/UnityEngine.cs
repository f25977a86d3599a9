// Plain stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events,
// UnityEngine.SceneManagement): only the members the scripts call. There is no renderer, physics,
// audio device or editor here; objects keep their state and EngineHost runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            if (o is GameObject go) go.Kill();
            else if (o is Component c && !(c is Transform)) { c.gameObject.components.Remove(c); c.destroyed = true; }
        }

        public static T Instantiate<T>(T original) where T : Object => EngineHost.Clone(original as GameObject) as T;

        public static void DontDestroyOnLoad(Object o) => ((o as GameObject) ?? ((Component)o).gameObject).kept = true;
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = Attach(new Transform());
            EngineHost.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            EngineHost.Awaken(this);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = Attach(new T());
            EngineHost.Awaken(this);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public void SendMessage(string methodName, object value = null) => EngineHost.Send(this, methodName, value, true);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal void Kill()
        {
            destroyed = true;
            EngineHost.objects.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.parent?.children.Remove(transform);
            transform.children.ToList().ForEach(c => c.gameObject.Kill());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add((this, methodName, Time.time + time));
        public void StartCoroutine(IEnumerator routine) => EngineHost.StartRoutine(this, routine, null);
        public void StartCoroutine(string methodName) => EngineHost.StartRoutine(this, (IEnumerator)EngineHost.Find(GetType(), methodName).Invoke(this, null), methodName);
        public void StopCoroutine(string methodName) => EngineHost.routines.RemoveAll(r => r.owner == this && r.name == methodName);
        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>A hierarchy without rotation: world position = parent's position + parent's scale x local position.</summary>
    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        Vector3 lossyScale => parent is null ? localScale : Scale(parent.lossyScale, localScale, false);

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.position + Scale(parent.lossyScale, localPosition, false);
            set => localPosition = parent is null ? value : Scale(value - parent.position, parent.lossyScale, true);
        }

        static Vector3 Scale(Vector3 a, Vector3 b, bool divide) => divide ? new Vector3(a.x / b.x, a.y / b.y, a.z / b.z) : new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            position = world;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    public class Texture : Object { }

    /// <summary>Placeholder art: a name and the outline polygon a PolygonCollider2D takes.</summary>
    public class Sprite : Object
    {
        public Vector2[] outline = new Vector2[0];
    }

    public class Material
    {
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;
        public Vector2 GetTextureOffset(string propertyName) => offsets.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(0, 0);
        public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
    }

    public class Renderer : Component
    {
        Material own;
        public Material material => own ?? (own = new Material());
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPositions(Vector3[] points) => Array.Copy(points, positions, Math.Min(points.Length, positions.Length));
    }

    public class TrailRenderer : Renderer { }
    public class ParticleSystem : Component { }

    public class AudioClip : Object
    {
        public float length;
    }

    /// <summary>No sound is heard here: Play prints a line, and the clip counts as playing for its length at its pitch.</summary>
    public class AudioSource : Component
    {
        float end;
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying => Time.time < end;

        public void Play()
        {
            Debug.Log($"{name} plays {(clip == null ? "nothing" : clip.name)} pitch {pitch:0.00}");
            end = clip == null ? 0 : Time.time + clip.length / pitch;
        }

        public void Stop() => end = 0;
    }

    public class Animator : Component
    {
        public string state;
        public void Play(string stateName) => state = stateName;
    }

    public class PolygonCollider2D : Component
    {
        Vector2[] taken;
        public Vector2[] points => taken ?? (taken = GetComponent<SpriteRenderer>()?.sprite?.outline ?? new Vector2[0]);
    }

    /// <summary>Orthographic only.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float unit = Screen.height / (2 * orthographicSize);
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * unit + Screen.width / 2f, (p.y - c.y) * unit + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;

        public static void SetResolution(int w, int h, bool fullscreen)
        {
            width = w;
            height = h;
        }
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        internal static bool down, up;
        internal static KeyCode key;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode k) => k != KeyCode.None && k == key;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
    }

    /// <summary>Kept in EngineHost.prefsFile, one "key TAB value" a line, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, string>();
                if (File.Exists(EngineHost.prefsFile))
                    foreach (string[] p in File.ReadAllLines(EngineHost.prefsFile).Select(l => l.Split('\t', 2)).Where(p => p.Length == 2))
                        prefs[p[0]] = p[1];
                return prefs;
            }
        }

        internal static void Reload() => prefs = null;

        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(EngineHost.prefsFile)));
            File.WriteAllLines(EngineHost.prefsFile, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key, null), out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void DeleteAll() { Prefs.Clear(); Save(); }
    }

    public static class Application
    {
        public static bool isEditor { get; internal set; }
        public static int targetFrameRate;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            EngineHost.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.nextScene = sceneBuildIndex;
    }
}
