// Stand-in for the Unity player loop, driven by the host program and tests: builds nothing itself,
// but starts a built scene (life cycle), runs fixed 1/60 s frames (Start, Update, LateUpdate,
// coroutines, onFrame, camera messages, destroys), delivers input, mouse and pause messages,
// and resets everything between scenes. Messages are found by name (any access) and an exception
// thrown by one is logged (Debug.LogException) while the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly List<Object> doomed = new List<Object>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static bool playing;
        private static bool initialized;
        private static string sceneToLoad;

        /// <summary>Raised once a frame after Update, LateUpdate and the coroutine steps.</summary>
        public static event Action onFrame;

        /// <summary>Raised at the end of Reset, so stand-ins with their own state can clear it.</summary>
        public static event Action onReset;

        /// <summary>What Input.mousePosition returns (screen point = world point).</summary>
        public static Vector3 mousePosition;

        /// <summary>What Input.GetKeyUp(KeyCode.Escape) returns; cleared after each frame.</summary>
        public static bool escapeUp;

        /// <summary>Called by SceneManager.LoadScene(name) at the end of that frame; the host
        /// rebuilds the scene (Reset, build, StartScene).</summary>
        public static Action<string> loadScene;

        /// <summary>Every live scene object (prefabs and destroyed objects excluded), a snapshot.</summary>
        public static IEnumerable<GameObject> AllObjects
        {
            get
            {
                List<GameObject> list = new List<GameObject>();
                foreach (GameObject go in objects)
                {
                    if (go.InScene)
                    {
                        list.Add(go);
                    }
                }
                return list;
            }
        }

        /// <summary>A GameObject outside the scene: it and everything under it never get life-cycle
        /// calls, raycasts or frames; Object.Instantiate copies it into the scene.</summary>
        public static GameObject MakePrefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            return go;
        }

        /// <summary>Destroys every object without life-cycle calls, drops coroutines, pending destroys
        /// and a pending scene load, stops play, resets the clock, the input and the one-time run of
        /// RuntimeInitializeOnLoadMethod methods, then raises onReset. onFrame and onReset
        /// subscribers are kept.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour b)
                    {
                        b.live = false;
                    }
                }
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            sceneToLoad = null;
            playing = false;
            Time.frames = 0;
            mousePosition = new Vector3(0f, 0f, 0f);
            escapeUp = false;
            initialized = false;
            onReset?.Invoke();
        }

        /// <summary>Starts the built scene: [RuntimeInitializeOnLoadMethod(BeforeSceneLoad)] methods
        /// of this assembly, then Awake for every behaviour of an active object and OnEnable for the
        /// enabled ones, then the AfterSceneLoad (default) methods. Initializers run once until a
        /// full Reset. Start follows on the next Frame.</summary>
        public static void StartScene()
        {
            if (playing)
            {
                return;
            }
            bool first = !initialized;
            initialized = true;
            if (first)
            {
                RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            }
            playing = true;
            Wake(SceneBehaviours(true));
            if (first)
            {
                RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
            }
        }

        /// <summary>One 1/60 s frame: Start for behaviours not started yet, Update, LateUpdate, the
        /// coroutine steps, onFrame, OnPreCull / OnPostRender on each camera's object, then the
        /// destroys; escapeUp is cleared and a requested scene load happens last. Starts the scene
        /// first if StartScene was not called.</summary>
        public static void Frame()
        {
            if (!playing)
            {
                StartScene();
            }
            Time.frames++;
            List<MonoBehaviour> all = SceneBehaviours(false);
            foreach (MonoBehaviour b in all)
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            Send(all, "Update");
            Send(all, "LateUpdate");
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.lastFrame < Time.frames)
                {
                    c.Step();
                }
            }
            routines.RemoveAll(c => c.done);
            foreach (Delegate a in onFrame == null ? new Delegate[0] : onFrame.GetInvocationList())
            {
                Guard((Action)a);
            }
            foreach (Camera cam in Camera.allCameras)
            {
                List<MonoBehaviour> on = new List<MonoBehaviour>(cam.gameObject.GetComponents<MonoBehaviour>());
                Send(on, "OnPreCull");
                Send(on, "OnPostRender");
            }
            ProcessDestroys();
            escapeUp = false;
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                if (loadScene == null)
                {
                    Debug.LogError("Scene '" + name + "' couldn't be loaded: no host loader (EngineHost.loadScene).");
                }
                else
                {
                    loadScene(name);
                }
            }
        }

        private static void Send(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour b in list)
            {
                if (b.live && b.started)
                {
                    Call(b, message, null);
                }
            }
        }

        /// <summary>Runs as many frames as seconds take (at least one for a positive time).</summary>
        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds * 60.0);
            if (n == 0 && seconds > 0f)
            {
                n = 1;
            }
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>Calls a mouse message (OnMouseDown, OnMouseUp, OnMouseUpAsButton, OnMouseDrag...)
        /// on every behaviour of an active scene object; silent when none has it. Returns whether
        /// one had it.</summary>
        public static bool SendMouse(GameObject go, string message)
        {
            if (!Object.Alive(go) || !go.InScene || !go.activeInHierarchy)
            {
                return false;
            }
            return Message(go, message, null, false);
        }

        /// <summary>Sends OnApplicationPause(paused) to every behaviour of every active scene object.</summary>
        public static void SendPause(bool paused)
        {
            foreach (MonoBehaviour b in SceneBehaviours(true))
            {
                if (b.awoken && Object.Alive(b))
                {
                    Call(b, "OnApplicationPause", new object[] { paused });
                }
            }
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void RequestScene(string name)
        {
            sceneToLoad = name;
        }

        /// <summary>Behaviours of scene objects; onlyActive keeps those active in the hierarchy.</summary>
        private static List<MonoBehaviour> SceneBehaviours(bool onlyActive)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.InScene && (!onlyActive || go.activeInHierarchy))
                {
                    list.AddRange(go.GetComponents<MonoBehaviour>());
                }
            }
            return list;
        }

        private static void Subtree(GameObject go, List<MonoBehaviour> into)
        {
            into.AddRange(go.GetComponents<MonoBehaviour>());
            foreach (Transform child in go.transform.children.ToArray())
            {
                Subtree(child.gameObject, into);
            }
        }

        /// <summary>After a change of activity, parent or existence of go while playing: Awake for
        /// its hierarchy's behaviours that became active for the first time, then OnEnable /
        /// OnDisable where their state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!playing)
            {
                return;
            }
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Subtree(go, list);
            Wake(list);
        }

        internal static void Refresh(MonoBehaviour b)
        {
            if (playing)
            {
                Wake(new List<MonoBehaviour> { b });
            }
        }

        private static bool Runnable(MonoBehaviour b)
        {
            return playing && Object.Alive(b) && b.gameObject.InScene && b.gameObject.activeInHierarchy;
        }

        private static void Wake(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour b in list)
            {
                if (!b.awoken && Runnable(b))
                {
                    b.awoken = true;
                    Call(b, "Awake", null);
                }
            }
            foreach (MonoBehaviour b in list)
            {
                bool run = Runnable(b);
                bool want = run && b.awoken && b.enabled;
                if (want != b.live)
                {
                    b.live = want;
                    Call(b, want ? "OnEnable" : "OnDisable", null);
                }
                if (!run)
                {
                    StopRoutines(b);
                }
            }
        }

        private static void RunInitializers(RuntimeInitializeLoadType when)
        {
            const BindingFlags any = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in typeof(MonoBehaviour).Assembly.GetTypes())
            {
                foreach (MethodInfo m in t.GetMethods(any))
                {
                    RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (a != null && a.loadType == when && m.GetParameters().Length == 0)
                    {
                        Guard(() => m.Invoke(null, null));
                    }
                }
            }
        }

        /// <summary>Calls the method of that name (any access, as many parameters as args) on b;
        /// a returned IEnumerator is started as a coroutine. Returns whether b has the method.</summary>
        internal static bool Call(MonoBehaviour b, string name, object[] args)
        {
            int argc = args == null ? 0 : args.Length;
            (Type, string, int) key = (b.GetType(), name, argc);
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                for (Type t = key.Item1; t != null && m == null; t = t.BaseType)
                {
                    foreach (MethodInfo mi in t.GetMethods(any))
                    {
                        if (mi.Name == name && mi.GetParameters().Length == argc)
                        {
                            m = mi;
                            break;
                        }
                    }
                }
                methods[key] = m;
            }
            if (m == null)
            {
                return false;
            }
            Guard(() =>
            {
                if (m.Invoke(b, args) is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            });
            return true;
        }

        private static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static bool Message(GameObject go, string name, object[] args, bool needReceiver)
        {
            bool found = false;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
            {
                found |= Call(b, name, args);
            }
            if (!found && needReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver! (object '" + go.name + "')");
            }
            return found;
        }

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new ArgumentNullException(nameof(routine));
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        /// <summary>Stops every coroutine of owner.</summary>
        internal static void StopRoutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in routines)
            {
                if (c.owner == (object)owner)
                {
                    c.done = true;
                }
            }
        }

        internal static void QueueDestroy(Object obj)
        {
            if (Object.Alive(obj) && !doomed.Contains(obj))
            {
                doomed.Add(obj);
            }
        }

        /// <summary>End of frame: OnDisable then OnDestroy for what was destroyed, then it is gone
        /// (== null), its coroutines stopped and it is out of its parent.</summary>
        private static void ProcessDestroys()
        {
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch)
                {
                    Kill(o);
                }
            }
            objects.RemoveAll(go => go.destroyed);
        }

        private static void Kill(Object o)
        {
            if (!Object.Alive(o))
            {
                return;
            }
            if (o is Transform)
            {
                return; // Unity refuses too: destroy the GameObject instead
            }
            GameObject go = o as GameObject;
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            if ((object)go != null)
            {
                Subtree(go, list);
            }
            else if (o is MonoBehaviour mb)
            {
                list.Add(mb);
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.live)
                {
                    b.live = false;
                    Call(b, "OnDisable", null);
                }
            }
            foreach (MonoBehaviour b in list)
            {
                if (b.awoken)
                {
                    Call(b, "OnDestroy", null);
                }
                StopRoutines(b);
            }
            if ((object)go != null)
            {
                go.transform.Reparent(null, false);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }
    }
}
