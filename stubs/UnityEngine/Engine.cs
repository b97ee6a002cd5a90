// Stand-in for the Unity player's frame loop: Awake, Start, Update, coroutines and Invoke,
// on a clock that the host advances with Engine.Run. Also Time, the yield instructions,
// Resources (what the host registered under a path) and SceneManager (scenes the host registered).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static float frameTime = 1f / 30f;
        public static readonly List<Exception> exceptions = new List<Exception>();

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;

        class InvokeCall
        {
            public MonoBehaviour owner;
            public string methodName;
            public float time;
            public float repeatRate;
        }

        /// <summary>Runs frames until the given time has passed on the real clock.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.CeilToInt(seconds / frameTime - 0.001f));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            inFrame = true;
            try
            {
                List<Behaviour> behaviours = ActiveBehaviours();
                foreach (Behaviour behaviour in behaviours)
                {
                    if (!behaviour.started && behaviour.awakened && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    {
                        behaviour.started = true;
                        object result = Send(behaviour, "Start");
                        if (result is IEnumerator routine && behaviour is MonoBehaviour mono)
                        {
                            mono.StartCoroutine(routine);
                        }
                    }
                }
                foreach (Behaviour behaviour in behaviours)
                {
                    if (behaviour.started && behaviour.isActiveAndEnabled && !behaviour.destroyed)
                    {
                        Send(behaviour, "Update");
                    }
                }
                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    if (coroutine.lastFrame != Time.frameCount)
                    {
                        Step(coroutine);
                    }
                }
                coroutines.RemoveAll(coroutine => coroutine.done);
                foreach (InvokeCall call in invokes.ToArray())
                {
                    RunInvoke(call);
                }
            }
            finally
            {
                inFrame = false;
            }
            SceneManagement.SceneManager.LoadPending();
        }

        static List<Behaviour> ActiveBehaviours()
        {
            var found = new List<Behaviour>();
            foreach (GameObject root in SceneManagement.SceneManager.Roots())
            {
                found.AddRange(root.GetComponentsInChildren<Behaviour>());
            }
            return found;
        }

        /// <summary>Awake for every behaviour below the object that is active and not awake yet.</summary>
        internal static void Awaken(GameObject gameObject)
        {
            if (SceneManagement.SceneManager.building || !gameObject.InScene || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Behaviour behaviour in gameObject.GetComponentsInChildren<Behaviour>())
            {
                if (!behaviour.awakened && !behaviour.destroyed)
                {
                    behaviour.awakened = true;
                    Send(behaviour, "Awake");
                    if (behaviour.enabled)
                    {
                        Send(behaviour, "OnEnable");
                    }
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type each = type; each != null && method == null; each = each.BaseType)
                {
                    foreach (MethodInfo candidate in each.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethod)
                        {
                            method = candidate;
                            break;
                        }
                    }
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static object Call(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                exceptions.Add(e.InnerException);
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static object Send(Component component, string methodName)
        {
            MethodInfo method = FindMethod(component.GetType(), methodName);
            return method == null || method.GetParameters().Length != 0 ? null : Call(component, method, null);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine coroutine in coroutines)
            {
                if (coroutine.owner == owner)
                {
                    coroutine.done = true;
                }
            }
        }

        internal static void StopCoroutines(GameObject gameObject)
        {
            foreach (MonoBehaviour owner in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                StopCoroutines(owner);
            }
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.lastFrame = Time.frameCount;
            while (!coroutine.done)
            {
                if (coroutine.owner == null || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.done = true;
                    return;
                }
                if (coroutine.waitFor != null && !coroutine.waitFor.done)
                {
                    return;
                }
                if (coroutine.waitRealtime ? Time.unscaledTime < coroutine.waitUntil : Time.time < coroutine.waitUntil)
                {
                    return;
                }
                coroutine.waitFor = null;
                coroutine.waitUntil = 0;
                coroutine.waitRealtime = false;
                IEnumerator top = coroutine.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    exceptions.Add(e);
                    Debug.LogException(e);
                    coroutine.done = true;
                    return;
                }
                if (!more)
                {
                    coroutine.stack.Pop();
                    if (coroutine.stack.Count == 0)
                    {
                        coroutine.done = true;
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        coroutine.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        coroutine.waitFor = other;
                        return;
                    case WaitForSeconds wait:
                        coroutine.waitUntil = Time.time + wait.seconds;
                        return;
                    case WaitForSecondsRealtime wait:
                        coroutine.waitUntil = Time.unscaledTime + wait.seconds;
                        coroutine.waitRealtime = true;
                        return;
                    default:
                        return;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            var call = new InvokeCall { owner = owner, methodName = methodName, time = Time.time + time, repeatRate = repeatRate };
            invokes.Add(call);
        }

        static void RunInvoke(InvokeCall call)
        {
            if (call.owner == null)
            {
                invokes.Remove(call);
                return;
            }
            if (Time.time < call.time)
            {
                return;
            }
            if (call.repeatRate > 0)
            {
                call.time += call.repeatRate;
            }
            else
            {
                invokes.Remove(call);
            }
            MethodInfo method = FindMethod(call.owner.GetType(), call.methodName);
            if (method != null && call.owner.gameObject.activeInHierarchy)
            {
                Call(call.owner, method, null);
            }
        }

        /// <summary>Back to a new player: no scene, no assets, the clock at 0.</summary>
        public static void Reset()
        {
            foreach (GameObject root in SceneManagement.SceneManager.Roots())
            {
                Object.Destroy(root);
            }
            SceneManagement.SceneManager.Clear();
            Resources.Clear();
            coroutines.Clear();
            invokes.Clear();
            exceptions.Clear();
            Time.timeScale = 1;
            Time.time = 0;
            Time.unscaledTime = 0;
            Time.frameCount = 0;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine waitFor;
        internal float waitUntil;
        internal bool waitRealtime;
        internal int lastFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float unscaledTime;
        public static int frameCount;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>The host's part: what the project's Resources folder would hold under that path.</summary>
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject gameObject)
            {
                gameObject.isAsset = true;
                SceneManagement.SceneManager.RemoveRoot(gameObject);
            }
            assets[path] = asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            if (!assets.TryGetValue(path, out Object asset))
            {
                return null;
            }
            if (asset is T found)
            {
                return found;
            }
            return asset is GameObject gameObject ? gameObject.GetComponent<T>() : null;
        }

        public static void UnloadUnusedAssets()
        {
        }

        internal static void Clear()
        {
            assets.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;

        public GameObject[] GetRootGameObjects()
        {
            return SceneManager.Roots();
        }
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static string activeScene = "";
        static string pendingScene;
        internal static bool building;

        /// <summary>The host's part: what building the scene file of that name does.</summary>
        public static void Register(string sceneName, Action build)
        {
            scenes[sceneName] = build;
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = activeScene };
        }

        public static void LoadScene(string sceneName)
        {
            if (!scenes.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
            pendingScene = sceneName;
            if (!Engine.inFrame)
            {
                LoadPending();
            }
        }

        internal static void LoadPending()
        {
            if (pendingScene == null)
            {
                return;
            }
            string sceneName = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToArray())
            {
                if (!root.keptOnLoad)
                {
                    Object.Destroy(root);
                }
            }
            activeScene = sceneName;
            building = true;
            try
            {
                scenes[sceneName]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in roots.ToArray())
            {
                Engine.Awaken(root);
            }
        }

        internal static GameObject[] Roots()
        {
            return roots.ToArray();
        }

        internal static void AddRoot(GameObject gameObject)
        {
            if (!gameObject.isAsset && !gameObject.destroyed && !roots.Contains(gameObject))
            {
                roots.Add(gameObject);
            }
        }

        internal static void RemoveRoot(GameObject gameObject)
        {
            roots.Remove(gameObject);
        }

        internal static void Clear()
        {
            roots.Clear();
            scenes.Clear();
            activeScene = "";
            pendingScene = null;
        }
    }
}
