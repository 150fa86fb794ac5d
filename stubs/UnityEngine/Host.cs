// Stand-in for UnityEngine (the Unity engine): the host side (scene load/unload, frame loop on simulated time, printing) and the engine's lifecycle core.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static readonly List<string> Lines = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        public static bool Echo = true;
        public static System.Action PhysicsStep;
        public static event System.Action Tick;
        public static event System.Action Reset;

        public static void Print(string line)
        {
            Lines.Add(line);
            if (Echo) Console.WriteLine(line);
        }
        internal static void Error(string message)
        {
            Errors.Add(message);
            Print("[Error] " + message);
        }

        public static void BeginScene() => Engine.building = true;
        public static void LoadScene()
        {
            Engine.building = false;
            RemoteSettings.pending = true;
            foreach (var go in Engine.objects.ToArray())
                if (!go.destroyed && !go.isAsset)
                    foreach (var c in go.components.ToArray()) Engine.Activate(c);
        }
        public static GameObject Prefab(GameObject root)
        {
            root.assetFlag = true;
            foreach (var b in root.GetComponentsInChildren<Behaviour>(true)) { b.isOn = false; (b as MonoBehaviour)?.StopAllCoroutines(); }
            return root;
        }
        public static void UnloadScene()
        {
            // As Unity does, every object of the unloaded scene is disabled first (OnDisable unsubscribes the scripts' static events).
            foreach (var t in All<Transform>().Where(t => t.parent == null).ToArray()) t.gameObject.SetActive(false);
            // Objects of the unloaded scene are only marked destroyed here and get no OnDestroy,
            // whereas Unity sends OnDestroy to the scene's scripts when the scene unloads.
            foreach (var go in Engine.objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            // ScriptableObjects created at run time are marked destroyed on unload as well,
            // whereas in Unity they are assets that outlive a scene unload.
            foreach (var o in Engine.others) o.destroyed = true;
            Engine.objects.Clear(); Engine.comps.Clear(); Engine.scripts.Clear(); Engine.others.Clear();
            Engine.routines.Clear(); Engine.invokes.Clear(); Engine.destroyQueue.Clear(); Engine.later.Clear();
            Engine.building = false; Engine.fixedAcc = 0;
            Time.Clear(); Input.Clear(); RemoteSettings.Clear(); PlayerPrefs.Clear();
            AudioListener.pause = false; RenderSettings.skybox = null; Application.targetFrameRate = -1;
            Lines.Clear(); Errors.Clear();
            Reset?.Invoke();
        }

        public static void Frame()
        {
            Time.Advance();
            var due = Engine.later.Where(l => l.due <= Time.unscaledTimeAsDouble + 1e-9).ToList();
            Engine.later.RemoveAll(due.Contains);
            foreach (var l in due) Engine.Try(null, "Later", l.callback);

            Engine.StartPass();
            Engine.fixedAcc += Time.deltaTime;
            // At most ten fixed steps run in one frame, and any backlog of more than one step is
            // then dropped; Unity instead limits catch-up through Time.maximumDeltaTime.
            for (int n = 0; Time.fixedDeltaTime > 0 && Engine.fixedAcc >= Time.fixedDeltaTime - 1e-7 && n < 10; n++)
            {
                Engine.fixedAcc -= Time.fixedDeltaTime;
                Time.inFixed = true; Time.fixedTime += Time.fixedDeltaTime;
                Engine.Each("FixedUpdate");
                if (PhysicsStep != null) Engine.Try(null, "Physics", PhysicsStep);
                Time.inFixed = false;
            }
            if (Engine.fixedAcc > Time.fixedDeltaTime) Engine.fixedAcc = 0;
            Engine.StartPass();
            Engine.Each("Update");

            foreach (var i in Engine.invokes.ToArray())
            {
                if (Time.timeAsDouble < i.due - 1e-9 || !Engine.invokes.Contains(i)) continue;
                if (Object.Dead(i.target)) { Engine.invokes.Remove(i); continue; }
                if (i.repeat > 0) i.due += i.repeat; else Engine.invokes.Remove(i);
                Engine.Call(i.target, i.method, null);
            }
            foreach (var c in Engine.routines.ToArray())
                if (!c.done && Object.Dead(c.owner)) c.Stop();
                else if (!c.done && c.Ready()) c.Step();
            Engine.routines.RemoveAll(c => c.done);
            if (Tick != null) foreach (System.Action a in Tick.GetInvocationList()) Engine.Try(a.Target, "Tick", a);
            Engine.Each("LateUpdate");
            if (RemoteSettings.pending && !Engine.building) { RemoteSettings.pending = false; RemoteSettings.Raise(); }

            foreach (var d in Engine.destroyQueue.ToArray())
                if (d.due <= Time.timeAsDouble + 1e-9) { Engine.destroyQueue.Remove(d); if (!Object.Dead(d.obj)) Engine.DestroyNow(d.obj); }
            Engine.comps.RemoveAll(c => c.destroyed);
            Engine.scripts.RemoveAll(c => c.destroyed);
            Engine.objects.RemoveAll(g => g.destroyed);
            Input.EndFrame();
        }
        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60 - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }
        public static void Later(System.Action callback, float seconds = 0f) =>
            Engine.later.Add(new Engine.Pending { callback = callback, due = Time.unscaledTimeAsDouble + Math.Max(seconds, 1e-6) });

        public static void Pause(bool paused)
        {
            foreach (var m in Engine.scripts.ToArray())
                if (!m.destroyed && m.awoken && Engine.IsLive(m.gameObject) && m.gameObject.activeInHierarchy)
                    Engine.Call(m, "OnApplicationPause", paused);
        }
        public static IEnumerable<T> All<T>() where T : Component
        {
            for (int i = 0; i < Engine.comps.Count; i++)
            {
                var c = Engine.comps[i];
                if (c is T t && !c.destroyed && c.gameObject != null && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) yield return t;
            }
        }
        public static void Send(GameObject target, string message, object arg)
        {
            if (Object.Dead(target)) return;
            foreach (var c in target.components.ToArray())
                if (c is MonoBehaviour m && m.enabledFlag && !m.destroyed) Engine.Call(m, message, arg);
        }
    }

    // The engine's bookkeeping: objects in creation order, activation (Awake/OnEnable/OnDisable), messages, destroys.
    internal static class Engine
    {
        internal static bool building;
        internal static double fixedAcc;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> comps = new List<Component>();
        internal static readonly List<MonoBehaviour> scripts = new List<MonoBehaviour>();
        internal static readonly List<Object> others = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        internal static readonly List<Pending> later = new List<Pending>();
        internal class Invocation { public MonoBehaviour target; public string method; public double due; public float repeat; }
        internal class Pending { public System.Action callback; public double due; }

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void Track(Component c) { comps.Add(c); if (c is MonoBehaviour m) scripts.Add(m); }
        internal static bool IsLive(GameObject go) => go != null && !building && !go.isAsset;
        internal static IEnumerable<Component> Live()
        {
            for (int i = 0; i < comps.Count; i++)
                if (!comps[i].destroyed && !comps[i].gameObject.isAsset) yield return comps[i];
        }

        internal static void Created(ScriptableObject so)
        {
            others.Add(so);
            Call(so, "Awake", null);
            Call(so, "OnEnable", null);
        }

        // Brings a component's messages in line with its object's state: Awake on first activation,
        // OnEnable/OnDisable as it turns on or off.
        internal static void Activate(Component c)
        {
            var go = c.gameObject;
            if (c.destroyed || !IsLive(go)) return;
            bool active = go.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake", null); else Try(c, "Awake", c.EngineAwake);
                if (c.destroyed) return;
                active = go.activeInHierarchy;
            }
            if (!(c is Behaviour b)) return;
            bool on = active && b.enabledFlag && b.awoken;
            if (on && !b.isOn) { b.isOn = true; if (c is MonoBehaviour) Call(b, "OnEnable", null); }
            else if (!on && b.isOn)
            {
                b.isOn = false;
                if (c is MonoBehaviour m) { Call(m, "OnDisable", null); if (!go.activeInHierarchy) m.StopAllCoroutines(); }
            }
        }
        internal static void Refresh(GameObject go)
        {
            if (!IsLive(go) || go.destroyed) return;
            foreach (var c in go.components.ToArray()) Activate(c);
            foreach (var t in go.transform.children.ToArray()) Refresh(t.gameObject);
        }

        internal static void StartPass()
        {
            for (int i = 0; i < scripts.Count; i++)
            {
                var m = scripts[i];
                if (m.isOn && !m.started && !m.destroyed) { m.started = true; Call(m, "Start", null); }
            }
        }
        internal static void Each(string message)
        {
            var list = scripts.ToArray();
            foreach (var m in list)
                if (m.isOn && m.started && !m.destroyed && Messages.Find(m.GetType(), message) != null) Call(m, message, null);
        }

        // Calls a message by name if the object has it; a returned IEnumerator becomes a coroutine.
        internal static void Call(object target, string message, object arg)
        {
            var mi = Messages.Find(target.GetType(), message);
            if (mi == null) return;
            var ps = mi.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            object result = null;
            // Any message that returns an IEnumerator is started as a coroutine, including Awake
            // and Update, which Unity does not allow to be coroutines.
            if (Try(target, message, () => result = mi.Invoke(target, args)) && result is IEnumerator e && target is MonoBehaviour m) m.StartCoroutine(e);
        }
        internal static T Call<T>(object owner, string where, Func<T> f, T fallback)
        {
            T r = fallback;
            Try(owner, where, () => r = f());
            return r;
        }
        internal static bool Try(object owner, string where, System.Action a)
        {
            try { a(); return true; }
            catch (Exception ex)
            {
                while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
                var at = ex.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0) ?? "";
                Host.Error($"{ex.GetType().Name}: {ex.Message} ({(owner == null ? where : owner.GetType().Name + "." + where)}) {at}".TrimEnd());
                return false;
            }
        }

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.timeAsDouble + t));
        internal static void DestroyNow(Object obj)
        {
            switch (obj)
            {
                case GameObject go:
                    if (go.destroyed) return;
                    Bye(go);
                    go.transform.parentT?.children.Remove(go.transform);
                    go.transform.parentT = null;
                    break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted."); break;
                case Component c:
                    if (c.destroyed) return;
                    Bye(c);
                    c.gameObject?.components.Remove(c);
                    break;
                default:
                    if (obj is ScriptableObject) { Call(obj, "OnDisable", null); Call(obj, "OnDestroy", null); }
                    obj.destroyed = true;
                    break;
            }
        }
        static void Bye(GameObject go)
        {
            foreach (var c in go.components.ToArray()) Bye(c);
            foreach (var t in go.transform.children.ToArray()) Bye(t.gameObject);
            go.destroyed = true;
        }
        static void Bye(Component c)
        {
            if (c.destroyed) return;
            if (c is Behaviour b && b.isOn) { b.isOn = false; if (c is MonoBehaviour) Call(c, "OnDisable", null); }
            if (c is MonoBehaviour m) { if (m.awoken) Call(m, "OnDestroy", null); m.StopAllCoroutines(); invokes.RemoveAll(i => i.target == m); }
            c.destroyed = true;
        }
    }

    // Instantiate: clones a hierarchy (or a ScriptableObject), copying component fields. References to objects
    // inside the original hierarchy point at their counterparts in the clone; other references are shared.
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldsCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> allCache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engine = typeof(Object).Assembly;

        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            switch (original)
            {
                case GameObject go: return CloneTree(go, map, parent, worldStays, pos, rot);
                case Component c: CloneTree(c.gameObject, map, parent, worldStays, pos, rot); return (Object)map[c];
                case ScriptableObject so:
                    var n = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                    map[so] = n; CopyFields(so, n, map); n.name = so.name + "(Clone)";
                    Engine.Created(n);
                    return n;
                case Material m: return new Material(m);
                default: return original.CloneShallow();
            }
        }

        static GameObject CloneTree(GameObject orig, Dictionary<object, object> map, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            var pairs = new List<(Component, Component)>();
            var root = Build(orig, map, pairs);
            root.name = orig.name + "(Clone)";
            foreach (var (a, b) in pairs) CopyFields(a, b, map);
            var t = root.transform;
            if (Object.Dead(parent)) parent = null;
            if (parent != null) { t.parentT = parent; parent.children.Add(t); }
            if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            else if (parent != null && worldStays) { t.position = orig.transform.position; t.rotation = orig.transform.rotation; }
            if (!Engine.building) Engine.Refresh(root);
            return root;
        }

        static GameObject Build(GameObject orig, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(orig.name, orig.transform is RectTransform ? new RectTransform() : new Transform());
            Engine.Register(go);
            go.tag = orig.tag; go.layer = orig.layer; go.activeSelfFlag = orig.activeSelfFlag;
            go.transform.CopyLocal(orig.transform);
            map[orig] = go; map[orig.transform] = go.transform;
            foreach (var c in orig.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
                map[c] = n; pairs.Add((c, n));
            }
            foreach (var ch in orig.transform.children)
            {
                var cg = Build(ch.gameObject, map, pairs);
                cg.transform.parentT = go.transform; go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static bool IsBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
            || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(object);

        // Fields Unity would serialize (public or [SerializeField], not readonly/[NonSerialized], of a serializable type);
        // the stand-ins' own components keep all their fields.
        static FieldInfo[] Fields(Type type)
        {
            if (fieldsCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsBase(t); t = t.BaseType)
                foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engine || (!fi.IsInitOnly && !fi.IsNotSerialized && (fi.IsPublic || fi.IsDefined(typeof(SerializeField), false)) && Serializable(fi.FieldType)))
                        list.Add(fi);
            return fieldsCache[type] = list.ToArray();
        }
        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsSerializable || Ours(t);
        }
        static bool Ours(Type t) => t.Assembly == engine && t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
        static FieldInfo[] AllFields(Type type)
        {
            if (allCache.TryGetValue(type, out var f)) return f;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return allCache[type] = list.ToArray();
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (var fi in Fields(src.GetType())) fi.SetValue(dst, Copy(fi.GetValue(src), map));
        }

        static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Type) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Delegate d)
            {
                var parts = d.GetInvocationList();
                if (!parts.Any(p => p.Target != null && map.ContainsKey(p.Target))) return d;
                return Delegate.Combine(parts.Select(p => p.Target != null && map.TryGetValue(p.Target, out var nt)
                    ? Delegate.CreateDelegate(p.GetType(), nt, p.Method) : p).ToArray());
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (var x in (IList)v) nl.Add(Copy(x, map));
                return nl;
            }
            if (t.IsValueType)
            {
                if (t.Namespace == "UnityEngine" || t.Namespace == "System") return v;
                var box = v; // GetValue gave a fresh box: fill it in place
                foreach (var fi in AllFields(t)) if (!fi.FieldType.IsPrimitive) fi.SetValue(box, Copy(fi.GetValue(v), map));
                return box;
            }
            if (!(t.IsSerializable || Ours(t)) || t.Namespace == "System" || t.Namespace?.StartsWith("System.") == true) return v;
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // Plain serializable objects reached more than once in one clone stay shared as a
            // single copy; Unity writes such objects inline, so each referencing field gets its
            // own separate copy.
            map[v] = n;
            // Every field of a nested object is copied, including private and [NonSerialized]
            // ones, whereas Unity copies only the fields it would serialize.
            foreach (var fi in AllFields(t)) fi.SetValue(n, Copy(fi.GetValue(v), map));
            return n;
        }
    }
}
