// Stand-in for the engine's player loop: life-cycle calls, coroutines, destruction, scene loading, and the API that the host and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Loop
    {
        /// <summary>
        /// Every frame here lasts exactly 0.02 seconds, so at time scale 1 each frame runs one
        /// FixedUpdate; in Unity frame lengths vary, and a frame may run none or several.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static string pendingScene;
        static int building;
        static double fixedAccumulator;
        internal static double time, realTime;
        internal static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static HashSet<string> clicksNow = new HashSet<string>(), clicksNext = new HashSet<string>();
        internal static List<string> guiNow = new List<string>();

        public static int Frame { get; private set; }
        public static string ActiveScene { get; private set; } = "";
        /// <summary>Every line printed since the last Reset.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The last frame's GUI calls.</summary>
        public static List<string> GuiLines { get; private set; } = new List<string>();
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed);
        public static IEnumerable<Component> Components(GameObject go) => go.components.Where(c => !c.destroyed);

        public static void Print(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        // ---- scenes ----

        public static void Register(string name, int buildIndex, Action build) => scenes[name] = (buildIndex, build);

        /// <summary>Loads a scene at once (the host's start and the tests).</summary>
        public static void Load(string name)
        {
            pendingScene = name;
            Settle();
        }

        public static void Load(int buildIndex)
        {
            RequestLoad(buildIndex);
            Settle();
        }

        internal static void RequestLoad(string name) => pendingScene = name;
        internal static void RequestLoad(int index)
        {
            string name = scenes.FirstOrDefault(s => s.Value.index == index).Key;
            if (name == null) Debug.LogError($"Scene with build index {index} couldn't be loaded because it has not been added to the build settings");
            else pendingScene = name;
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var scene))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DestroyNow(go);
            ActiveScene = name;
            Print($"[scene] {name}");
            Build(scene.build);
        }

        /// <summary>Runs a builder with the life cycle held back, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) WakeTree(go);
        }

        // ---- frames ----

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) OneFrame();
        }

        /// <summary>Runs for simulated real seconds, 50 frames a second.</summary>
        public static void Run(float seconds) => Step((int)Math.Round(seconds / FrameTime));

        public static void PressKey(KeyCode key) => keysNext.Add(key);
        public static void HoldAxis(string name, float value) => axes[name] = value;
        public static void ClickGui(string text) => clicksNext.Add(text);

        static void OneFrame()
        {
            Frame++;
            keysNow = keysNext;
            keysNext = new HashSet<KeyCode>();
            double delta = FrameTime * Time.timeScale;
            time += delta;
            realTime += FrameTime;
            RunStarts();
            fixedAccumulator += delta;
            while (fixedAccumulator >= FrameTime - 1e-6)
            {
                fixedAccumulator -= FrameTime;
                Broadcast("FixedUpdate");
                Physics.Simulate();
            }
            Broadcast("Update");
            RunCoroutines();
            Broadcast("LateUpdate");
            GUI.BeginFrame();
            clicksNow = clicksNext;
            clicksNext = new HashSet<string>();
            guiNow = new List<string>();
            // Unity calls OnGUI several times a frame, once for layout and again for repaint and
            // each input event; here it runs once a frame, with that frame's clicks.
            Broadcast("OnGUI");
            GuiLines = guiNow;
            Settle();
        }

        /// <summary>End of frame: due destructions, then a requested scene load.</summary>
        public static void Settle()
        {
            foreach (var d in doomed.Where(d => d.at <= time + 1e-4).ToList())
            {
                doomed.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene == null) return;
            string name = pendingScene;
            pendingScene = null;
            LoadNow(name);
        }

        /// <summary>Back to an empty world at time 0 (for the tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            doomed.Clear();
            pendingScene = null;
            time = realTime = fixedAccumulator = 0;
            Frame = 0;
            Time.timeScale = 1;
            ActiveScene = "";
            Log.Clear();
            GuiLines = new List<string>();
            keysNext.Clear();
            clicksNext.Clear();
            axes.Clear();
            RenderSettings.skybox = null;
            Terrain.activeTerrain = null;
            Physics.contacts.Clear();
        }

        static IEnumerable<Behaviour> Behaviours() =>
            objects.ToList().SelectMany(o => o.components.OfType<Behaviour>().ToList());

        static void RunStarts()
        {
            foreach (Behaviour b in Behaviours())
                if (b.awoken && !b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (Behaviour b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy && Method(b.GetType(), message, 0) != null)
                    Call(b, message);
        }

        // ---- life cycle ----

        internal static void ComponentAdded(Component c)
        {
            if (building == 0 && c is Behaviour b && c.gameObject.activeInHierarchy) Wake(b);
        }

        static void Wake(Behaviour b)
        {
            b.awoken = true;
            Call(b, "Awake");
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
        }

        static void WakeTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                if (!b.awoken && !b.destroyed) Wake(b);
            foreach (Transform child in go.transform.children.ToList()) WakeTree(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            if (building > 0 || go.activeInHierarchy == wasActive) return;
            if (wasActive) DisableTree(go);
            else EnableTree(go);
        }

        static void EnableTree(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.destroyed || !go.activeInHierarchy) continue;
                if (!b.awoken) Wake(b);
                else if (b.enabled) Call(b, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) EnableTree(child.gameObject);
        }

        static void DisableTree(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
                if (b is MonoBehaviour m) StopCoroutines(m, c => true);
            }
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.active) DisableTree(child.gameObject);
        }

        internal static MethodInfo Method(Type type, string name, int args)
        {
            if (!methods.TryGetValue((type, name, args), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
                methods[(type, name, args)] = m;
            }
            return m;
        }

        /// <summary>Calls a script's method by name, as the engine does, reporting what it throws.</summary>
        internal static object Call(Behaviour b, string name, params object[] args)
        {
            MethodInfo m = Method(b.GetType(), name, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(b, args);
                if (name == "Start" && result is IEnumerator e) StartCoroutine((MonoBehaviour)b, e);
                return result;
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>SendMessage to one script: the method taking the value, else the one taking nothing.</summary>
        internal static bool Message(MonoBehaviour b, string name, object value)
        {
            MethodInfo one = Method(b.GetType(), name, 1), none = Method(b.GetType(), name, 0);
            if (one != null && (value == null ? !one.GetParameters()[0].ParameterType.IsValueType || none == null
                                              : one.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
                Call(b, name, value);
            else if (none != null) Call(b, name);
            else return false;
            return true;
        }

        public static void LogException(Exception e)
        {
            var frame = new System.Diagnostics.StackTrace(e).GetFrames()?.FirstOrDefault(f => f.GetMethod()?.DeclaringType != null);
            string at = frame == null ? "" : $" (at {frame.GetMethod().DeclaringType.Name}.{frame.GetMethod().Name})";
            Print($"ERROR: {e.GetType().Name}: {e.Message}{at}");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            Advance(c);
            if (!c.done) coroutines.Add(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner) && which(c))) c.done = true;
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitFor = top.Current;
                c.yieldFrame = Frame;
                if (top.Current is WaitForSeconds w) c.until = time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c)
        {
            if (Frame <= c.yieldFrame) return false;
            if (c.waitFor is WaitForSeconds) return time >= c.until - 1e-4;
            if (c.waitFor is Coroutine other) return other.done;
            // Only WaitForSeconds and Coroutine are told apart: any other yielded value, such as
            // null, WaitForEndOfFrame or WaitForFixedUpdate, resumes in the next frame after
            // Update, whereas Unity resumes WaitForEndOfFrame at the end of the same frame and
            // WaitForFixedUpdate after the next FixedUpdate.
            return true;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (Ready(c)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction and copies ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj) doomed.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                // Scripts get OnDisable here, but not the OnDestroy that Unity calls on each
                // script of a destroyed object; the whole tree is then marked destroyed at once.
                if (go.activeInHierarchy) DisableTree(go);
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                // A single destroyed component also gets no OnDestroy here, unlike Unity.
                if (c is Behaviour b && b.awoken && b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) MarkDestroyed(child.gameObject);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Copies a GameObject with its children and components; references inside the copied tree point at the copies.</summary>
        internal static Object Clone(Object original, Vector3? position = null, Quaternion? rotation = null)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            building++;
            try
            {
                copy = CopyTree(source, map);
                foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform))) Remap(c, map);
            }
            finally { building--; }
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            if (building == 0) WakeTree(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer, active = source.active };
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field as it stands, private and unserialized ones
                // included, and shares any referenced list or plain class object with the
                // original; Unity's Instantiate copies serialized fields only, making copies of
                // serializable lists and classes, and leaves the other fields at their initial
                // values.
                var clone = (Component)memberwiseClone.Invoke(c, null);
                clone.gameObject = go;
                if (clone is Behaviour b) b.awoken = b.started = false;
                go.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only single Object fields and Object arrays are pointed at the copies; a
                    // List of Objects stays shared and keeps pointing into the original tree,
                    // whereas Unity also remaps references held in lists.
                    if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
                    else if (f.GetValue(c) is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                    {
                        var copy = (Object[])array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out Object m)) copy[i] = m;
                        f.SetValue(c, copy);
                    }
                }
        }

        internal static IEnumerable<Object> Live() =>
            objects.Where(o => o.activeInHierarchy).ToList().SelectMany(o => o.components.Cast<Object>().Prepend(o));
    }
}
