// A stand-in for Unity: the engine loop that Unity itself would run, with a small host API for the
// example program and the tests.
//
// Host API (EngineHost):
//   RegisterScene(name, builder)   a builder makes a scene's objects in code; SceneManager loads it.
//   LoadScene(name)                builds a registered scene at once (the first scene of a run).
//   Build(action)                  runs action; the objects it makes go live together at its end.
//   Prefab(gameObject)             marks an object and its children as an asset: never live or found.
//   Step(frames)                   runs frames of 0.02 s x Time.timeScale each.
//   Press(keys) / Release(keys)    hold or let go of keys; GetKeyDown/Up see the change next frame.
//   PressButton(name) / ReleaseButton(name), SetAxis(name, value)   buttons and axes by name.
//   Reset()                        drops every object, prefab, scene, key and time, for a new run.
// Objects a host makes outside Build go live at the start of the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameSeconds = 0.02f;

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Object> frameDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        static bool inFrame;
        static string sceneToLoad;
        static AsyncOperation asyncLoad;
        static double fixedAccumulator;

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldBefore = new HashSet<KeyCode>();
        internal static readonly HashSet<string> buttons = new HashSet<string>(), buttonsBefore = new HashSet<string>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static int FrameCount { get; private set; }
        public static string ActiveScene { get; private set; } = "";

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            pending.Clear();
            coroutines.Clear();
            timedDestroys.Clear();
            frameDestroys.Clear();
            builders.Clear();
            held.Clear(); heldBefore.Clear(); buttons.Clear(); buttonsBefore.Clear(); axes.Clear();
            sceneToLoad = null;
            asyncLoad = null;
            ActiveScene = "";
            FrameCount = 0;
            fixedAccumulator = 0;
            Time.Reset();
            Application.isQuitting = false;
            AudioListener.pause = false;
            Cursor.visible = true;
            Physics2D.Reset();
            Debug.Errors.Clear();
        }

        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            if (building == 0) GoLivePending();
        }

        public static void LoadScene(string name)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' has no builder.");
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            coroutines.Clear();
            timedDestroys.Clear();
            frameDestroys.Clear();
            ActiveScene = name;
            Build(builders[name]);
        }

        public static GameObject Prefab(GameObject go) { MarkAsset(go); return go; }

        public static void Press(params KeyCode[] keys) { foreach (KeyCode k in keys) held.Add(k); }
        public static void Release(params KeyCode[] keys) { foreach (KeyCode k in keys) held.Remove(k); }
        public static void PressButton(string name) { buttons.Add(name); }
        public static void ReleaseButton(string name) { buttons.Remove(name); }
        public static void SetAxis(string name, float value) { axes[name] = value; }

        /// <summary>Every scene object (live or about to go live), not prefabs.</summary>
        public static IEnumerable<GameObject> Objects() { return objects.ToArray(); }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Application.isQuitting; i++) StepFrame();
        }

        static void StepFrame()
        {
            GoLivePending();
            inFrame = true;
            try
            {
                FrameCount++;
                Time.Advance(FrameSeconds);
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    float frameDelta = Time.deltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    foreach (MonoBehaviour mb in Running()) if (Runs(mb)) Invoke(mb, "FixedUpdate", null, false);
                    Physics2D.Simulate(Time.fixedDeltaTime);
                    Time.deltaTime = frameDelta;
                }
                foreach (MonoBehaviour mb in Running()) if (Runs(mb)) Invoke(mb, "Update", null, false);
                RunCoroutines();
                foreach (GameObject go in objects.ToArray())
                    if (go.isLive && go.activeInHierarchy)
                        foreach (IFrameTick t in go.GetComponents<IFrameTick>()) if (((Behaviour)t).enabled) t.Tick();
                EndOfFrame();
            }
            finally
            {
                inFrame = false;
                heldBefore.Clear(); heldBefore.UnionWith(held);
                buttonsBefore.Clear(); buttonsBefore.UnionWith(buttons);
            }
        }

        static bool Runs(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.started && mb.enabled && mb.gameObject.isLive && mb.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.isLive && !go.destroyed && go.activeInHierarchy)
                    foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static void RunStarts()
        {
            for (int round = 0; round < 100; round++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Running())
                {
                    if (mb.started || mb.destroyed || !mb.awoken || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    Invoke(mb, "Start", null, false);
                }
                if (!any) return;
            }
        }

        static void EndOfFrame()
        {
            foreach (var entry in timedDestroys.ToArray())
                if (Time.timeAsDouble >= entry.Value - 1e-6) { timedDestroys.Remove(entry); frameDestroys.Add(entry.Key); }
            while (frameDestroys.Count > 0)
            {
                Object[] batch = frameDestroys.ToArray();
                frameDestroys.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            if (asyncLoad != null)
            {
                asyncLoad.frames++;
                asyncLoad.progress = Mathf.Min(0.9f, asyncLoad.frames * 0.3f);
                if (asyncLoad.frames >= 4 && sceneToLoad == null)
                {
                    AsyncOperation op = asyncLoad;
                    asyncLoad = null;
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                if (asyncLoad != null) { asyncLoad.progress = 1f; asyncLoad.isDone = true; asyncLoad = null; }
                LoadScene(name);
            }
        }

        // ---- scenes, for SceneManager ----

        internal static bool RequestLoad(string name)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return false;
            }
            sceneToLoad = name;
            return true;
        }

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            AsyncOperation op = new AsyncOperation { sceneName = name };
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            asyncLoad = op;
            return op;
        }

        // ---- object life ----

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in objects.ToArray()) if (go.isLive && !go.destroyed) yield return go;
        }

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            if (inFrame && building == 0) go.isLive = true; else pending.Add(go);
        }

        internal static void MarkAsset(GameObject go)
        {
            go.isAsset = true;
            go.isLive = false;
            objects.Remove(go);
            pending.Remove(go);
            foreach (Transform child in go.transform.children) MarkAsset(child.gameObject);
        }

        static void GoLivePending()
        {
            GameObject[] batch = pending.ToArray();
            pending.Clear();
            GoLive(batch);
        }

        static void GoLive(IList<GameObject> batch)
        {
            foreach (GameObject go in batch) pending.Remove(go);
            foreach (GameObject go in batch) if (!go.isAsset && !go.destroyed) go.isLive = true;
            foreach (GameObject go in batch) if (go.isLive && go.activeInHierarchy) Wake(go);
        }

        /// <summary>Awake then OnEnable for each script of an object that is live and active.</summary>
        static void Wake(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb) WakeOne(mb);
        }

        static void WakeOne(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Invoke(mb, "Awake", null, false);
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", null, false);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.isLive && c.gameObject.activeInHierarchy) WakeOne(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.isLive) return;
            List<GameObject> tree = new List<GameObject>();
            Collect(go, tree);
            foreach (GameObject g in tree)
            {
                if (g != go && !g.activeSelf) continue;
                if (nowActive) Wake(g);
                else
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken)
                        {
                            if (mb.enabled) Invoke(mb, "OnDisable", null, false);
                            StopCoroutines(mb, null);
                        }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.gameObject.isLive && mb.gameObject.activeInHierarchy)
            {
                if (mb.enabled) WakeOne(mb);
                else if (mb.awoken) Invoke(mb, "OnDisable", null, false);
            }
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, into);
        }

        internal static void QueueDestroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (t <= 0f) frameDestroys.Add(obj);
            else timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.isAsset) { Debug.LogError("Destroying assets is not permitted: " + go.name); return; }
                List<GameObject> tree = new List<GameObject>();
                Collect(go, tree);
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToArray()) DestroyComponent(c, g.isLive && g.activeInHierarchy);
                foreach (GameObject g in tree) { g.destroyed = true; objects.Remove(g); pending.Remove(g); }
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                DestroyComponent(c, c.gameObject.isLive && c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.enabled) Invoke(mb, "OnDisable", null, false);
                Invoke(mb, "OnDestroy", null, false);
                StopCoroutines(mb, null);
            }
            c.destroyed = true;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a message on one script, as Unity does; false when the script has no such method.</summary>
        internal static bool Invoke(MonoBehaviour mb, string name, object arg, bool isSendMessage)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg == null) args[0] = pt.IsValueType ? Activator.CreateInstance(pt) : null;
                else if (pt.IsInstanceOfType(arg)) args[0] = arg;
                else if (arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt)) args[0] = Convert.ChangeType(arg, pt);
                else { Debug.LogError("Message " + name + " has the wrong argument type on " + mb.name); return true; }
            }
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + mb.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
            }
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = mb, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in coroutine of " + c.owner.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more) { c.done = true; return; }
            c.waiting = c.routine.Current;
            c.startedFrame = FrameCount;
            if (c.waiting is WaitForSeconds w) c.resumeAt = Time.timeAsDouble + w.seconds;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (c.startedFrame >= FrameCount) continue;
                if (c.waiting is WaitForSeconds && Time.timeAsDouble < c.resumeAt - 1e-6) continue;
                Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == mb && (routine == null || ReferenceEquals(c.routine, routine))) c.done = true;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> made = new List<GameObject>();
            building++;
            GameObject root;
            try
            {
                root = CloneTree(source, null, map, made);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, false);
                if (position.HasValue) root.transform.position = position.Value;
                else if (parent == null) root.transform.position = source.transform.position;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                else if (parent == null) root.transform.rotation = source.transform.rotation;
            }
            finally { building--; }
            if (building == 0) GoLive(made);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            made.Add(copy);
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            Transform t = copy.transform;
            if (parent != null) { t.parentTransform = parent; parent.children.Add(t); }
            t.localPosition = source.transform.localPosition;
            t.localRotation = source.transform.localRotation;
            t.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = copy;
                copy.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, t, map, made);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            Assembly engine = typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly && t.Assembly != engine) continue;
                    bool serialized = t.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField));
                    if (!serialized) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IDictionary dict)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry e in dict) copy[e.Key] = Remap(e.Value, map);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
