// Stand-in for the Unity player loop (the Unity engine is not to be had here). It keeps the scene's objects,
// wakes components (Awake, OnEnable), and runs each frame: Start, FixedUpdate, Update, due Invoke calls and
// coroutines, LateUpdate, end-of-frame coroutines, a pending scene load, then pending destroys.
// The host's side of it (step frames, load a scene) is EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
            public float repeat;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }

        internal static IEnumerable<GameObject> Roots()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) yield return go;
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        // ---- messages -------------------------------------------------------------------------------------

        static MethodInfo Find(Type type, string name, int argc)
        {
            string key = type.FullName + ":" + name + ":" + argc;
            if (methods.TryGetValue(key, out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
            if (m == null && argc == 0)
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length == 1 && mi.GetParameters()[0].IsOptional) { m = mi; break; }
            methods[key] = m;
            return m;
        }

        /// <summary>Calls a message by name if the behaviour has it; true when it had it.</summary>
        internal static bool TryCall(MonoBehaviour mb, string name, object[] args, out object result)
        {
            result = null;
            MethodInfo m = Find(mb.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return false;
            if (args == null && m.GetParameters().Length == 1) args = new[] { Type.Missing };
            try
            {
                result = m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
            return true;
        }

        internal static object Call(MonoBehaviour mb, string name, object[] args = null)
        {
            TryCall(mb, name, args, out object result);
            return result;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled && !mb.destroyed) Call(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.awoken) Wake(mb);
                    else if (mb.enabled) Call(mb, "OnEnable");
                }
                else if (mb.awoken)
                {
                    if (mb.enabled) Call(mb, "OnDisable");
                    StopCoroutines(mb, co => true);
                }
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) ActiveChanged(child.gameObject, nowActive);
        }

        // ---- invoke ---------------------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            invokes.Add(new Invocation { target = mb, method = method, due = Time.timeAsDouble + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return invokes.Exists(i => i.target == (object)mb && i.method == method);
        }

        // ---- coroutines -----------------------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName = null)
        {
            Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == (object)mb && which(co)) { co.done = true; coroutines.Remove(co); }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds ws) return Time.timeAsDouble >= co.wakeTime;
            if (w is Coroutine other) return other.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return true;
        }

        static void Resume(Coroutine co)
        {
            while (co.stack.Count > 0 && !co.done)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = current;
                if (current is WaitForSeconds ws) co.wakeTime = Time.timeAsDouble + ws.seconds;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.owner.destroyed || !Ready(co, endOfFrame)) continue;
                Resume(co);
            }
        }

        // ---- destroy --------------------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool active = go.activeInHierarchy;
                // every script hears OnDisable/OnDestroy while its siblings still stand, as in Unity
                foreach (Component c in go.components.ToArray()) DestroyComponent(c, active);
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
                if (go.transform.parent != null) go.transform.SetParent(null, false);
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            if (c.destroyed || (c is MonoBehaviour m && m.dying)) return;
            if (c is MonoBehaviour dying) dying.dying = true;
            if (c is MonoBehaviour mb)
            {
                if (active && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                StopCoroutines(mb, co => true);
                CancelInvoke(mb, null);
            }
        }

        // ---- the frame ------------------------------------------------------------------------------------

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled && mb.awoken && !mb.destroyed) list.Add(mb);
            }
            return list;
        }

        static void Each(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour mb in list)
                if (!mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        internal static void Frame()
        {
            Time.Advance();
            Input.NextFrame();
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || mb.destroyed) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            Each(live, "FixedUpdate");
            Each(live, "Update");
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.timeAsDouble || !invokes.Contains(i)) continue;
                if (i.repeat >= 0) i.due += Math.Max(i.repeat, Time.deltaTime);
                else invokes.Remove(i);
                if (!i.target.destroyed) Call(i.target, i.method);
            }
            RunCoroutines(false);
            Each(live, "LateUpdate");
            RunCoroutines(true);
            if (pendingScene != null) LoadScene();
            foreach (KeyValuePair<Object, double> d in destroys.ToArray())
            {
                if (d.Value > Time.timeAsDouble) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        static void LoadScene()
        {
            string scene = pendingScene;
            AsyncOperation op = pendingLoad;
            pendingScene = null;
            pendingLoad = null;
            foreach (GameObject go in Roots())
                if (!go.keptOnLoad) DestroyNow(go);
            Application.loadedLevelName = scene;
            Debug.Log("[engine] scene loaded: " + scene);
            if (op != null) op.Finish();
            EngineHost.OnSceneLoaded(scene);
        }

        internal static void Clear()
        {
            foreach (GameObject go in Roots()) DestroyNow(go);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            pendingLoad = null;
        }
    }

    /// <summary>The host's side of the stand-in engine: the start program and the tests step frames through it.</summary>
    public static class EngineHost
    {
        /// <summary>Called after a scene change, with the scene's name: the host creates the scene's objects.</summary>
        public static event Action<string> SceneLoaded;

        internal static void OnSceneLoaded(string scene) { SceneLoaded?.Invoke(scene); }

        /// <summary>Runs one frame of fixed game time (Time.deltaTime) per step.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        /// <summary>Runs frames until the given game time has passed.</summary>
        public static void RunFor(float seconds)
        {
            double end = Time.timeAsDouble + seconds - 1e-6;
            while (Time.timeAsDouble < end) Engine.Frame();
        }

        /// <summary>Runs frames until the condition holds; false when it still does not after maxFrames.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Engine.Frame();
            }
            return condition();
        }

        /// <summary>A prefab: an object outside the scene that never wakes; its clones (Instantiate) live in the scene.</summary>
        public static GameObject NewPrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            go.keptOnLoad = true;
            return go;
        }

        /// <summary>The key is down during the next frame (and held while hold is true, until ReleaseKey).</summary>
        public static void PressKey(KeyCode key, bool hold = false) { Input.Press(key, hold); }

        public static void ReleaseKey(KeyCode key) { Input.Release(key); }

        /// <summary>
        /// A finger touches the screen at the position (pixels from the bottom left): Began during the next frame;
        /// a tap has Ended by the frame after, a held touch stays (Stationary) until ReleaseTouch.
        /// </summary>
        public static void TouchScreen(Vector2 position, bool hold = false) { Input.TouchDown(position, hold); }

        /// <summary>The held finger leaves the screen: Ended during the next frame.</summary>
        public static void ReleaseTouch() { Input.TouchUp(); }

        /// <summary>What Resources.Load gives for the path (a prefab the host built, a texture, ...), as the Resources folder held it.</summary>
        public static void AddResource(string path, Object asset) { Resources.Provide(path, asset); }

        /// <summary>An audio clip of the given length in seconds, as an asset holds it.</summary>
        public static AudioClip NewAudioClip(string name, float length) { return new AudioClip { name = name, length = length }; }

        /// <summary>An animation clip of the given length in seconds, as an asset holds it.</summary>
        public static AnimationClip NewAnimationClip(string name, float length) { return new AnimationClip { name = name, length = length }; }

        /// <summary>PlayerPrefs are read again from their file, as at the app's next start.</summary>
        public static void ReloadPlayerPrefs() { PlayerPrefs.Reload(); }

        /// <summary>Empties the scene (and the resources the host added), lets go of keys and touches, restarts time; given a folder, PlayerPrefs are read again from it.</summary>
        public static void Reset(string persistentDataPath = null)
        {
            Engine.Clear();
            SceneLoaded = null;
            Time.Reset();
            Input.Clear();
            Resources.Clear();
            Application.loadedLevelName = "";
            if (persistentDataPath == null) return;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
        }
    }
}
