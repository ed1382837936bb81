// Stand-in for the Unity engine, which can't run here: the player loop that Unity runs for the
// game, driven by the host (the example, the tests) in frames of game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Not part of Unity's API: what the host calls in place of the engine.
    /// </summary>
    public static class PlayerLoop
    {
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool loading;
        private static float fixedTime;
        private static string loadingScene;
        private static AsyncOperation loadOperation;

        /// <summary>
        /// Set by Application.Quit: the host ends.
        /// </summary>
        public static bool quitRequested;

        /// <summary>
        /// One frame: Start, FixedUpdate and the physics every fixedDeltaTime of scaled time,
        /// Update, coroutines, the engine's animations and sounds, LateUpdate, then the objects
        /// destroyed in the frame and the scene being loaded.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.frameCount++;

            foreach (Behaviour b in Active())
            {
                if (b.awoken && !b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }

            fixedTime += Time.deltaTime;
            while (fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0)
            {
                fixedTime -= Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Message("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
                Time.deltaTime = frameDelta;
            }

            Message("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && c.frame != Time.frameCount && Time.time >= c.resumeAt)
                {
                    Step(c);
                }
            }
            foreach (Behaviour b in Active())
            {
                if (b.isActiveAndEnabled)
                {
                    b.EngineUpdate(Time.deltaTime, deltaTime);
                }
            }
            Message("LateUpdate");

            foreach (Object obj in destroyQueue.ToArray())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            coroutines.RemoveAll(c => c.done);

            if (loadOperation != null)
            {
                loadOperation.progress = Mathf.Min(0.9f, loadOperation.progress + 0.3f);
                if (loadOperation.progress >= 0.9f)
                {
                    AsyncOperation operation = loadOperation;
                    loadOperation = null;
                    LoadScene(loadingScene);
                    operation.progress = 1;
                    operation.isDone = true;
                }
            }
            Input.EndFrame();
        }

        /// <summary>
        /// Ends every object and coroutine and sets time, input and the loop back to the start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loadOperation = null;
            quitRequested = false;
            fixedTime = 0;
            Time.time = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Input.Reset();
            Physics.Reset();
        }

        /// <summary>
        /// Takes the object and all below it out of the scene: it becomes a prefab, an asset that
        /// Instantiate copies.
        /// </summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.inScene = false;
            objects.Remove(prefab);
            foreach (Transform child in prefab.transform)
            {
                MakePrefab(child.gameObject);
            }
        }

        /// <summary>
        /// Replaces the scene's objects with those that the scene's builder makes, then sends
        /// Awake and OnEnable, and OnApplicationPause(false) as Unity does on start.
        /// </summary>
        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null)
                {
                    DestroyNow(go);
                }
            }
            loading = true;
            try
            {
                scenes[name]();
            }
            finally
            {
                loading = false;
            }
            Wake(objects.ToArray());
            foreach (Behaviour b in Active())
            {
                Invoke(b, "OnApplicationPause", false);
            }
        }

        internal static void LoadSceneAsync(string name, AsyncOperation operation)
        {
            loadingScene = name;
            loadOperation = operation;
        }

        internal static void Register(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static List<GameObject> SceneObjects()
        {
            return objects;
        }

        internal static void Added(Component component)
        {
            if (!loading && component.gameObject.activeInHierarchy && component is Behaviour)
            {
                Wake((Behaviour)component);
            }
        }

        internal static void Wake(IEnumerable<GameObject> gameObjects)
        {
            foreach (GameObject go in gameObjects)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Behaviour && go.activeInHierarchy && !c.destroyed)
                    {
                        Wake((Behaviour)c);
                    }
                }
            }
        }

        private static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Invoke(b, "OnEnable");
            }
        }

        /// <summary>
        /// The object went active or inactive in the hierarchy: Awake and OnEnable, or OnDisable,
        /// for it and the objects below it that follow it; deactivation ends their coroutines.
        /// </summary>
        internal static void ActiveChanged(GameObject go, bool active)
        {
            List<GameObject> changed = new List<GameObject>();
            Below(go.transform, changed);
            if (active)
            {
                Wake(changed);
                return;
            }
            foreach (GameObject g in changed)
            {
                foreach (Component c in g.components.ToArray())
                {
                    Behaviour b = c as Behaviour;
                    if (b != null && b.awoken && b.enabled)
                    {
                        Invoke(b, "OnDisable");
                    }
                    EndCoroutines(c);
                }
            }
        }

        private static void Below(Transform t, List<GameObject> result)
        {
            result.Add(t.gameObject);
            foreach (Transform child in t.children)
            {
                if (child.gameObject.activeSelf)
                {
                    Below(child, result);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !destroyQueue.Contains(obj))
            {
                destroyQueue.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (go != null)
            {
                Transform[] tree = go.GetComponentsInChildren<Transform>(true);
                foreach (Transform t in tree)
                {
                    foreach (Component c in t.gameObject.components.ToArray())
                    {
                        Ended(c);
                    }
                }
                foreach (Transform t in tree)
                {
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.SetParent(null, false);
            }
            else if (component != null)
            {
                Ended(component);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        private static void Ended(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null && b.awoken)
            {
                if (b.isActiveAndEnabled)
                {
                    Invoke(b, "OnDisable");
                }
                Invoke(b, "OnDestroy");
            }
            EndCoroutines(c);
            c.destroyed = true;
        }

        /// <summary>
        /// The behaviours of the objects active in the scene, in the order they were made.
        /// </summary>
        private static List<Behaviour> Active()
        {
            List<Behaviour> result = new List<Behaviour>();
            foreach (GameObject go in objects)
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Behaviour)
                        {
                            result.Add((Behaviour)c);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sends a message to every started script that is active and enabled.
        /// </summary>
        internal static void Message(string name, params object[] args)
        {
            foreach (Behaviour b in Active())
            {
                if (b is MonoBehaviour && b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Invoke(b, name, args);
                }
            }
        }

        /// <summary>
        /// Calls the script's method of that name, whatever its access, if it has one. An exception
        /// is logged and the loop goes on, as in Unity.
        /// </summary>
        internal static void Invoke(Component target, string name, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), name, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string name, int argCount)
        {
            string key = type.FullName + "." + name + "/" + argCount;
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int count = m.GetParameters().Length;
                    if (m.Name == name && (count == argCount || count == 0))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.owner = owner;
            c.routine = routine;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
            {
                if (c.owner == owner && c.routine == routine && routine != null)
                {
                    c.done = true;
                }
            }
        }

        private static void EndCoroutines(Component owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield: null waits a frame, WaitForSeconds that much
        /// scaled time.
        /// </summary>
        private static void Step(Coroutine c)
        {
            c.frame = Time.frameCount;
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Not part of Unity's API: registers the builder that makes a scene's objects, as the
        /// scene file in the build would hold them.
        /// </summary>
        public static void AddScene(string name, System.Action build)
        {
            PlayerLoop.scenes[name] = build;
        }

        public static void LoadScene(string name)
        {
            PlayerLoop.LoadScene(name);
        }

        /// <summary>
        /// The scene replaces the current one over a few frames.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            PlayerLoop.LoadSceneAsync(name, operation);
            return operation;
        }
    }
}
