// Stand-in for the Unity player's runtime: the object registry, the MonoBehaviour lifecycle (called by
// name, as the engine does), scene loading at the end of a frame, frames and the clock, coroutines, and
// Instantiate's cloning of a whole hierarchy. The host drives it; it is not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> allComponents = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
        static readonly List<Action> frameHooks = new List<Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>Exceptions thrown by scripts, logged and counted as the engine's console does.</summary>
        public static int ErrorCount;
        public static string LoadedScene = "";
        public static event Action<string> SceneLoaded;

        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static void AddScene(string name, Action builder) { scenes[name] = builder; }
        public static void AddFrameHook(Action hook) { frameHooks.Add(hook); }

        internal static void Register(GameObject go) { objects.Add(go); }

        /// <summary>Active, enabled components of a type, in the order their objects were made.</summary>
        public static List<T> Active<T>() where T : class { return ActiveOf(typeof(T)).Cast<T>().ToList(); }
        public static List<Component> ActiveOf(Type type)
        {
            return allComponents
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabledValue) && c.gameObject.activeInHierarchy)
                .ToList();
        }
        public static GameObject FindActive(string name)
        {
            return Objects.LastOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            allComponents.Add(c);
            if (c is MonoBehaviour added) behaviours.Add(added);
            if (building || !(c is MonoBehaviour mb)) return;
            if (c.gameObject.activeInHierarchy && c.gameObject.woken) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabledValue && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }

        static void WakeTree(GameObject root)
        {
            foreach (GameObject g in Subtree(root).ToList())
            {
                if (!g.activeInHierarchy) continue;
                g.woken = true;
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Wake(mb);
            }
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building) return;
            if (nowActive) { WakeTree(go); return; }
            foreach (GameObject g in Subtree(go).ToList())
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                    if (mb.awoken && mb.enabledValue)
                    {
                        StopCoroutines(mb);
                        Call(mb, "OnDisable");
                    }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy || !b.gameObject.woken) return;
            if (b.enabledValue) Wake(mb);
            else Call(mb, "OnDisable");
        }

        static MethodInfo Find(Type type, string method)
        {
            if (methodCache.TryGetValue((type, method), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methodCache[(type, method)] = found;
            return found;
        }

        static void Call(MonoBehaviour mb, string method)
        {
            MethodInfo m = Find(mb.GetType(), method);
            if (m == null) return;
            try
            {
                object result = m.Invoke(mb, null);
                // Any message that returns an IEnumerator is run as a coroutine, Update included;
                // Unity allows this for Start and some event messages but reports an error for
                // Update.
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        public static void LogException(Exception e)
        {
            ErrorCount++;
            Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return behaviours.Where(mb => mb.awoken && mb.enabledValue && !mb.destroyed && mb.gameObject.woken && mb.gameObject.activeInHierarchy).ToList();
        }

        // ---- frames ----
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour mb in Live())
                if (!mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in Live())
                if (mb.started && !mb.destroyed && mb.enabledValue && mb.gameObject.activeInHierarchy) Call(mb, "Update");
            RunCoroutines();
            foreach (Action hook in frameHooks.ToList())
            {
                try { hook(); } catch (Exception e) { LogException(e); }
            }
            foreach (MonoBehaviour mb in Live())
                if (mb.started && !mb.destroyed) Call(mb, "LateUpdate");
            // OnGUI is called exactly once per frame here, after LateUpdate; Unity may call it
            // several times a frame, once per GUI event such as layout and repaint.
            foreach (MonoBehaviour mb in Live())
                if (!mb.destroyed) Call(mb, "OnGUI");
            // A requested load, plain or async, happens at the end of the frame that asked for it,
            // and its AsyncOperation is marked done at that moment; Unity's async loads take
            // frames of their own.
            if (pendingScene != null) LoadNow();
        }

        // ---- scenes ----
        internal static void RequestLoad(string name, AsyncOperation operation)
        {
            pendingScene = name;
            pendingOperation = operation;
        }

        /// <summary>Loads a scene at once: what the player does with the first scene.</summary>
        public static void LoadNow(string name) { pendingScene = name; LoadNow(); }

        static void LoadNow()
        {
            string name = pendingScene;
            AsyncOperation op = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            if (!scenes.TryGetValue(name, out Action builder)) throw new InvalidOperationException("no scene named " + name);
            foreach (GameObject g in Objects.Where(o => o.transform.parent == null && !o.keepOnLoad).ToList()) Destroy(g);
            int first = objects.Count;
            LoadedScene = name;
            building = true;
            try { builder(); } finally { building = false; }
            if (op != null) op.isDone = true;
            foreach (GameObject g in objects.Skip(first).ToList())
                if (g.transform.parent == null) WakeTree(g);
            SceneLoaded?.Invoke(name);
        }

        // ---- destroy ----
        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            // Destroying a Transform here tears down its whole GameObject and subtree, while Unity
            // refuses to destroy a Transform and logs an error; all of it also takes effect before
            // this returns, where Unity's Object.Destroy waits until the end of the frame.
            if (obj is Component c && !(obj is Transform))
            {
                if (c is MonoBehaviour mb) Unload(mb);
                StopCoroutines(c as MonoBehaviour);
                c.destroyed = true;
                return;
            }
            GameObject root = obj is GameObject g ? g : ((Component)obj).gameObject;
            List<GameObject> tree = Subtree(root).ToList();
            foreach (GameObject go in tree)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) Unload(mb);
            root.transform.parent?.children.Remove(root.transform);
            foreach (GameObject go in tree)
            {
                foreach (Component comp in go.components)
                {
                    StopCoroutines(comp as MonoBehaviour);
                    comp.destroyed = true;
                }
                go.destroyed = true;
            }
            objects.RemoveAll(o => o.destroyed);
            allComponents.RemoveAll(x => x.destroyed);
            behaviours.RemoveAll(x => x.destroyed);
            cameras.RemoveAll(x => x.destroyed);
        }

        /// <summary>What a woken script is told when it goes: OnDisable if it was running, then OnDestroy.</summary>
        static void Unload(MonoBehaviour mb)
        {
            if (!mb.awoken) return;
            if (mb.enabledValue && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
            Call(mb, "OnDestroy");
        }

        // ---- coroutines ----
        class CoroutineState
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingOn;
            public float resumeAt;
            public Coroutine handle;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var state = new CoroutineState { owner = owner, handle = new Coroutine() };
            state.stack.Push(routine);
            Step(state);
            if (!state.handle.done) coroutines.Add(state);
            return state.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            if (owner == null) return;
            foreach (CoroutineState s in coroutines.Where(s => s.owner == (object)owner).ToList())
            {
                s.handle.done = true;
                coroutines.Remove(s);
            }
        }

        static bool Ready(CoroutineState s)
        {
            switch (s.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= s.resumeAt - 1e-4f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void Step(CoroutineState s)
        {
            while (s.stack.Count > 0)
            {
                bool more;
                try { more = s.stack.Peek().MoveNext(); }
                catch (Exception e) { LogException(e); s.stack.Clear(); break; }
                if (!more) { s.stack.Pop(); continue; }
                object y = s.stack.Peek().Current;
                if (y is IEnumerator nested) { s.stack.Push(nested); continue; }
                s.waitingOn = y;
                if (y is WaitForSeconds w) s.resumeAt = Time.time + w.seconds;
                return;
            }
            s.handle.done = true;
        }

        static void RunCoroutines()
        {
            foreach (CoroutineState s in coroutines.ToList())
            {
                if (s.handle.done || s.owner.destroyed) { coroutines.Remove(s); continue; }
                if (!Ready(s)) continue;
                Step(s);
                if (s.handle.done) coroutines.Remove(s);
            }
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject sourceRoot = original is GameObject g ? g : ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> tree = Subtree(sourceRoot).ToList();
            bool wasBuilding = building;
            building = true;
            try
            {
                foreach (GameObject src in tree)
                {
                    var copy = new GameObject(src.name) { layer = src.layer, activeSelfValue = src.activeSelfValue };
                    map[src] = copy;
                    map[src.transform] = copy.transform;
                    foreach (Component c in src.components.Skip(1))
                    {
                        // Components are made without running constructors or field initializers,
                        // and CopyFields then copies every instance field, private and
                        // non-serialized ones included; Unity's Instantiate copies only serialized
                        // fields, so other fields on a Unity clone keep their initial values.
                        var cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                        map[c] = cc;
                        copy.components.Add(cc);
                        allComponents.Add(cc);
                        if (cc is MonoBehaviour mb) behaviours.Add(mb);
                    }
                }
                foreach (GameObject src in tree)
                {
                    var copy = (GameObject)map[src];
                    Transform st = src.transform, ct = copy.transform;
                    ct.localPosition = st.localPosition;
                    ct.localRotation = st.localRotation;
                    ct.localScale = st.localScale;
                    if (src != sourceRoot) ct.SetParent((Transform)map[st.parent]);
                    foreach (Component c in src.components.Skip(1)) CopyFields(c, (Component)map[c], map, copy);
                }
            }
            finally { building = wasBuilding; }
            var root = (GameObject)map[sourceRoot];
            root.name = sourceRoot.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent);
            if (!building && root.activeInHierarchy) WakeTree(root);
            return (Object)map[original];
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map, GameObject owner)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
            to.owner = owner;
            to.instanceId = new Object().instanceId;
            to.destroyed = false;
            if (to is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (map.TryGetValue(value, out object mapped)) return mapped;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Arrays and generic lists are copied with their elements remapped, but any other
            // reference, such as a dictionary or a plain class instance, ends up shared by the
            // original and the clone; Unity copies serializable classes by value and leaves
            // unserialized ones to the clone's own initializers.
            return value;
        }
    }
}
