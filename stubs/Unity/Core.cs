// Stand-in for the UnityEngine core (engine, not rebuilt): objects, hierarchy, components, MonoBehaviour
// messages, coroutines, the game clock and the frame loop that drives them. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string m_Name = "";
        public virtual string name { get => m_Name; set => m_Name = value; }
        public int GetInstanceID() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static implicit operator bool(Object o) => !IsNull(o);
        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && IsNull(this));
        public override int GetHashCode() => GetInstanceID();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var o = Clone(original, null, false); var t = TransformOf(o);
            t.position = position; t.rotation = rotation; return (T)o;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var o = Clone(original, parent, false); var t = TransformOf(o);
            t.position = position; t.rotation = rotation; return (T)o;
        }
        public static Object Instantiate(Object original) => Clone(original, null, false);

        static Transform TransformOf(Object o) => o is GameObject g ? g.transform : ((Component)o).transform;

        static Object Clone(Object original, Transform parent, bool stays)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original is GameObject g ? g : original is Component c ? c.gameObject : null;
            if (src == null) return original;
            var copy = Cloner.CloneTree(src, parent, stays);
            copy.name = src.name + "(Clone)";
            if (original is GameObject) return copy;
            var comps = src.GetComponents<Component>();
            return copy.GetComponents<Component>()[Array.IndexOf(comps, original)];
        }

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            if (t <= 0) EngineLoop.destroyQueue.Add(obj);
            else EngineLoop.Delay(t, () => { if (obj) EngineLoop.destroyQueue.Add(obj); });
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var list = new List<T>();
            foreach (var go in GameObject.SceneObjects())
                if (go.activeInHierarchy)
                {
                    if (go is T tg) list.Add(tg);
                    foreach (var c in go.components) if (c is T tc) list.Add(tc);
                }
            return list.ToArray();
        }
    }

    public enum Space { World, Self }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfValue = true;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] static readonly List<GameObject> roots = new List<GameObject>();
        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] types) : this(name, false, false) { foreach (var t in types) AddComponent(t); }

        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name; isAsset = asset;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (!asset) roots.Add(this);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToArray())
                foreach (var g in r.transform.SelfAndDescendants()) yield return g.gameObject;
        }
        internal static void SetRoot(GameObject g, bool isRoot)
        {
            roots.Remove(g);
            if (isRoot && !g.isAsset && !g.destroyed) roots.Add(g);
        }
        public static IReadOnlyList<GameObject> RootObjects => roots;

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            bool after = activeInHierarchy;
            if (before != after) EngineLoop.Activation(this, after);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            AttachComponent(c);
            if (c is MonoBehaviour mb) EngineLoop.Register(mb);
            return c;
        }
        internal void AttachComponent(Component c)
        {
            c.Attach(this);
            components.Add(c);
            if (c is MonoBehaviour mb && !isAsset && activeInHierarchy && !EngineLoop.suspendAwake) EngineLoop.Wake(mb);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();


        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                foreach (var r in roots.ToArray())
                    if (r.name == parts[0] && r.activeInHierarchy)
                    {
                        var t = r.transform.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return SceneObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        [NonSerialized] GameObject m_GameObject;
        internal void Attach(GameObject g) => m_GameObject = g;
        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        public override string name { get => m_GameObject?.name; set { if (m_GameObject != null) m_GameObject.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string t) => gameObject.tag == t;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type t) => gameObject.GetComponent(t);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => transform.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => transform.GetComponentInParent<T>();
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root => m_Parent == null ? this : m_Parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];

        public Vector3 lossyScale => m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(rotation) * (p - position); var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            var pos = position; var rot = rotation; var scale = lossyScale;
            bool before = gameObject.activeInHierarchy;
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
            GameObject.SetRoot(gameObject, p == null);
            if (worldPositionStays) { position = pos; rotation = rot; }
            bool after = gameObject.activeInHierarchy;
            if (before != after && !gameObject.isAsset) EngineLoop.Activation(gameObject, after);
        }

        public void Translate(Vector3 t, Space s = Space.Self) => position += s == Space.Self ? rotation * t : t;
        public void Translate(float x, float y, float z, Space s = Space.Self) => Translate(new Vector3(x, y, z), s);
        public void Rotate(Vector3 eulers, Space s = Space.Self)
        {
            var q = Quaternion.Euler(eulers);
            if (s == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z, Space s = Space.Self) => Rotate(new Vector3(x, y, z), s);
        public void Rotate(Vector3 axis, float angle, Space s = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, s == Space.Self ? rotation * axis : axis);
            rotation = q * rotation;
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part == "") continue;
                if (part == "..") { t = t.m_Parent; if (t == null) return null; continue; }
                var hash = part.LastIndexOf('#'); // stand-in only: "Name#n" = the n-th child named Name (same-named clones), "Name#-1" the last
                var same = hash > 0 ? t.children.Where(c => c.name == part.Substring(0, hash)).ToList() : null;
                t = t.children.FirstOrDefault(c => c.name == part) ?? (hash > 0 && int.TryParse(part.Substring(hash + 1), out var n)
                    ? same.ElementAtOrDefault(n > 0 ? n - 1 : same.Count + n) : null);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }
        public void SetSiblingIndex(int i)
        {
            if (m_Parent == null) return;
            m_Parent.children.Remove(this);
            m_Parent.children.Insert(Math.Max(0, Math.Min(i, m_Parent.children.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (var c in children.ToArray())
                foreach (var d in c.SelfAndDescendants()) yield return d;
        }
        internal T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (var t in SelfAndDescendants())
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        internal T[] GetComponentsInChildren<T>(bool includeInactive) =>
            SelfAndDescendants().Where(t => includeInactive || t.gameObject.activeInHierarchy)
                .SelectMany(t => t.gameObject.GetComponents<T>()).ToArray();
        internal T GetComponentInParent<T>()
        {
            for (var t = this; t != null; t = t.m_Parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool m_Enabled = true;
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (this is MonoBehaviour mb && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy && mb.awoken)
                    EngineLoop.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
        internal void SetEnabledSilently(bool v) => m_Enabled = v;
        public bool isActiveAndEnabled => m_Enabled && gameObject != null && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, enabledCalled;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }
        public void StopCoroutine(Coroutine c) { if (c != null) { c.done = true; coroutines.Remove(c); } }
        public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.Where(c => c.routine == routine).ToArray()) StopCoroutine(c); }
        public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.done = true; coroutines.Clear(); }

        public void Invoke(string method, float time) => EngineLoop.Delay(time, () => { if (this) EngineLoop.Call(this, method); }, this);
        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; set; } = true;
        public float progress => isDone ? 1 : 0;
        public event Action<AsyncOperation> completed;
        public void Complete() { isDone = true; completed?.Invoke(this); }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float waitUntil = -1;
        object waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; stack.Push(routine); }

        bool Ready()
        {
            if (waitUntil >= 0) { if (Time.time + 1e-5f < waitUntil) return false; waitUntil = -1; }
            switch (waitingOn)
            {
                case Coroutine c when !c.done: return false;
                case AsyncOperation a when !a.isDone: return false;
                case CustomYieldInstruction y when y.keepWaiting: return false;
            }
            waitingOn = null;
            return true;
        }

        internal void Step()
        {
            if (done || !Ready()) return;
            while (stack.Count > 0)
            {
                bool moved;
                try { moved = stack.Peek().MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; break; }
                if (!moved) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                switch (y)
                {
                    case WaitForSeconds w: waitUntil = Time.time + w.seconds; return;
                    case Coroutine c: waitingOn = c; if (Ready()) continue; return;
                    case CustomYieldInstruction cy: waitingOn = cy; if (Ready()) continue; return;
                    case IEnumerator e: stack.Push(e); continue;
                    case AsyncOperation a: waitingOn = a; if (Ready()) continue; return;
                    default: return; // null, WaitForEndOfFrame, others: next frame
                }
            }
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = System.IO.Path.Combine(Environment.CurrentDirectory, "Assets");
        public static string persistentDataPath => System.IO.Path.Combine(System.IO.Path.GetTempPath(), "RepairMachine");
        public static string streamingAssetsPath => System.IO.Path.Combine(dataPath, "StreamingAssets");
        public static bool IsQuitting { get; private set; }
        public static void Quit() { IsQuitting = true; }
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    /// <summary>Stand-in only: the frame loop that the host runs.</summary>
    public static class EngineLoop
    {
        public static float Step = 0.02f;
        public static event Action Updated;
        public static event Action LateUpdated;
        internal static bool suspendAwake;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Queue<Action> posted = new Queue<Action>();
        static readonly List<(float due, Action a, object owner)> delays = new List<(float, Action, object)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static readonly List<System.Threading.Tasks.Task> tracked = new List<System.Threading.Tasks.Task>();
        public static void Post(Action a) { lock (posted) posted.Enqueue(a); }
        /// <summary>Outside work (HTTP, socket connect/send) that the next frames wait for, up to 10 s of wall time,
        /// so that the game clock never runs past an answer that is on its way.</summary>
        public static void Track(System.Threading.Tasks.Task t) { lock (tracked) tracked.Add(t); }
        internal static void Delay(float t, Action a, object owner = null) => delays.Add((Time.time + t, a, owner));
        internal static void CancelDelays(object owner) => delays.RemoveAll(d => d.owner == owner);
        internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

        public static void RunFor(float seconds)
        {
            var end = Time.time + seconds - 1e-4f;
            while (Time.time < end && !Application.IsQuitting) Frame();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.deltaTime = Step * Time.timeScale; Time.unscaledDeltaTime = Step;
            Time.time += Time.deltaTime; Time.unscaledTime += Step;
            System.Threading.Tasks.Task[] waiting;
            lock (tracked) { waiting = tracked.ToArray(); tracked.Clear(); }
            if (waiting.Length > 0) try { System.Threading.Tasks.Task.WaitAll(waiting, 10000); } catch (AggregateException) { }
            while (true)
            {
                Action a;
                lock (posted) { if (posted.Count == 0) break; a = posted.Dequeue(); }
                Safe(a);
            }
            foreach (var d in delays.Where(d => d.due <= Time.time + 1e-5f).ToArray()) { delays.Remove(d); Safe(d.a); }
            StartPending();
            var snapshot = behaviours.ToArray();
            foreach (var mb in snapshot) if (mb.started && mb.isActiveAndEnabled) Call(mb, "FixedUpdate");
            foreach (var mb in snapshot) if (mb.started && mb.isActiveAndEnabled) Call(mb, "Update");
            Safe(Updated);
            foreach (var mb in snapshot)
                if (mb.coroutines.Count > 0 && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                    foreach (var c in mb.coroutines.ToArray()) c.Step();
            foreach (var mb in snapshot) if (mb.started && mb.isActiveAndEnabled) Call(mb, "LateUpdate");
            Safe(LateUpdated);
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue.ToArray(); destroyQueue.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// <summary>Start for the behaviours that have not started; a frame begins with it, and so does the host's input,
        /// as Unity's input arrives in a frame after the Start of what the last frame showed.</summary>
        public static void StartPending()
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; Call(mb, "Start"); }
        }

        static void Safe(Action a)
        {
            if (a == null) return;
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && !g.isAsset) Activation(g, false);
                foreach (var t in g.transform.SelfAndDescendants().Reverse().ToArray())
                {
                    foreach (var c in t.gameObject.components.ToArray()) DestroyComponent(c);
                    t.gameObject.destroyed = true;
                    GameObject.SetRoot(t.gameObject, false);
                }
                g.transform.m_Parent?.children.Remove(g.transform);
                g.transform.m_Parent = null;
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable"); }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                CancelDelays(mb);
            }
            c.destroyed = true;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; Call(mb, "OnEnable"); }
        }

        /// <summary>A subtree became active or inactive in the hierarchy.</summary>
        internal static void Activation(GameObject g, bool active)
        {
            if (g.isAsset) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (active) Wake(mb);
                else if (mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    mb.StopAllCoroutines();
                    Call(mb, "OnDisable");
                }
            }
            foreach (var c in g.transform.children.ToArray())
                if (c.gameObject.activeSelf) Activation(c.gameObject, active);
        }

        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            var key = (mb.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = mb.GetType(); t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (r is IEnumerator e && name == "Start") mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }
    }
}
