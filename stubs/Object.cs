// Stand-in for the Unity engine (UnityEngine) object model: a plain engine that lets the game's scripts run; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Object
    {
        static int nextId;
        internal int instanceId = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get => objName; set => objName = value; }
        /// <summary>
        /// Equals compares references only, so a destroyed object never equals null through Equals,
        /// although == treats it as null; Unity's Equals applies the same null rule as ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => instanceId;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        internal virtual Object CloneAsset() {
            var c = (Object)MemberwiseClone();
            c.instanceId = ++nextId;
            c.destroyed = false;
            return c;
        }

        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);

        public static void Destroy(Object obj) => Host.QueueDestroy(obj, 0f);
        public static void DestroyObject(Object obj) => Host.QueueDestroy(obj, 0f);
        public static void DontDestroyOnLoad(Object obj) {
            GameObject go = obj is GameObject g ? g : (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) {
            foreach (var o in Host.SceneObjects()) {
                if (type.IsInstanceOfType(o)) return o;
                foreach (var c in o.comps) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object {
            var list = new List<T>();
            foreach (var o in Host.SceneObjects()) {
                if (o is T t0) list.Add(t0);
                foreach (var c in o.comps) if (!c.destroyed && c is T t) list.Add(t);
            }
            return list.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true, isPrefab, dontDestroy;
        string tagName = "Untagged";

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components ?? new Type[0], typeof(RectTransform)) >= 0) {
            if (components == null) return;
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }
        internal GameObject(string name, bool rect) {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            comps.Add(tr);
            Host.objects.Add(this);
        }

        public Transform transform => tr;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy {
            get {
                for (var t = tr; t != null; t = t.parentT)
                    if (!t.go.selfActive) return false;
                return true;
            }
        }
        /// <summary>
        /// Any string, defined or not, is accepted as a tag here and null becomes "Untagged"; Unity
        /// throws when code sets a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        internal bool InScene => !isPrefab && !destroyed;

        public void SetActive(bool value) {
            if (selfActive == value) return;
            bool before = activeInHierarchy;
            selfActive = value;
            bool after = activeInHierarchy;
            if (before != after && InScene) {
                if (after) Host.Activated(this); else Host.Deactivated(this);
            }
        }

        public T GetComponent<T>() {
            foreach (var c in comps) if (c is T t) return t;
            return default;
        }
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) {
            var l = new List<T>();
            Collect(this, l, includeInactive, true);
            return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            var l = new List<T>();
            Collect(this, l, includeInactive, false);
            return l.ToArray();
        }
        /// <summary>
        /// Collect adds the starting object's own components whatever its active state and checks
        /// selfActive only on children, so GetComponentInChildren and GetComponentsInChildren with
        /// includeInactive false can return components of an inactive object; Unity returns them
        /// only from active GameObjects.
        /// </summary>
        static bool Collect<T>(GameObject g, List<T> l, bool inactive, bool first) {
            foreach (var c in g.comps)
                if (c is T t) { l.Add(t); if (first) return true; }
            foreach (var ch in g.tr.children)
                if ((inactive || ch.go.selfActive) && Collect(ch.go, l, inactive, first)) return true;
            return false;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) {
            if (type == typeof(Transform) || type == typeof(RectTransform)) {
                if (type == typeof(RectTransform) && !(tr is RectTransform)) SwapToRect();
                return tr;
            }
            if (NeedsRect(type) && !(tr is RectTransform)) SwapToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && InScene && activeInHierarchy && Host.deferWake == 0) Host.Activate(mb);
            return c;
        }
        internal void Attach(Component c) {
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour mb) Host.behaviours.Add(mb);
        }
        internal static bool NeedsRect(Type t) =>
            typeof(UI.Graphic).IsAssignableFrom(t) || typeof(UI.Selectable).IsAssignableFrom(t);

        internal void SwapToRect() {
            var old = tr;
            var rt = new RectTransform { go = this, localPos = old.localPos, localRot = old.localRot, localScl = old.localScl, parentT = old.parentT };
            rt.children.AddRange(old.children);
            foreach (var ch in rt.children) ch.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            comps[comps.IndexOf(old)] = rt;
            tr = rt;
            old.destroyed = true;
        }

        public static GameObject Find(string name) {
            if (name == null) return null;
            if (name.IndexOf('/') < 0) {
                foreach (var o in Host.SceneObjects()) if (o.name == name) return o;
                return null;
            }
            bool rootOnly = name.StartsWith("/");
            name = name.TrimStart('/');
            int i = name.IndexOf('/');
            string first = i < 0 ? name : name.Substring(0, i), rest = i < 0 ? null : name.Substring(i + 1);
            for (int pass = 0; pass < 2; pass++) {
                foreach (var o in Host.SceneObjects()) {
                    if (o.name != first || (pass == 0) != (o.tr.parentT == null)) continue;
                    var t = rest == null ? o.tr : o.tr.Find(rest);
                    if (t != null && t.go.activeInHierarchy) return t.go;
                }
                if (rootOnly) break;
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.tr;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        public bool enabled {
            get => enabledFlag;
            set {
                if (enabledFlag == value) return;
                enabledFlag = value;
                if (this is MonoBehaviour mb) Host.EnabledChanged(mb);
            }
        }
        public bool isActiveAndEnabled => enabledFlag && go != null && !destroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, live, started, destroyCalled;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartRoutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) {
            var m = Host.FindMethod(GetType(), methodName, 0);
            if (m == null) { Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            object r;
            try { r = m.Invoke(this, null); }
            catch (TargetInvocationException e) { Host.LogException(e.InnerException); return null; }
            return r is IEnumerator e2 ? Host.StartRoutine(this, e2, methodName) : null;
        }
        public void StopCoroutine(IEnumerator routine) {
            foreach (var c in Host.coroutines.ToArray()) if (c.owner == this && c.routine == routine) Host.StopRoutine(c);
        }
        public void StopCoroutine(string methodName) {
            foreach (var c in Host.coroutines.ToArray()) if (c.owner == this && c.methodName == methodName) Host.StopRoutine(c);
        }
        public void StopAllCoroutines() => Host.StopRoutines(this);

        public void Invoke(string methodName, float time) => Host.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Host.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Host.CancelInvokes(this, null);
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == this) return;
            for (var a = p; a != null; a = a.parentT) if (a == this) return;
            Vector3 wp = position, ls = lossyScale; Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) {
                position = wp; rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(Div(ls.x, ps.x), Div(ls.y, ps.y), Div(ls.z, ps.z));
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive != nowActive && go.InScene) {
                if (nowActive) Host.Activated(go); else Host.Deactivated(go);
            }
        }
        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = Quaternion.Normalize(value); }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 position {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = Quaternion.Normalize(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRot.eulerAngles; set => localRot = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 forward { get => rotation * Vector3.forward; }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path) {
            Transform t = this;
            foreach (var part in path.Split('/')) {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t.children) if (c.go.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Vector3 TransformPoint(Vector3 p) {
            var v = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p) {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }

        public void Translate(Vector3 v, Space space) { position += space == Space.Self ? rotation * v : v; }
        public void Rotate(Vector3 eulers, Space space) => ApplyRotation(Quaternion.Euler(eulers), space);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z), Space.Self);
        public void Rotate(Vector3 axis, float angle) => Rotate(axis, angle, Space.Self);
        public void Rotate(Vector3 axis, float angle, Space space) => ApplyRotation(Quaternion.AngleAxis(angle, axis), space);
        void ApplyRotation(Quaternion q, Space space) {
            if (space == Space.Self) localRotation = localRot * q;
            else rotation = q * rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 anchorMinV = new Vector2(0.5f, 0.5f), pivotV = new Vector2(0.5f, 0.5f);
        internal Vector2 sizeDeltaV = new Vector2(100, 100);
        /// <summary>
        /// anchoredPosition here is just the x and y of the local position; in Unity it is measured
        /// from the anchors and matches the local position only in some anchor setups.
        /// </summary>
        public Vector2 anchoredPosition { get => new Vector2(localPos.x, localPos.y); set => localPos = new Vector3(value.x, value.y, localPos.z); }
        public Vector2 sizeDelta { get => sizeDeltaV; set => sizeDeltaV = value; }
        public Vector2 anchorMin { get => anchorMinV; set => anchorMinV = value; }
        /// <summary>
        /// rect is always sizeDelta placed around the pivot, with no anchor max or parent size; in
        /// Unity, anchors that are spread apart add part of the parent's size to the rect.
        /// </summary>
        public Rect rect => new Rect(-pivotV.x * sizeDeltaV.x, -pivotV.y * sizeDeltaV.y, sizeDeltaV.x, sizeDeltaV.y);
    }

    // Makes clones of game objects (whole hierarchies) and of plain assets.
    static class Cloner
    {
        static readonly Assembly stubAsm = typeof(Object).Assembly;

        internal static Object Clone(Object original, Vector3? pos, Quaternion? rot) {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : (original as Component)?.gameObject;
            if (src == null) {
                var a = original.CloneAsset();
                a.name = original.name + "(Clone)";
                return a;
            }
            var map = new Dictionary<Object, Object>();
            Host.deferWake++;
            GameObject root;
            try {
                root = CloneTree(src, map);
                foreach (var kv in map)
                    if (kv.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)kv.Value, map);
                root.name = src.name + "(Clone)";
                Transform t = root.tr;
                if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
                else { t.localPos = src.tr.position; t.localRot = src.tr.rotation; t.localScl = src.tr.lossyScale; }
            } finally { Host.deferWake--; }
            if (Host.deferWake == 0 && root.activeInHierarchy) Host.Activated(root);
            return original is GameObject ? root : map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map) {
            var go = new GameObject(src.name, src.tr is RectTransform);
            map[src] = go; map[src.tr] = go.tr;
            go.selfActive = src.selfActive; go.tag = src.tag;
            var t = go.tr; var st = src.tr;
            t.localPos = st.localPos; t.localRot = st.localRot; t.localScl = st.localScl;
            if (st is RectTransform sr) {
                var r = (RectTransform)t;
                r.anchorMinV = sr.anchorMinV; r.pivotV = sr.pivotV; r.sizeDeltaV = sr.sizeDeltaV;
            }
            foreach (var c in src.comps) {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
            }
            foreach (var ch in st.children) {
                var cg = CloneTree(ch.go, map);
                cg.tr.parentT = t; t.children.Add(cg.tr);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            for (var t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
                bool engine = t.Assembly == stubAsm;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                    if (!engine && !IsSerialized(f)) continue;
                    f.SetValue(to, Copy(f.GetValue(from), map, 0));
                }
            }
        }

        static bool IsSerialized(FieldInfo f) {
            if (f.IsInitOnly || f.IsLiteral) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return SerializableType(f.FieldType);
        }
        static bool SerializableType(Type t) {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t)) return false;
            if (t.Assembly == stubAsm) return true;
            return (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth) {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 8) return v;
            if (v is Array a) {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                var src = (IList)v; var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in src) nl.Add(Copy(e, map, depth + 1));
                return nl;
            }
            // A nested value whose class is not marked Serializable, or that is a core library
            // type such as a dictionary, goes to the clone as the same instance; Unity does not
            // serialize such values, so a Unity clone never shares them with the original.
            if (t.IsValueType || (t.Attributes & TypeAttributes.Serializable) == 0 || t.Assembly == typeof(object).Assembly
                || t.IsGenericType && !typeof(Events.UnityEventBase).IsAssignableFrom(t)) return v;
            var obj = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Every instance field of a nested serializable object is copied, private ones
            // included, with no SerializeField check; Unity serializes only public and
            // SerializeField fields, so its clone keeps the values a new instance starts with for
            // the rest.
            for (var bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                foreach (var f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(obj, Copy(f.GetValue(v), map, depth + 1));
            return obj;
        }
    }
}
