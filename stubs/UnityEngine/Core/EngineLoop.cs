// Stand-in for the engine's player loop: the host registers scene builders and runs frames; this wakes objects,
// sends Awake/Start/Update/LateUpdate/OnDestroy by name, runs coroutines and loads scenes at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Components that the engine itself advances once a frame (particles, animators).</summary>
    internal interface IFrameTicker { void EngineTick(); }

    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances time by exactly this step, whatever wall-clock time passes. Unity
        /// measures deltaTime each frame.
        /// </summary>
        public const float FrameStep = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly Dictionary<string, int> sceneIndices = new Dictionary<string, int>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int? pendingScene;
        internal static int activeScene = -1;
        internal static int frame;

        /// <summary>Every exception a script threw during a message or coroutine; logged and kept, as the engine goes on.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            builders[buildIndex] = build;
            sceneIndices[name] = buildIndex;
        }

        internal static string SceneName(int buildIndex)
        {
            foreach (var pair in sceneIndices) if (pair.Value == buildIndex) return pair.Key;
            return "";
        }

        /// <summary>Marks an object built by the host as a prefab: kept out of the scene and never woken.</summary>
        public static GameObject MakePrefab(GameObject gameObject)
        {
            gameObject.isPrefab = true;
            return gameObject;
        }

        /// <summary>Destroys everything, forgets the scenes and restarts the clock, input and time scale.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) DestroyNow(g);
            objects.Clear(); components.Clear(); coroutines.Clear(); pendingDestroy.Clear();
            builders.Clear(); sceneIndices.Clear(); Errors.Clear();
            pendingScene = null; activeScene = -1; frame = 0;
            Time.Reset();
            Input.Reset();
            FMODUnity.RuntimeManager.Reset();
        }

        /// <summary>Loads a scene at once, outside any frame (the start of the game).</summary>
        public static void LoadSceneNow(int buildIndex)
        {
            pendingScene = buildIndex;
            LoadPendingScene();
        }

        internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }
        internal static void RequestScene(string name)
        {
            if (!sceneIndices.TryGetValue(name, out int index)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingScene = index;
        }

        public static void RunFrames(int count) { for (int i = 0; i < count; i++) Frame(); }

        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / FrameStep)); }

        /// <summary>
        /// Only Start, Update and LateUpdate are sent each frame. There is no FixedUpdate, and
        /// OnEnable and OnDisable are never sent, all of which Unity calls.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.Advance(FrameStep);
            Physics2D.UpdateTriggers();
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && !b.started && b.awoken && Runs(b)) { b.started = true; Send(b, "Start"); }
            foreach (Component c in components.ToArray())
            {
                if (c is Behaviour b && b.started && Runs(b)) Send(b, "Update");
                if (c is IFrameTicker t && !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour eb) || eb.enabled)) Guard(t.EngineTick);
            }
            ResumeCoroutines(false);
            foreach (Component c in components.ToArray())
                if (c is Behaviour b && b.started && Runs(b)) Send(b, "LateUpdate");
            ResumeCoroutines(true);
            CullingGroup.UpdateAll();
            FMODUnity.RuntimeManager.Update();
            Input.EndFrame();
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            LoadPendingScene();
        }

        static bool Runs(Behaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void LoadPendingScene()
        {
            if (pendingScene == null) return;
            int index = pendingScene.Value;
            pendingScene = null;
            // For a scene that is not registered, this throws an ArgumentException. Unity logs an
            // error instead and stays in the current scene.
            if (!builders.TryGetValue(index, out Action build)) throw new ArgumentException("Scene " + index + " is not registered");
            foreach (GameObject g in objects.ToArray()) if (!g.IsPrefabPart && g.transform.parent == null) DestroyNow(g);
            coroutines.Clear();
            activeScene = index;
            building = true;
            try { build(); } finally { building = false; }
            foreach (GameObject g in objects.ToArray()) Wake(g);
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            foreach (Component c in components.ToArray()) if (!c.destroyed && !c.gameObject.IsPrefabPart) yield return c;
        }

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Register(Component c) { components.Add(c); }

        /// <summary>Sends Awake to the components of an active object and its children that have not had it.</summary>
        internal static void Wake(GameObject g)
        {
            if (building || !g.activeInHierarchy || g.IsPrefabPart) return;
            foreach (Component c in g.components.ToArray())
                if (!c.awoken && !c.destroyed) { c.awoken = true; Send(c, "Awake"); }
            for (int i = 0; i < g.transform.childCount; i++) Wake(g.transform.GetChild(i).gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is Component c)
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
                c.owner.RemoveComponent(c);
                components.Remove(c);
                coroutines.RemoveAll(r => r.owner == c);
                return;
            }
            var g = (GameObject)obj;
            for (int i = g.transform.childCount - 1; i >= 0; i--) DestroyNow(g.transform.GetChild(i).gameObject);
            foreach (Component part in g.components.ToArray()) if (!(part is Transform)) DestroyNow(part);
            g.destroyed = true;
            g.transform.destroyed = true;
            components.Remove(g.transform);
            objects.Remove(g);
            if (g.transform.parent != null) g.transform.SetParent(null, false);
        }

        /// <summary>Calls a message by name, declared on the component's class or a base class, public or not.</summary>
        internal static void Send(Component target, string message, object argument = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.Name == message && m.GetParameters().Length == (argument == null ? 0 : 1)) { method = m; break; }
                methods[(type, message)] = method;
            }
            if (method == null) return;
            object result = null;
            Guard(() => result = method.Invoke(target, argument == null ? null : new[] { argument }));
            if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
        }

        /// <summary>Sends a message to the scripts of an object: the enabled ones, or also the disabled ones (trigger and animation events).</summary>
        internal static void SendToObject(GameObject g, string message, object argument = null, bool alsoDisabled = false)
        {
            foreach (Component c in g.components.ToArray())
                if (c is Behaviour b && b.awoken && (alsoDisabled ? !b.destroyed : Runs(b))) Send(b, message, argument);
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Console.Error.WriteLine("[engine] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because " + owner.name + " is inactive"); co.done = true; return co; }
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more || co.done) { Finish(co); return; }
            object y = co.routine.Current;
            co.waitingFor = y;
            co.resumeFrame = frame + 1;
            if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
            else if (y is IEnumerator nested) co.waitingFor = StartCoroutine(co.owner, nested);
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !coroutines.Contains(co)) continue;
                object y = co.waitingFor;
                bool ready;
                // Any other yielded value, such as a WaitUntil or another CustomYieldInstruction,
                // only waits one frame here. Unity waits until its keepWaiting turns false.
                if (y is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (y is WaitForSeconds) ready = Time.time >= co.resumeTime;
                else if (y is Coroutine child) ready = child.done;
                else ready = frame >= co.resumeFrame;
                if (ready) Step(co);
            }
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) Finish(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.owner == owner && co.routine == routine) Finish(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (ReferenceEquals(co.owner, owner)) Finish(co);
        }

        internal static void StopCoroutinesBelow(GameObject g)
        {
            foreach (Coroutine co in coroutines.ToArray())
                for (Transform t = co.owner.transform; t != null; t = t.parent)
                    if (t.gameObject == g) { Finish(co); break; }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0;
            timeScale = 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { EngineLoop.RequestScene(sceneName); }
        public static Scene GetActiveScene() { return new Scene { buildIndex = EngineLoop.activeScene, name = EngineLoop.SceneName(EngineLoop.activeScene) }; }
    }
}
