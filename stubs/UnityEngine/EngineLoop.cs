// Stands in for the Unity engine's player loop: keeps the one world of game objects, runs frames
// (Start once, Update, coroutines, LateUpdate, end-of-frame coroutines and destroys, Time), loads
// the levels that the player registers (with the objects that data/prefabs/<level>.txt lists),
// and calls the scripts' messages by name as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<float, Object>> _delayedDestroy = new List<KeyValuePair<float, Object>>();
        private static readonly Dictionary<string, Type> _levels = new Dictionary<string, Type>();
        private static readonly Dictionary<string, MethodInfo> _methods = new Dictionary<string, MethodInfo>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> _pendingLevels = new List<KeyValuePair<string, AsyncOperation>>();
        private static Coroutine _current;
        private static int _phase;
        private static string _dataPath;

        /// <summary>The length of one frame in seconds (unscaled).</summary>
        public static float FrameTime = 1f / 30f;

        /// <summary>The data/ folder: found by walking up from the working directory and the program's folder.</summary>
        public static string DataPath
        {
            get
            {
                if (_dataPath == null)
                {
                    _dataPath = FindDataPath(Directory.GetCurrentDirectory()) ?? FindDataPath(AppContext.BaseDirectory);
                }
                return _dataPath;
            }
            set { _dataPath = value; }
        }

        private static string FindDataPath(string start)
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "data", "prefabs")))
                {
                    return Path.Combine(dir.FullName, "data");
                }
            }
            return null;
        }

        public static void RegisterLevel(string levelName, Type mainComponent)
        {
            _levels[levelName] = mainComponent;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// A frame here calls only Start, Update, LateUpdate, the agent and animation steps and
        /// coroutines; Unity also runs FixedUpdate, physics messages and OnGUI, which this loop
        /// never calls.
        /// </summary>
        public static void Frame()
        {
            Time.Advance(FrameTime);
            _phase = 0;
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!b._started && b.isActiveAndEnabled)
                {
                    b._started = true;
                    object result = Call(b, "Start", null);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null)
                    {
                        StartCoroutine(b, routine, null);
                    }
                }
            }
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b._started && b.isActiveAndEnabled)
                {
                    Call(b, "Update", null);
                }
            }
            foreach (GameObject go in AllGameObjects())
            {
                NavMeshAgent agent = go.activeInHierarchy ? go.GetComponent<NavMeshAgent>() : null;
                if (agent != null && agent.enabled)
                {
                    agent.Step();
                }
                Animation animation = go.activeInHierarchy ? go.GetComponent<Animation>() : null;
                if (animation != null && animation.enabled)
                {
                    animation.StepEvents();
                }
            }
            _phase = 1;
            StepCoroutines();
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (b._started && b.isActiveAndEnabled)
                {
                    Call(b, "LateUpdate", null);
                }
            }
            _phase = 2;
            StepCoroutines();
            _phase = 0;
            foreach (KeyValuePair<float, Object> d in _delayedDestroy.ToArray())
            {
                if (d.Key <= Time.time)
                {
                    _delayedDestroy.Remove(d);
                    _pendingDestroy.Add(d.Value);
                }
            }
            while (_pendingDestroy.Count > 0)
            {
                Object[] batch = _pendingDestroy.ToArray();
                _pendingDestroy.Clear();
                foreach (Object o in batch)
                {
                    DestroyNow(o);
                }
            }
            while (_pendingLevels.Count > 0)
            {
                KeyValuePair<string, AsyncOperation> level = _pendingLevels[0];
                _pendingLevels.RemoveAt(0);
                LoadLevelNow(level.Key, level.Value);
            }
            WWW.WaitForPending();
        }

        /// <summary>The app goes to the background (or back): every live behaviour hears OnApplicationPause.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                MethodInfo m = FindMethod(b.GetType(), "OnApplicationPause", true);
                if (m != null)
                {
                    InvokeMethod(b, m, paused);
                }
            }
        }

        /// <summary>Destroys every object and clears levels, coroutines and time (for tests).</summary>
        public static void Reset()
        {
            // A destroyed object's OnDestroy may read a singleton already gone and so make it
            // again; the second pass destroys what the first one made.
            for (int pass = 0; pass < 2; pass++)
            {
                foreach (GameObject go in _objects.ToArray())
                {
                    if (Object.IsAlive(go) && go.transform.parent == null)
                    {
                        try
                        {
                            DestroyNow(go);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            _objects.Clear();
            _coroutines.Clear();
            _pendingDestroy.Clear();
            _delayedDestroy.Clear();
            _pendingLevels.Clear();
            _levels.Clear();
            _current = null;
            Time.ResetClock();
            Application.ResetState();
        }

        internal static void Register(GameObject go)
        {
            _objects.Add(go);
        }

        internal static List<GameObject> AllGameObjects()
        {
            return _objects.Where(go => !go._destroyed).ToList();
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in _objects.ToArray())
            {
                if (go._destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go._components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null && !b._destroyed)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        internal static void Awaken(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                if (c is MonoBehaviour)
                {
                    Call(c, "Awake", null);
                }
            }
            Behaviour b = c as Behaviour;
            if (b != null && !b._enableCalled && b.isActiveAndEnabled)
            {
                b._enableCalled = true;
                if (b is MonoBehaviour)
                {
                    Call(b, "OnEnable", null);
                }
            }
        }

        private static void Disable(Behaviour b)
        {
            if (b._enableCalled)
            {
                b._enableCalled = false;
                if (b is MonoBehaviour)
                {
                    Call(b, "OnDisable", null);
                }
            }
        }

        internal static List<Behaviour> ActiveBehavioursUnder(GameObject go)
        {
            return go.GetComponentsInChildren<Behaviour>(true).Where(b => b.isActiveAndEnabled).ToList();
        }

        internal static void ActivationChanged(GameObject go, List<Behaviour> before)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>(true))
            {
                if (c._destroyed || c._gameObject._isAsset)
                {
                    continue;
                }
                bool active = c._gameObject.activeInHierarchy;
                Behaviour b = c as Behaviour;
                if (active)
                {
                    Awaken(c);
                }
                else if (b != null && before.Contains(b))
                {
                    Disable(b);
                }
                if (!active && c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, r => true);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool wasActive)
        {
            bool now = b.isActiveAndEnabled;
            if (now && !wasActive)
            {
                Awaken(b);
            }
            else if (!now && wasActive)
            {
                Disable(b);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f)
            {
                _delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
                return;
            }
            if (!obj._destroyPending)
            {
                obj._destroyPending = true;
                _pendingDestroy.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform._children.ToArray())
                {
                    DestroyNow(child.gameObject);
                }
                foreach (Component c in go._components.ToArray())
                {
                    DestroyComponent(c);
                }
                go._destroyed = true;
                go.transform._destroyed = true;
                Transform parent = go.transform.parent;
                if (!ReferenceEquals(parent, null))
                {
                    parent._children.Remove(go.transform);
                }
                _objects.Remove(go);
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                DestroyComponent(comp);
                comp._gameObject._components.Remove(comp);
                return;
            }
            obj._destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c._destroyed || c is Transform)
            {
                return;
            }
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
            }
            MonoBehaviour m = c as MonoBehaviour;
            if (m != null)
            {
                StopCoroutines(m, r => true);
                if (m._awoken)
                {
                    Call(m, "OnDestroy", null);
                }
            }
            c._destroyed = true;
        }

        internal static void LoadLevel(string name, AsyncOperation op)
        {
            _pendingLevels.Add(new KeyValuePair<string, AsyncOperation>(name, op));
        }

        internal static bool HasLevel(string name)
        {
            return _levels.ContainsKey(name);
        }

        private static void LoadLevelNow(string name, AsyncOperation op)
        {
            bool additive = op != null && op._additive;
            if (!additive)
            {
                foreach (GameObject go in AllGameObjects())
                {
                    if (go.transform.parent == null && !go._dontDestroyOnLoad)
                    {
                        DestroyNow(go);
                    }
                }
                Application._loadedLevelName = name;
            }
            Type main = _levels[name];
            if (main != null)
            {
                new GameObject(main.Name).AddComponent(main);
            }
            // The level's other objects, when data/prefabs/<level>.txt lists them.
            GameObject held = AssetStore.Load(name, typeof(GameObject)) as GameObject;
            if (held != null)
            {
                Object.Instantiate(held).name = name;
            }
            Time.LevelLoaded();
            // The load finishes in one step at the end of the frame that asked for it, so isDone
            // and progress jump straight to true and 1, with allowSceneActivation and priority
            // ignored; Unity loads asynchronously over several frames.
            if (op != null)
            {
                op._isDone = true;
                op._progress = 1f;
            }
        }

        // Messages by name, as Unity finds them: the most derived method of that name, of any access.
        private static MethodInfo FindMethod(Type type, string name, bool withValue)
        {
            string key = type.FullName + ":" + name + ":" + withValue;
            MethodInfo found;
            if (_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    int n = m.GetParameters().Length;
                    if (n == 0 || (withValue && n == 1))
                    {
                        if (found == null || (withValue && n == 1))
                        {
                            found = m;
                        }
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            _methods[key] = found;
            return found;
        }

        private static object Call(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, false);
            if (m == null)
            {
                return null;
            }
            return InvokeMethod(target, m, value);
        }

        private static object InvokeMethod(Component target, MethodInfo m, object value)
        {
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static bool Invoke(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, true);
            if (m == null)
            {
                return false;
            }
            InvokeMethod(target, m, value);
            return true;
        }

        internal static IEnumerator InvokeForRoutine(Component target, string name, object value)
        {
            MethodInfo m = FindMethod(target.GetType(), name, value != null);
            if (m == null)
            {
                return null;
            }
            return InvokeMethod(target, m, value) as IEnumerator;
        }

        // Coroutines.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                return null;
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            _coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void MarkInvoke(MonoBehaviour owner, string methodName)
        {
            if (_current != null)
            {
                _current._invokeName = methodName;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (ReferenceEquals(c._owner, owner) && which(c))
                {
                    c._done = true;
                    _coroutines.Remove(c);
                }
            }
        }

        internal static bool HasCoroutine(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            return _coroutines.Any(c => ReferenceEquals(c._owner, owner) && !c._done && which(c));
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._done)
                {
                    continue;
                }
                if (c._owner._destroyed || !c._owner.gameObject.activeInHierarchy)
                {
                    c._done = true;
                    _coroutines.Remove(c);
                    continue;
                }
                if (Ready(c))
                {
                    Step(c);
                }
            }
        }

        private static bool Ready(Coroutine c)
        {
            object wait = c._wait;
            bool steppedThisPhase = c._stepFrame == Time.frameCount && c._stepPhase == _phase;
            bool steppedThisFrame = c._stepFrame == Time.frameCount;
            if (wait is WaitForEndOfFrame)
            {
                return _phase == 2 && !steppedThisPhase;
            }
            if (_phase != 1)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return !steppedThisFrame && Time.time >= c._resumeAt;
            }
            Coroutine other = wait as Coroutine;
            if (other != null)
            {
                return other._done;
            }
            WWW www = wait as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            AsyncOperation op = wait as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            return !steppedThisFrame;
        }

        private static void Step(Coroutine c)
        {
            Coroutine outer = _current;
            _current = c;
            try
            {
                while (c._stack.Count > 0)
                {
                    IEnumerator top = c._stack.Peek();
                    bool moved;
                    try
                    {
                        moved = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        c._stack.Clear();
                        break;
                    }
                    if (c._done)
                    {
                        return;
                    }
                    if (!moved)
                    {
                        c._stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    IEnumerator nested = yielded as IEnumerator;
                    if (nested != null)
                    {
                        c._stack.Push(nested);
                        continue;
                    }
                    c._wait = yielded;
                    c._stepFrame = Time.frameCount;
                    c._stepPhase = _phase;
                    WaitForSeconds seconds = yielded as WaitForSeconds;
                    if (seconds != null)
                    {
                        c._resumeAt = Time.time + seconds._seconds;
                    }
                    return;
                }
                c._done = true;
                _coroutines.Remove(c);
            }
            finally
            {
                _current = outer;
            }
        }
    }
}
