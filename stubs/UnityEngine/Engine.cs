// Stand-in for the Unity engine's player loop (not Unity): the host registers scene builders, loads a
// scene and steps frames. Each frame: Start, physics, Update, coroutines, Invoke, LateUpdate, OnGUI,
// then the destroys that fall due and a requested scene load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object current;
        internal float until;
        internal int frame;
    }

    public static class Engine
    {
        internal class Pending
        {
            public Object target; public string method; public float at;
            public Pending(Object target, string method, float at) { this.target = target; this.method = method; this.at = at; }
        }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Pending> invokes = new List<Pending>(), destroys = new List<Pending>();
        internal static bool building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> buildIndex = new List<string>();
        static string requested;
        static AsyncOperation loading;

        public static string scene { get; private set; }

        /// <summary>A scene was loaded and its scripts have not started yet.</summary>
        public static bool loaded { get; private set; }

        /// <summary>The active objects of the loaded scene.</summary>
        public static IEnumerable<GameObject> Live() { return objects.Where(g => g.activeInHierarchy).ToList(); }

        public static void AddScene(string name, int index, Action build)
        {
            scenes[name] = build;
            while (buildIndex.Count <= index) buildIndex.Add(null);
            buildIndex[index] = name;
        }

        /// <summary>Forgets the loaded scene, the time and the keys: a fresh start of the application.</summary>
        public static void Reset()
        {
            Unload();
            Time.time = 0; Time.frameCount = 0; Time.timeScale = 1; Input.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer; Application.hasQuit = false;
            requested = null; scene = null;
        }

        static void Unload()
        {
            foreach (GameObject g in objects.ToList()) DestroyNow(g);
            // No object outlives a scene change here, since there is no DontDestroyOnLoad as in
            // Unity.
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Physics2D.contacts.Clear();
        }

        internal static AsyncOperation Request(string name)
        {
            requested = name;
            return loading = new AsyncOperation();
        }

        internal static string SceneAt(int index) { return buildIndex[index]; }

        /// <summary>Destroys the loaded scene's objects and builds the named one.</summary>
        public static void LoadScene(string name)
        {
            Unload();
            building = true;
            try { scenes[name](); } finally { building = false; }
            scene = name;
            loaded = true;
            foreach (GameObject g in objects.Where(g => g.transform.parent == null).ToList()) Activate(g);
        }

        /// <summary>Marks a host-held object as a prefab: out of the scene, never started.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            foreach (GameObject g in Tree(go)) { g.prefab = true; objects.Remove(g); }
            return go;
        }

        public static void Step(float dt)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtime += dt;
            Time.frameCount++;
            foreach (MonoBehaviour m in Scripts())
                if (!m.started && Running(m)) { m.started = true; Send(m, "Start"); }
            loaded = false;
            // Physics steps once per frame with that frame's delta time, where Unity runs it on a
            // fixed timestep zero or more times per frame and calls FixedUpdate, which is never
            // sent here.
            Physics2D.Step();
            Message("Update");
            foreach (Coroutine c in coroutines.ToList())
                if (c.frame < Time.frameCount && (c.current is WaitForSeconds ? Time.time >= c.until : c.current is WaitForSecondsRealtime r ? Time.realtime >= r.until : true)) Advance(c);
            foreach (Pending p in invokes.Where(p => Time.time >= p.at).ToList())
            {
                invokes.Remove(p);
                if (p.target != null) Send((MonoBehaviour)p.target, p.method);
            }
            Message("LateUpdate");
            Message("OnGUI");
            foreach (Pending p in destroys.Where(p => Time.time >= p.at).ToList())
            {
                destroys.Remove(p);
                DestroyNow(p.target);
            }
            Input.EndFrame();
            if (requested != null)
            {
                string name = requested;
                requested = null;
                AsyncOperation op = loading;
                LoadScene(name);
                op.isDone = true;
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() { return Object.FindObjectsOfType<MonoBehaviour>(); }

        static bool Running(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Message(string method)
        {
            foreach (MonoBehaviour m in Scripts())
                if (m.started && Running(m)) Send(m, method);
        }

        internal static void Send(Component c, string method, params object[] args)
        {
            MethodInfo m = Methods(c.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == args.Length);
            if (m != null) Call(c, m, args.Length == 0 ? null : args);
        }

        // An exception in a script is logged and the frame goes on, as in Unity.
        internal static void Call(Component c, MethodInfo m, object[] args)
        {
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        internal static MethodInfo[] Methods(Type type, string name)
        {
            if (!methodCache.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
                methodCache[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject)) yield return g;
        }

        // Awake on the first activation, OnEnable on each, for the active part of the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (building || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Wake(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        // Coroutines stop when their object is deactivated or destroyed.
        internal static void Deactivated() { coroutines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy || c.owner.destroyed); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            if (!c.owner.destroyed && c.owner.gameObject.activeInHierarchy)
            {
                try { more = c.routine.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            if (!more) { coroutines.Remove(c); return; }
            c.current = c.routine.Current;
            c.frame = Time.frameCount;
            if (c.current is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add(new Pending(obj, null, Time.time + t));
        }

        /// <summary>
        /// No OnDisable or OnDestroy message reaches the destroyed scripts here, while Unity sends
        /// both.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (GameObject g in Tree(go).Reverse().ToList())
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Attach(null);
                Deactivated();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                Deactivated();
            }
        }

        // Copies the whole hierarchy; references to objects inside it point at the copies.
        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Clone(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Activate(copy);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
                Clone(child.gameObject, map).transform.Attach(copy.transform);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            return value;
        }
    }
}
