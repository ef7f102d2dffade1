// Stands in for Unity's player loop: EngineHost (the host's hook), frames, lifecycle messages, coroutines,
// Invoke, scene loading, triggers; and Time, Input, Application, SceneManagement, WaitForSeconds, WaitForEndOfFrame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) { Runtime.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void ClearScenes() { Runtime.scenes.Clear(); }
        public static void Reset() { Runtime.Reset(); }
        public static void LoadScene(int index) { Runtime.RequestLoad(index, index.ToString(), true); }
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Runtime.Frame(); }

        public static void SetMouse(Vector3 position, bool buttonDown) { Input.nextPosition = position; Input.nextDown = buttonDown; }
        public static void PressKey(KeyCode key) { Input.nextKeys.Add(key); }

        public static GameObject CreatePrefab(string name) { return new GameObject(name, true, true); }

        public static GameObject[] AllGameObjects() { return Runtime.objects.FindAll(g => !g.destroyed && !g.transform.root.gameObject.prefab).ToArray(); }

        public static void SendApplicationPause(bool paused) { Runtime.Broadcast("OnApplicationPause", paused); }
        public static void Quit() { Runtime.Broadcast("OnApplicationQuit"); }
    }

    internal static class Runtime
    {
        internal class Invocation { internal MonoBehaviour owner; internal string method; internal float due; }

        internal static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly List<KeyValuePair<AsyncOperation, int>> loads = new List<KeyValuePair<AsyncOperation, int>>();
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static float time;
        internal static int frame, activeScene = -1;
        static int pendingLoad = -1;
        static bool building, inFrame;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); routines.Clear(); doomed.Clear(); loads.Clear(); touching.Clear();
            time = 0; frame = 0; Time.timeScale = 1f; activeScene = pendingLoad = -1; building = inFrame = false;
            Input.Reset();
        }

        internal static void RequestLoad(int index, string asked, bool now = false)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.Log("Scene '" + asked + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            if (now && !inFrame) Load(index); else pendingLoad = index;
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.Key == name); }

        static void Load(int index)
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad && !go.prefab) DestroyNow(go);
            touching.Clear();
            activeScene = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            Wake();
        }

        internal static void ObjectCreated(GameObject go) { Wake(); }

        internal static void Wake()
        {
            if (building) return;
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awoken || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.gameObject.activeInHierarchy; }

        static void StartPending()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started || !b.awoken || !b.enabled || !Live(b)) continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        static void Message(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.enabled && Live(b)) Send(b, name);
        }

        internal static void Broadcast(string name, params object[] args)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (Live(b)) Send(b, name, args);
        }

        internal static void Send(Component c, string name, params object[] args)
        {
            MethodInfo m = FindMethod(c.GetType(), name, args);
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            string key = type.FullName + ":" + name + ":" + args.Length + (args.Length > 0 && args[0] != null ? args[0].GetType().Name : "");
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (m.Name != name || ps.Length != args.Length) continue;
                    bool fits = true;
                    for (int i = 0; i < ps.Length; i++) fits &= args[i] == null ? !ps[i].ParameterType.IsValueType : ps[i].ParameterType.IsInstanceOfType(args[i]);
                    if (fits) { found = m; break; }
                }
            return methods[key] = found;
        }

        internal static void Frame()
        {
            inFrame = true;
            frame++;
            time += Time.deltaTime;
            Input.Update();
            StartPending();
            // FixedUpdate runs exactly once per frame here, and triggers are checked right after
            // it. Unity runs FixedUpdate at a fixed timestep, zero or more times per frame.
            Message("FixedUpdate");
            Triggers();
            StartPending();
            Message("Update");
            Resume(false);
            foreach (Invocation inv in invokes.ToArray())
                if (inv.due <= time && invokes.Remove(inv) && !inv.owner.destroyed) Send(inv.owner, inv.method);
            Message("LateUpdate");
            Resume(true);
            foreach (var d in doomed.ToArray())
                if (d.Value <= time && doomed.Remove(d) && !d.Key.destroyed) DestroyNow(d.Key);
            foreach (var l in loads.ToArray())
            {
                AsyncOperation op = l.Key;
                // Progress rises by a fixed 0.3 per frame, so the scene loads on the third frame
                // after the request (0.3, 0.6, then 0.9) no matter what the scene holds. In Unity
                // the pace depends on the load work.
                op.prog = Math.Min(0.9f, op.prog + 0.3f);
                if (op.prog < 0.9f) continue;
                loads.Remove(l);
                Load(l.Value);
                op.prog = 1f;
                op.done = true;
            }
            if (pendingLoad >= 0) { int i = pendingLoad; pendingLoad = -1; Load(i); }
            inFrame = false;
        }

        internal static AsyncOperation LoadAsync(int index, string asked)
        {
            if (index < 0 || index >= scenes.Count) { RequestLoad(index, asked); return null; }
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<AsyncOperation, int>(op, index));
            return op;
        }

        internal static void QueueDestroy(Object obj, float t) { doomed.Add(new KeyValuePair<Object, float>(obj, time + t)); }

        /// <summary>
        /// No OnDestroy message is sent to destroyed behaviours. Unity calls OnDestroy on each
        /// MonoBehaviour that had received Awake.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components) Detach(c);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform) return;
            else if (obj is Component c) { c.gameObject.components.Remove(c); Detach(c); }
            obj.destroyed = true;
        }

        static void Detach(Component c)
        {
            c.destroyed = true;
            if (!(c is MonoBehaviour b)) return;
            behaviours.Remove(b);
            foreach (Coroutine r in routines.ToArray()) if (r.owner == b) Finish(r);
            invokes.RemoveAll(i => i.owner == b);
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, methodName = name };
            c.stack.Push(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in routines.ToArray()) if (c.owner == owner && match(c)) Finish(c);
        }

        internal static void StopInactive()
        {
            foreach (Coroutine c in routines.ToArray()) if (!Live(c.owner)) Finish(c);
        }

        static void Finish(Coroutine c) { c.finished = true; routines.Remove(c); }

        static void Step(Coroutine c)
        {
            try
            {
                while (!c.finished)
                {
                    IEnumerator top = c.stack.Peek();
                    if (!top.MoveNext())
                    {
                        c.stack.Pop();
                        if (c.stack.Count == 0) Finish(c);
                        continue;
                    }
                    if (top.Current is IEnumerator nested) { c.stack.Push(nested); continue; }
                    c.waitFor = top.Current;
                    c.waitFrame = frame;
                    if (top.Current is WaitForSeconds w) c.waitUntil = time + w.seconds;
                    return;
                }
            }
            catch (Exception e) { Finish(c); Debug.LogError(e); }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.finished || (c.waitFor is WaitForEndOfFrame) != endOfFrame || !Ready(c)) continue;
                if (!Live(c.owner)) { Finish(c); continue; }
                Step(c);
            }
        }

        static bool Ready(Coroutine c)
        {
            object w = c.waitFor;
            if (w is WaitForEndOfFrame) return true;
            if (c.waitFrame == frame) return false;
            if (w is WaitForSeconds) return time >= c.waitUntil;
            if (w is Coroutine other) return other.finished;
            if (w is AsyncOperation op) return op.isDone;
            PropertyInfo p = w?.GetType().GetProperty("isDone");
            return p == null || p.PropertyType != typeof(bool) || (bool)p.GetValue(w);
        }

        static void Triggers()
        {
            var live = new List<Collider>();
            foreach (GameObject go in objects)
                if (go.activeInHierarchy) foreach (Component c in go.components) if (c is Collider col && col.enabled) live.Add(col);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                    if ((live[i].isTrigger || live[j].isTrigger) && live[i].gameObject != live[j].gameObject && live[i].bounds.Intersects(live[j].bounds))
                        now.Add(new KeyValuePair<Collider, Collider>(live[i], live[j]));
            foreach (var p in now) if (!touching.Contains(p)) Contact(p, "OnTriggerEnter");
            foreach (var p in touching) if (!now.Contains(p)) Contact(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Contact(KeyValuePair<Collider, Collider> p, string msg)
        {
            if (p.Key.destroyed || p.Value.destroyed) return;
            foreach (Component c in p.Key.gameObject.components.ToArray()) if (c is MonoBehaviour) Send(c, msg, p.Value);
            foreach (Component c in p.Value.gameObject.components.ToArray()) if (c is MonoBehaviour) Send(c, msg, p.Key);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Every frame advances a fixed 1/60 second scaled by timeScale, so with timeScale 0.5
        /// deltaTime is 0.5/60. Unity measures the real frame time, and Application.targetFrameRate
        /// has no effect on this value.
        /// </summary>
        public static float deltaTime { get { return timeScale / 60f; } }
    }

    public static class Input
    {
        internal static Vector3 nextPosition;
        internal static bool nextDown, down, wasDown;
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;

        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false. Unity reports the right
        /// and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down && !wasDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !down && wasDown; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void Update()
        {
            wasDown = down;
            down = nextDown;
            mousePosition = nextPosition;
            keys.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void Reset()
        {
            nextPosition = default(Vector3);
            nextDown = down = wasDown = false;
            mousePosition = default(Vector3);
            keys.Clear();
            nextKeys.Clear();
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The path comes from an environment variable or a folder beside the program, and
                // the folder is created on each read. Unity uses a fixed per-platform folder.
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }

        /// <summary>
        /// Only logs the address, whereas Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static AsyncOperation LoadLevelAsync(int index) { return Runtime.LoadAsync(index, index.ToString()); }
        public static AsyncOperation LoadLevelAsync(string name) { return Runtime.LoadAsync(Runtime.SceneIndex(name), name); }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { Runtime.RequestLoad(sceneBuildIndex, sceneBuildIndex.ToString()); }
        public static void LoadScene(string sceneName) { Runtime.RequestLoad(Runtime.SceneIndex(sceneName), sceneName); }

        public static Scene GetActiveScene()
        {
            int i = Runtime.activeScene;
            return new Scene { name = i < 0 ? "" : Runtime.scenes[i].Key };
        }
    }
}
