// Stand-in for the Unity engine (UnityEngine) services: time, input, prefs, resources, cameras, renderers, audio and logging are kept as plain state; nothing is drawn or played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeD, unscaledTimeD, realtimeD, levelLoadTime;
        public static float time => (float)timeD;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime => (float)unscaledTimeD;
        public static float realtimeSinceStartup => (float)realtimeD;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedTime => (float)timeD;
        public static float smoothDeltaTime => deltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static float timeSinceLevelLoad => (float)(timeD - levelLoadTime);

        internal static void Advance(float seconds) {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            timeD += deltaTime;
            unscaledTimeD += seconds;
            realtimeD += seconds;
            frameCount++;
        }
        internal static void Reset() {
            timeD = unscaledTimeD = realtimeD = levelLoadTime = 0;
            deltaTime = unscaledDeltaTime = 0;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> data = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) { data[key] = value; }
        public static float GetFloat(string key, float defaultValue = 0f) => data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetFloat(string key, float value) { data[key] = value; }
        public static string GetString(string key, string defaultValue = "") => data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) { data[key] = value ?? ""; }
        public static bool HasKey(string key) => data.ContainsKey(key);
        public static void DeleteKey(string key) { data.Remove(key); }
        public static void DeleteAll() { data.Clear(); }
        public static void Save() { }
    }

    public static class Resources
    {
        public static Object Load(string path) => Host.resources.TryGetValue(path, out var o) && o ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
        public static Object Load(string path, Type type) { var o = Load(path); return o != null && type.IsInstanceOfType(o) ? o : null; }
        public static void UnloadUnusedAssets() { }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string loadedLevelName => Host.sceneName;
        public static void LoadLevel(string name) { Host.pendingLoad = name; }
        public static int targetFrameRate { get; set; } = -1;
        public static bool isMobilePlatform => false;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static readonly List<string> openedURLs = new List<string>();
        public static void Quit() { Host.quitRequested = true; }
        public static void OpenURL(string url) { openedURLs.Add(url); }
        internal static void Reset() { openedURLs.Clear(); targetFrameRate = -1; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId, tapCount;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
        public Touch(int fingerId, Vector2 position, TouchPhase phase) : this(fingerId, position, phase, Vector2.zero) { }
        public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition) {
            this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition;
            tapCount = 1; deltaTime = 0;
        }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector3 mousePos, accel;
        internal static bool mouseHeld, mousePrev, mouseDown, mouseUp;
        internal static Touch[] touchList = new Touch[0];
        internal static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPrev = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();

        internal static void BeginFrame() {
            mouseDown = mouseHeld && !mousePrev;
            mouseUp = !mouseHeld && mousePrev;
            mousePrev = mouseHeld;
            keysDown = new HashSet<KeyCode>(keysHeld); keysDown.ExceptWith(keysPrev);
            keysUp = new HashSet<KeyCode>(keysPrev); keysUp.ExceptWith(keysHeld);
            keysPrev = new HashSet<KeyCode>(keysHeld);
        }
        internal static void Reset() {
            axes.Clear(); mousePos = Vector3.zero; accel = Vector3.zero;
            mouseHeld = mousePrev = mouseDown = mouseUp = false;
            touchList = new Touch[0];
            keysHeld.Clear(); keysPrev.Clear(); keysDown.Clear(); keysUp.Clear();
        }

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static Vector3 mousePosition => mousePos;
        public static int touchCount => touchList.Length;
        public static Touch GetTouch(int index) => touchList[index];
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static bool touchSupported => touchList.Length > 0;
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 acceleration => accel;
        public static bool GetKey(KeyCode key) => keysHeld.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => keysUp.Contains(key);
        public static bool anyKey => keysHeld.Count > 0 || mouseHeld;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get; set; } = 96f;
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth, orthographicSize = 5f;
        public bool orthographic;
        public int eventMask = -1, cullingMask = -1;
        public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
        float? aspectOverride;

        public static Camera main {
            get {
                foreach (var go in Host.SceneObjects(true)) {
                    if (go.tag != "MainCamera") continue;
                    foreach (var c in go.comps) if (c is Camera cam && cam.enabledFlag && !cam.destroyed) return cam;
                }
                return null;
            }
        }
        public static Camera[] allCameras => FindObjectsOfType<Camera>();
        public float aspect { get => aspectOverride ?? (float)Screen.width / Screen.height; set => aspectOverride = value; }
        public void ResetAspect() { aspectOverride = null; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 p) {
            var c = transform.InverseTransformPoint(p);
            if (orthographic)
                return new Vector3(0.5f + c.x / (2 * orthographicSize * aspect), 0.5f + c.y / (2 * orthographicSize), c.z);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + (c.x / c.z) / (2 * t * aspect), 0.5f + (c.y / c.z) / (2 * t), c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p) {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            var c = orthographic
                ? new Vector3((v.x - 0.5f) * 2 * orthographicSize * aspect, (v.y - 0.5f) * 2 * orthographicSize, v.z)
                : new Vector3((v.x - 0.5f) * 2 * t * aspect * v.z, (v.y - 0.5f) * 2 * t * v.z, v.z);
            return transform.TransformPoint(c);
        }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(ScreenToViewportPoint(p));
    }

    public class Light : Behaviour
    {
        public float intensity = 1f, range = 10f;
        public Color color = Color.white;
    }

    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
    public class Sprite : Object { public Texture2D texture; public Rect rect; }
    public class Font : Object { }
    public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name) {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
        internal static string NameOf(int id) { foreach (var kv in ids) if (kv.Value == id) return kv.Key; return "#" + id; }
        public static void WarmupAllShaders() { }
        public static Shader Find(string name) => new Shader { name = name };
        public int renderQueue = 2000;
        internal static void Reset() { ids.Clear(); }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Shader shader;
        public Vector2 mainTextureOffset, mainTextureScale = Vector2.one;
        int queue = -1;

        public Material() { name = "Material"; }
        public Material(Shader shader) { this.shader = shader; name = "Material"; }
        public Material(Material source) {
            name = source.name; shader = source.shader; queue = source.queue;
            mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.textures) textures[kv.Key] = kv.Value;
        }
        internal override Object CloneAsset() => new Material(this);

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public int renderQueue { get => queue >= 0 ? queue : shader != null ? shader.renderQueue : 2000; set => queue = value; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void SetFloat(int id, float value) => SetFloat(Shader.NameOf(id), value);
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0f;
        public float GetFloat(int id) => GetFloat(Shader.NameOf(id));
        public void SetInt(string name, int value) => SetFloat(name, value);
        public int GetInt(string name) => (int)GetFloat(name);
        public void SetColor(string name, Color value) { colors[name] = value; }
        public void SetColor(int id, Color value) => SetColor(Shader.NameOf(id), value);
        public Color GetColor(string name) => colors.TryGetValue(name, out var v) ? v : Color.white;
        public Color GetColor(int id) => GetColor(Shader.NameOf(id));
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) => textures.TryGetValue(name, out var v) ? v : null;
        public bool HasProperty(string name) => floats.ContainsKey(name) || colors.ContainsKey(name) || textures.ContainsKey(name) || name == "_Color" || name == "_MainTex";
        public bool HasProperty(int id) => HasProperty(Shader.NameOf(id));
        public void SetTextureOffset(string name, Vector2 offset) { if (name == "_MainTex") mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true, useLightProbes = true, receiveShadows = true;
        public Transform probeAnchor;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName = "Default";
        Material[] mats = new Material[0];
        [NonSerialized] Material[] owned;

        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Material sharedMaterial {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = value == null ? new Material[0] : (Material[])value.Clone(); }
        public Material material {
            get { if (mats.Length == 0) mats = new[] { new Material { name = "Default-Material" } }; return Own(0); }
            set => sharedMaterial = value;
        }
        public Material[] materials {
            get { var r = new Material[mats.Length]; for (int i = 0; i < r.Length; i++) r[i] = Own(i); return r; }
            set => sharedMaterials = value;
        }
        Material Own(int i) {
            if (owned == null || owned.Length != mats.Length) Array.Resize(ref owned, mats.Length);
            if (mats[i] != null && !ReferenceEquals(owned[i], mats[i])) {
                mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
                owned[i] = mats[i];
            }
            return mats[i];
        }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class ParticleSystemRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5f, startWidth = 1f, endWidth = 1f;
        public bool emitting = true, autodestruct;
        public int clearCount;
        public void Clear() { clearCount++; }
    }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }

    public class Collider : Component { public bool enabled = true, isTrigger; }
    public class MeshCollider : Collider { public Mesh sharedMesh; public bool convex; }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }

    public class ParticleSystem : Component
    {
        public bool playOnAwake = true, loop = true;
        public int playCount, stopCount;
        bool playing, paused;
        public bool isPlaying => playing && !paused;
        public bool isStopped => !playing;
        public bool isPaused => paused;
        public bool isEmitting => isPlaying;
        public int particleCount => 0;
        public void Play() => Play(true);
        public void Play(bool withChildren) { Each(withChildren, p => { p.playing = true; p.paused = false; p.playCount++; }); }
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) { Each(withChildren, p => { p.playing = false; p.paused = false; p.stopCount++; }); }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { Each(withChildren, p => { if (p.playing) p.paused = true; }); }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        void Each(bool withChildren, Action<ParticleSystem> a) {
            if (!withChildren) { a(this); return; }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) a(p);
        }
    }

    public class AnimationClip : Object { public float length; public bool legacy = true; public WrapMode wrapMode; }
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AnimationState
    {
        public string name;
        public float normalizedTime, time, speed = 1f, length, weight;
        public bool enabled;
        public AnimationClip clip;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public string lastPlayed;
        public int playCount;
        [NonSerialized] Dictionary<string, AnimationState> states;
        [NonSerialized] string playingName;
        [NonSerialized] double playStart;

        public AnimationState this[string name] {
            get {
                states ??= new Dictionary<string, AnimationState>();
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }
        public void AddClip(AnimationClip c, string name) { var s = this[name]; s.clip = c; s.length = c != null ? c.length : 0; }
        public int GetClipCount() => states?.Count ?? 0;
        public bool Play() => clip != null ? Play(clip.name) : Play(lastPlayed ?? "");
        public bool Play(PlayMode mode) => Play();
        public bool Play(string name, PlayMode mode) => Play(name);
        public bool Play(string name) {
            if (name == null) return false;
            var s = this[name];
            if (s.length == 0 && clip != null && clip.name == name) s.length = clip.length;
            s.enabled = true; s.time = 0; s.normalizedTime = 0; s.weight = 1;
            lastPlayed = playingName = name;
            playStart = Time.timeD;
            playCount++;
            return true;
        }
        public void CrossFade(string name, float fade = 0.3f) => Play(name);
        public void Stop() { if (states != null) foreach (var s in states.Values) s.enabled = false; playingName = null; }
        public void Stop(string name) { this[name].enabled = false; if (playingName == name) playingName = null; }
        public bool IsPlaying(string name) {
            if (playingName != name || !enabledFlag) return false;
            var s = this[name];
            if (!s.enabled) return false;
            if (s.length > 0 && s.wrapMode != WrapMode.Loop && (Time.timeD - playStart) * Math.Max(s.speed, 1e-6f) >= s.length) return false;
            return true;
        }
        public bool isPlaying => playingName != null && IsPlaying(playingName);
        public void Sample() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1f;
        public Font font;
    }

    public class AudioClip : Object
    {
        public float length;
        public int samples, channels = 1, frequency = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / Math.Max(1, frequency) };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip, lastOneShot;
        public float volume = 1f, pitch = 1f, spatialBlend, time, minDistance = 1f, maxDistance = 500f, panStereo;
        public bool loop, mute, playOnAwake = true, ignoreListenerPause, bypassEffects;
        public int priority = 128, playCount, oneShotCount;
        [NonSerialized] bool playing, paused;
        [NonSerialized] double started;

        public bool isPlaying {
            get {
                if (!playing || paused) return false;
                if (!loop && clip != null && clip.length > 0 && (Time.realtimeD - started) * Math.Abs(pitch) >= clip.length) playing = false;
                return playing;
            }
        }
        public void Play() { playing = true; paused = false; started = Time.realtimeD; playCount++; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) => Play();
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { lastOneShot = c; oneShotCount++; }
        public void Stop() { playing = false; paused = false; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class Debug
    {
        public static bool isDebugBuild => false;
        static string S(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.Out.WriteLine(S(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarning(object message) => Log(message);
        public static void LogWarning(object message, Object context) => Log(message);
        public static void LogWarningFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogError(object message) => Log(message);
        public static void LogError(object message, Object context) => Log(message);
        public static void LogErrorFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception e) => Console.Error.WriteLine(e);
        public static void LogException(Exception e, Object context) => LogException(e);
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c, float duration = 0f) { }
        public static void DrawRay(Vector3 a, Vector3 d) { }
        public static void DrawRay(Vector3 a, Vector3 d, Color c, float duration = 0f) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawRay(Vector3 from, Vector3 direction) { }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> custom = new Dictionary<string, int>();
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
        public static int NameToLayer(string name) {
            int i = Array.IndexOf(builtIn, name);
            if (i >= 0) return i;
            if (string.IsNullOrEmpty(name)) return -1;
            if (!custom.TryGetValue(name, out int l)) custom[name] = l = 8 + custom.Count;
            return l;
        }
        public static string LayerToName(int layer) {
            if (layer >= 0 && layer < builtIn.Length && builtIn[layer] != null) return builtIn[layer];
            foreach (var kv in custom) if (kv.Value == layer) return kv.Key;
            return "";
        }
        public static int GetMask(params string[] names) {
            int m = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l >= 0 && l < 32) m |= 1 << l; }
            return m;
        }
        internal static void Reset() { custom.Clear(); }
    }

    public static class Social
    {
        public static readonly List<string> reported = new List<string>();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            reported.Add(achievementID);
            callback?.Invoke(true);
        }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public readonly float height; public SpaceAttribute() { height = 8; } public SpaceAttribute(float height) { this.height = height; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type type) { m_Type0 = type; } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBaseAttribute : Attribute { }
}
