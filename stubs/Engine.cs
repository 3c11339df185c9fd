// Stand-in for the Unity engine (UnityEngine) services: time, input, prefs, resources, cameras, renderers, audio and logging are kept as plain state; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, realtimeD;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup => (float)realtimeD;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float seconds) {
            deltaTime = seconds * timeScale;
            timeD += deltaTime;
            unscaledTimeD += seconds;
            realtimeD += seconds;
            frameCount++;
        }
        internal static void Reset() {
            timeD = unscaledTimeD = realtimeD = 0;
            deltaTime = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the process, unlike Unity, which keeps
        /// PlayerPrefs across runs.
        /// </summary>
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { data[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) { data[key] = value; }
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { data[key] = value ?? ""; }
        public static void DeleteAll() { data.Clear(); }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    public static class Application
    {
        /// <summary>
        /// Only records the scene name for the host; Unity goes on to replace the current scene.
        /// </summary>
        public static void LoadLevel(string name) { Host.pendingLoad = name; }
    }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mousePos, accel;
        internal static bool mouseHeld, mousePrev, mouseDown;
        internal static Touch[] touchList = new Touch[0];
        internal static bool touchesMoved;

        internal static void BeginFrame() {
            mouseDown = mouseHeld && !mousePrev;
            mousePrev = mouseHeld;
            // A finger's move shows in the first frame after it was set; later frames it rests.
            if (!touchesMoved) for (int i = 0; i < touchList.Length; i++) touchList[i].deltaPosition = Vector2.zero;
            touchesMoved = false;
        }
        internal static void Reset() {
            axes.Clear(); mousePos = Vector3.zero; accel = Vector3.zero;
            mouseHeld = mousePrev = mouseDown = false;
            touchList = new Touch[0];
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static Vector3 mousePosition => mousePos;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Vector3 acceleration => accel;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int eventMask = -1;

        public static Camera main {
            get {
                foreach (var go in Host.SceneObjects()) {
                    if (go.tag != "MainCamera") continue;
                    foreach (var c in go.comps) if (c is Camera cam && cam.enabledFlag && !cam.destroyed) return cam;
                }
                return null;
            }
        }
        public float aspect { get => (float)Screen.width / Screen.height; }

        public Vector3 WorldToViewportPoint(Vector3 p) {
            var c = transform.InverseTransformPoint(p);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + (c.x / c.z) / (2 * t * aspect), 0.5f + (c.y / c.z) / (2 * t), c.z);
        }
    }

    public class Light : Behaviour { }

    public class Sprite : Object { }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        internal static string NameOf(int id) { foreach (var kv in ids) if (kv.Value == id) return kv.Key; return "#" + id; }
        public static void WarmupAllShaders() { }
        internal static void Reset() { ids.Clear(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Vector2 mainTextureOffset;
        int queue = -1;

        public Material() { name = "Material"; }
        public Material(Material source) {
            name = source.name; queue = source.queue;
            mainTextureOffset = source.mainTextureOffset;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }
        internal override Object CloneAsset() => new Material(this);

        /// <summary>
        /// Until set, this gives a fixed 2000, where Unity gives the queue of the material's
        /// shader.
        /// </summary>
        public int renderQueue { get => queue >= 0 ? queue : 2000; set => queue = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int id, float value) => SetFloat(Shader.NameOf(id), value);
    }

    public class Renderer : Component
    {
        public bool enabled = true, useLightProbes = true;
        public Transform probeAnchor;
        Material[] mats = new Material[0];

        public Material sharedMaterial {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
    }
    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer { }

    public class Collider : Component { }
    public class MeshCollider : Collider { }

    public class ParticleSystem : Component
    {
        public int playCount;
        public void Play() => Play(true);
        public void Play(bool withChildren) {
            if (!withChildren) { playCount++; return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) p.playCount++;
        }
        /// <summary>
        /// Does nothing here; in Unity, Stop ends the system's emission.
        /// </summary>
        public void Stop(bool withChildren) { }
    }

    public class AnimationState
    {
        public float normalizedTime;
    }

    public class Animation : Behaviour
    {
        public string lastPlayed;
        public int playCount;
        [NonSerialized] Dictionary<string, AnimationState> states;

        public AnimationState this[string name] {
            get {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }
        /// <summary>
        /// With no name, this replays the last name played, or an empty name if there is none,
        /// where Unity plays the default clip.
        /// </summary>
        public bool Play() => Play(lastPlayed ?? "");
        public bool Play(string name) {
            if (name == null) return false;
            this[name].normalizedTime = 0;
            lastPlayed = name;
            playCount++;
            return true;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class AudioClip : Object
    {
        public float length;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / Math.Max(1, frequency) };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastOneShot;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public int playCount, oneShotCount;
        [NonSerialized] bool playing;
        [NonSerialized] double started;

        public bool isPlaying {
            get {
                if (!playing) return false;
                if (!loop && clip != null && clip.length > 0 && (Time.realtimeD - started) * Math.Abs(pitch) >= clip.length) playing = false;
                return playing;
            }
        }
        public void Play() { playing = true; started = Time.realtimeD; playCount++; }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        /// <summary>
        /// Only records the clip and a count and ignores volumeScale, where Unity plays the clip
        /// once at that scale.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; oneShotCount++; }
        public void Stop() { playing = false; }
    }

    public static class Debug
    {
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.Out.WriteLine(S(message));
        /// <summary>
        /// Writes to standard output exactly as Log does, where Unity logs the message as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> custom = new Dictionary<string, int>();
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        public static int NameToLayer(string name) {
            int i = Array.IndexOf(builtIn, name);
            if (i >= 0) return i;
            if (string.IsNullOrEmpty(name)) return -1;
            // An unknown name gets a new layer from 8 upward, where Unity returns -1 for a layer
            // that is not defined.
            if (!custom.TryGetValue(name, out int l)) custom[name] = l = 8 + custom.Count;
            return l;
        }
        internal static void Reset() { custom.Clear(); }
    }

    public static class Social
    {
        public static readonly List<string> reported = new List<string>();
        /// <summary>
        /// Only records the id and always reports success, where Unity passes the report to the
        /// platform's social service.
        /// </summary>
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            reported.Add(achievementID);
            callback?.Invoke(true);
        }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
}
