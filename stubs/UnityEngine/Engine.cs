// Stand-in for the Unity engine (UnityEngine), written for this project: Engine is not Unity API; it is the
// small driver the host uses to play Unity's part (scene list, frame loop, messages, destruction, level loads,
// input, prefabs). Prefabs registered here should be blank placeholders whose components have no
// side-effecting Awake: their Awake already ran when the host added them, and runs again on each Instantiate.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Live scene objects (roots and children) in creation order; prefab assets are not in it.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static string pendingLevel, typed = "";

        class InvokeCall { public MonoBehaviour target; public string method; public double next; public float rate; }
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();

        static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
        static HashSet<int> nextButtons = new HashSet<int>();
        static Vector3 nextMouse;
        static string nextTyped = "";

        public static float FrameTime = 1 / 30f;
        public static Action<string> SceneLoader { get; set; }
        public static string LoadedLevel { get; private set; }
        public static bool QuitRequested { get; internal set; }

        static int seed;
        public static int Seed { get => seed; set { seed = value; Random.rng = new System.Random(value); } }

        static string resourcesFolder;
        static bool resourcesFolderSet;
        public static string ResourcesFolder
        {
            get
            {
                if (!resourcesFolderSet)
                {
                    resourcesFolderSet = true;
                    for (var dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
                    {
                        string candidate = Path.Combine(dir.FullName, "Assets", "Resources");
                        if (Directory.Exists(candidate)) { resourcesFolder = candidate; break; }
                    }
                }
                return resourcesFolder;
            }
            set { resourcesFolder = value; resourcesFolderSet = true; }
        }

        static string prefsFile = "PlayerPrefs.xml";
        public static string PlayerPrefsFile { get => prefsFile; set { prefsFile = value; PlayerPrefs.Drop(); } }

        public static void RegisterPrefab(string path, GameObject prefab)
        {
            if (prefab.transform.parent != null) prefab.transform.SetParentRaw(null);
            var all = new List<GameObject>();
            Collect(prefab, all);
            foreach (GameObject go in all) { go.isAsset = true; scene.Remove(go); }
            prefabs[path] = prefab;
        }

        public static void SetInput(IEnumerable<KeyCode> keys, IEnumerable<int> mouseButtons, Vector3 mousePosition, string typed)
        {
            nextKeys = new HashSet<KeyCode>(keys ?? Enumerable.Empty<KeyCode>());
            nextButtons = new HashSet<int>(mouseButtons ?? Enumerable.Empty<int>());
            nextMouse = mousePosition;
            nextTyped = typed ?? "";
        }

        /// <summary>
        /// Each step advances time by the fixed FrameTime, where Unity's deltaTime varies from
        /// frame to frame, and calls OnGUI once per behaviour, where Unity may call it several
        /// times a frame for separate events.
        /// </summary>
        public static void Step()
        {
            Time.deltaTime = FrameTime;
            Time.now += FrameTime;
            Input.prevKeys = Input.keys; Input.keys = new HashSet<KeyCode>(nextKeys);
            Input.prevButtons = Input.buttons; Input.buttons = new HashSet<int>(nextButtons);
            Input.mousePosition = nextMouse;
            typed = nextTyped; nextTyped = "";
            if (Input.GetKeyDown(KeyCode.Return)) typed += "\n";
            GUIUtility.lastId = 0;

            var behaviours = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
                if (!go.destroyed) foreach (Component c in go.components) if (c is MonoBehaviour mb) behaviours.Add(mb);

            foreach (MonoBehaviour mb in behaviours)
                if (!mb.destroyed && !mb.started && mb.enabled) { mb.started = true; Send(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) Send(mb, "Update");
            foreach (MonoBehaviour mb in behaviours) if (Runs(mb)) Send(mb, "LateUpdate");
            foreach (MonoBehaviour mb in behaviours)
                if (Runs(mb)) { GUI.matrix = Matrix4x4.identity; GUI.color = Color.white; Send(mb, "OnGUI"); }
            RunInvokes();
            ProcessDestroys();
            if (pendingLevel != null) { string level = pendingLevel; pendingLevel = null; LoadLevelNow(level); }
            typed = "";
        }

        public static void LoadScene(string name)
        {
            ProcessDestroys();
            LoadLevelNow(name);
        }

        public static void Reset()
        {
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            scene.Clear();
            pendingDestroy.Clear();
            invokes.Clear();
            pendingLevel = null;
            Time.now = 0; Time.deltaTime = 0;
            nextKeys.Clear(); nextButtons.Clear(); nextMouse = Vector3.zero; nextTyped = ""; typed = "";
            Input.keys.Clear(); Input.prevKeys.Clear(); Input.buttons.Clear(); Input.prevButtons.Clear();
            Input.mousePosition = Vector3.zero;
            GUI.Reset();
            QuitRequested = false;
            LoadedLevel = null;
            Seed = seed;
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.enabled;

        static void LoadLevelNow(string name)
        {
            var doomed = new List<GameObject>();
            foreach (GameObject go in scene) if (!go.destroyed && !Kept(go)) doomed.Add(go);
            DestroyNow(doomed, new List<Component>());
            ProcessDestroys();
            LoadedLevel = name;
            Console.WriteLine("Loading level " + name);
            SceneLoader?.Invoke(name);
        }

        static bool Kept(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject.keep) return true;
            return false;
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject g && g.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
            if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            if (into.Contains(go)) return;
            into.Add(go);
            foreach (Transform child in go.transform.children) Collect(child.gameObject, into);
        }

        static void ProcessDestroys()
        {
            for (int round = 0; pendingDestroy.Count > 0 && round < 100; round++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                var gos = new List<GameObject>();
                var comps = new List<Component>();
                foreach (Object o in batch)
                {
                    if (o.destroyed) continue;
                    if (o is GameObject go) Collect(go, gos);
                    else if (o is Component c) comps.Add(c);
                    else o.destroyed = true;
                }
                DestroyNow(gos, comps);
            }
        }

        /// <summary>
        /// Behaviours get OnDisable here but never OnDestroy, which Unity sends to destroyed
        /// behaviours.
        /// </summary>
        static void DestroyNow(List<GameObject> gos, List<Component> comps)
        {
            var disable = new List<MonoBehaviour>();
            foreach (GameObject go in gos) foreach (Component c in go.components) if (c is MonoBehaviour mb) disable.Add(mb);
            foreach (Component c in comps) if (c is MonoBehaviour mb && !disable.Contains(mb)) disable.Add(mb);
            foreach (MonoBehaviour mb in disable) if (!mb.destroyed && mb.enabled && mb.awoken) Send(mb, "OnDisable");
            foreach (Component c in comps) { c.destroyed = true; c.gameObject?.components.Remove(c); }
            foreach (GameObject go in gos)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                Transform p = go.transform.parent;
                if (p != null && !gos.Contains(p.gameObject)) p.children.Remove(go.transform);
            }
            scene.RemoveAll(g => g.destroyed);
            invokes.RemoveAll(i => i.target.destroyed);
        }

        // ---- instantiation ----
        internal static Object CloneObject(GameObject original, Component wanted)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clones = new List<Component>();
            GameObject root = CloneTree(original, null, map, clones);
            root.name = original.name + "(Clone)";
            root.transform.localPosition = original.transform.position;
            root.transform.localRotation = original.transform.rotation;
            foreach (Component c in clones)
            {
                if (!(c is MonoBehaviour)) continue;
                for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
            }
            // Only Awake is sent to the clones; Unity's Instantiate also sends OnEnable to enabled
            // behaviours on an active object.
            foreach (Component c in clones)
                if (c is MonoBehaviour mb && !mb.destroyed) { mb.awoken = true; Send(mb, "Awake"); }
            return wanted == null ? root : map[wanted];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> clones)
        {
            var go = new GameObject { name = src.name, tag = src.tag };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.SetParentRaw(parent);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)c.CloneAsset();
                copy.destroyed = false;
                go.Attach(copy);
                copy.AfterClone();
                map[c] = copy;
                clones.Add(copy);
            }
            foreach (Transform child in src.transform.children.ToArray())
                if (!child.destroyed) CloneTree(child.gameObject, go.transform, map, clones);
            return go;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        // Calls the named parameterless method if the component has one; an exception is logged, not thrown.
        internal static bool Send(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try { m.Invoke(c, null); }
            catch (Exception e) { LogException(e); }
            return true;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            string[] frames = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
            string frame = frames.FirstOrDefault(l => !l.StartsWith("at System.") && !l.StartsWith("at Microsoft.")) ?? frames.FirstOrDefault();
            Console.WriteLine("Error: " + e.GetType().FullName + ": " + e.Message + (frame != null ? " (" + frame + ")" : ""));
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeatRate)
        {
            invokes.Add(new InvokeCall { target = target, method = method, next = Time.now + time, rate = repeatRate });
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                for (int n = 0; n < 1000 && invokes.Contains(call) && !call.target.destroyed && Time.now + 1e-7 >= call.next; n++)
                {
                    if (call.rate > 0) call.next += call.rate; else invokes.Remove(call);
                    if (!Send(call.target, call.method))
                    {
                        Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.method + " couldn't be called.");
                        invokes.Remove(call);
                    }
                }
            }
        }

        // ---- types by name ----
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        internal static Type FindType(string name)
        {
            if (name == null) return null;
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types.Where(x => x != null).ToArray(); }
                foreach (Type t in all)
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) return types[name] = t;
            }
            return null;
        }
    }
}
