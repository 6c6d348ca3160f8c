// Stand-in for the Unity engine (UnityEngine): objects and components, Instantiate and Destroy,
// the frame loop with coroutines, scene loading, input, Camera and Physics2D for clicks, JSON and
// Resources, with the members the game's scripts call. It draws and plays nothing. Engine is the
// host's side: the example registers scenes with it and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
#pragma warning disable 660, 661
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool Dead => destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.Dead;
            bool bNull = b is null || b.Dead;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object o)
        {
            // Destroys at once, whereas Unity waits until the end of the current frame.
            if (o is GameObject g) g.Remove();
            else if (o is Component c && o != null) c.destroyed = true;
        }
        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).kept = true;
        /// <summary>
        /// The copy's scripts get Awake on the next Frame, while Unity runs Awake on active copies
        /// inside Instantiate.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent = null) => Engine.Clone(original, parent);
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() => Engine.All<T>().Where(c => ((Component)(object)c).gameObject.activeInHierarchy).ToArray();
    }
#pragma warning restore 660, 661

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform { get; }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            // Every object carries a RectTransform here, so UI objects answer GetComponent<RectTransform>().
            transform = new RectTransform { gameObject = this };
            Engine.live.Add(this);
        }
        /// <summary>
        /// Only sets the flag: Awake and OnEnable wait for the next Frame and OnDisable never runs,
        /// whereas Unity calls them inside SetActive.
        /// </summary>
        public void SetActive(bool value) => active = value;
        /// <summary>
        /// Awake waits for the next Frame, unlike Unity, which calls it inside AddComponent on an
        /// active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());
        internal Component Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.EmptyLists(c);
            return c;
        }
        public T GetComponent<T>() => transform is T t ? t : components.Where(c => c != null).OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        internal void Remove()
        {
            if (destroyed) return;
            destroyed = true;
            Engine.live.Remove(this);
            foreach (var child in transform.children.ToArray()) child.gameObject.Remove();
            transform.SetParent(null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => destroyed || gameObject.destroyed;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, on;
        internal List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine };
            routines.Add(c);
            c.Step(this);
            return c;
        }
        public void StopAllCoroutines() => routines.Clear();
        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float wakeAt;
        internal int frame;

        // Runs the routine to its next yield; it resumes on a later frame, after any wait it asks for.
        internal void Step(MonoBehaviour owner)
        {
            try
            {
                if (!routine.MoveNext())
                {
                    owner.routines.Remove(this);
                    return;
                }
            }
            catch (Exception e)
            {
                owner.routines.Remove(this);
                Debug.LogException(e);
                return;
            }
            frame = Engine.frame;
            // Any yielded value other than WaitForSeconds, a nested coroutine included, resumes on
            // the next frame; Unity waits for a yielded coroutine to finish.
            wakeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 position
        {
            // Adds positions only and ignores parent scale and rotation, which Unity applies.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent; Unity's SetParent
        /// keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    /// <summary>
    /// The host's side of the engine: scenes, the frame loop and the objects alive in the scene.
    /// </summary>
    public static class Engine
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal static int frame;
        internal static int? sceneToLoad;
        public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static Dictionary<(Type, string), MethodInfo> callbacks = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Components of type T on live objects, active or not, in creation order.</summary>
        public static IEnumerable<T> All<T>() => live.ToArray().SelectMany(g => g.components.Where(c => c != null).OfType<T>());

        /// <summary>Takes an object out of the scene, so it stays an asset that Instantiate copies.</summary>
        public static void Prefab(GameObject g)
        {
            live.Remove(g);
            foreach (var child in g.transform.children) Prefab(child.gameObject);
        }

        /// <summary>Destroys every object, kept ones too, as when the program stops.</summary>
        public static void Clear()
        {
            foreach (var g in live.ToArray()) g.Remove();
            sceneToLoad = null;
            Input.mouseHeld = false;
            Input.EndFrame();
        }

        public static void Frame()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (var b in All<MonoBehaviour>())
                {
                    if (b == null) continue;
                    // Disabling only clears the on flag. No OnDisable is called, and no OnDestroy
                    // on removal, unlike Unity.
                    if (!b.gameObject.activeInHierarchy || !b.enabled) b.on = false;
                    if (!b.gameObject.activeInHierarchy) continue;
                    if (!b.awoken)
                    {
                        b.awoken = again = true;
                        Call(b, "Awake");
                    }
                    if (!b.on && b.enabled && b != null)
                    {
                        b.on = again = true;
                        Call(b, "OnEnable");
                    }
                }
            }
            foreach (var b in All<MonoBehaviour>().Where(Running).Where(b => !b.started).ToArray())
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in All<MonoBehaviour>()) if (Running(b) && b.started) Call(b, "Update");
            foreach (var b in All<MonoBehaviour>())
            {
                foreach (var c in b.routines.ToArray())
                {
                    // Coroutines of an inactive object pause and resume once it is active again;
                    // Unity stops them when the object is deactivated.
                    if (b != null && b.gameObject.activeInHierarchy && b.routines.Contains(c) && frame > c.frame && Time.time >= c.wakeAt) c.Step(b);
                }
            }
            foreach (var b in All<MonoBehaviour>()) if (Running(b) && b.started) Call(b, "LateUpdate");
            Time.time += Time.deltaTime;
            frame++;
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                int index = sceneToLoad.Value;
                sceneToLoad = null;
                foreach (var g in live.ToArray()) if (g.transform.parent == null && !g.kept) g.Remove();
                scenes[index]();
            }
        }

        static bool Running(MonoBehaviour b) => b != null && b.awoken && b.enabled && b.gameObject.activeInHierarchy;

        static void Call(MonoBehaviour b, string name)
        {
            if (!callbacks.TryGetValue((b.GetType(), name), out MethodInfo m))
            {
                m = callbacks[(b.GetType(), name)] = b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            }
            try
            {
                if (b != null) m?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static IEnumerable<FieldInfo> Serialised(Type type)
        {
            for (Type t = type; t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute))) || f.IsDefined(typeof(SerializeField))) yield return f;
                }
            }
        }

        // Serialised array and List fields left null start empty, as Unity's serialiser leaves them.
        internal static void EmptyLists(Component c)
        {
            foreach (var f in Serialised(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                foreach (var f in Serialised(from.GetType()))
                {
                    // A Dictionary is not serialised, so the copy keeps its own.
                    if (typeof(IDictionary).IsAssignableFrom(f.FieldType)) continue;
                    object value = f.GetValue(from);
                    if (value is Array a)
                    {
                        Array items = (Array)a.Clone();
                        for (int i = 0; i < items.Length; i++) items.SetValue(Remap(items.GetValue(i), map), i);
                        value = items;
                    }
                    f.SetValue(pair.Value, Remap(value, map));
                }
            }
            return copy;
        }

        // References inside the copied hierarchy point at their copies, as in Unity.
        static object Remap(object value, Dictionary<Object, Object> map) => value is Object o && map.TryGetValue(o, out Object m) ? m : value;

        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(g.name) { active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localScale = g.transform.localScale;
            ((RectTransform)copy.transform).sizeDelta = ((RectTransform)g.transform).sizeDelta;
            foreach (var c in g.components) map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in g.transform.children) Copy(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Points to the build's own folder, not Unity's per-user data folder.
        /// </summary>
        public static string persistentDataPath => AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string dataPath => persistentDataPath;
        /// <summary>
        /// Always local network in this stub, unlike Unity, which reports the device's real state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "iv" ? "" : new CultureInfo(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown;

        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.sceneToLoad = index;
    }

    public enum SystemLanguage { English, Polish, German, French, Spanish, Italian, Russian, Unknown }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { None, Escape, UpArrow, DownArrow, Return }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>
    /// Input for one frame; the host sets the mouse, keys and buttons, and they last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        static bool mouseWasHeld;
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static HashSet<string> buttonsDown = new HashSet<string>();
        /// <summary>
        /// There are never any touches, so only the mouse paths run.
        /// </summary>
        public static int touchCount => 0;
        public static Touch GetTouch(int index) => default;
        /// <summary>
        /// The button index is ignored, so every button reads the one held flag.
        /// </summary>
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseWasHeld;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseWasHeld;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetButtonDown(string buttonName) => buttonsDown.Contains(buttonName);
        internal static void EndFrame()
        {
            mouseWasHeld = mouseHeld;
            keysDown.Clear();
            buttonsDown.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, where Unity measures each frame; time moves only when Frame runs.
        /// </summary>
        public static float deltaTime = 1 / 60f;
        public static float time;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogException(Exception exception) => Console.WriteLine(exception);
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
        public static Vector2 zero => new Vector2(0, 0);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static Color green => new Color(0, 1, 0);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public class Shader : Object { }
    public class AudioClip : Object { }
    public class Material : Object
    {
        public Color color;
    }

    public class TextAsset : Object
    {
        public string text;
        public override string ToString() => text;
    }

    public static class Resources
    {
        /// <summary>Finds Resources/NAME.json beside the build, or null.</summary>
        public static Object Load(string path)
        {
            string file = Application.dataPath + "/Resources/" + path + ".json";
            // Reads a .json file from disk beside the build, where Unity loads assets packed into
            // the build.
            return System.IO.File.Exists(file) ? new TextAsset { name = path, text = System.IO.File.ReadAllText(file) } : null;
        }
    }

    /// <summary>Hands on to Newtonsoft.Json; a read replaces collections, as Unity's serialiser does.</summary>
    public static class JsonUtility
    {
        static JsonSerializerSettings settings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };
        /// <summary>
        /// Newtonsoft also writes public properties and dictionaries, which Unity's JsonUtility
        /// leaves out.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint = false) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Object.FindObjectOfType<Camera>();
        /// <summary>
        /// Returns the point unchanged, so screen and world coordinates coincide; Unity projects
        /// the point through the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class SpriteRenderer : Component
    {
        public Color color;
    }

    public class LineRenderer : Component
    {
        public Material material;
        public float widthMultiplier = 1;
        public int numCornerVertices, numCapVertices;
        public Color startColor, endColor;
        public Vector3[] points = new Vector3[2];
        public int positionCount
        {
            get => points.Length;
            set => Array.Resize(ref points, value);
        }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        public void SetPositions(Vector3[] positions) => positions.CopyTo(points, 0);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;
        /// <summary>
        /// Only sets the flag; nothing plays, and the flag never turns false.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class Collider2D : Behaviour { }
    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>A zero-length ray: the first active CircleCollider2D under the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            foreach (var c in Object.FindObjectsOfType<CircleCollider2D>())
            {
                Vector3 d = (Vector3)origin - c.transform.position;
                float r = c.radius * c.transform.localScale.x;
                if (c.enabled && d.x * d.x + d.y * d.y <= r * r) return new RaycastHit2D { collider = c };
            }
            return default;
        }
    }
}
