// Stand-in for the Unity player loop: the part of the engine that creates and destroys objects,
// sends Awake/OnEnable/Start/FixedUpdate/Update/OnDisable/OnDestroy in Unity's order, advances
// Time, runs Invoke and coroutines, and loads scenes. Stubs.Host drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        internal static float scale = 1f;
        internal static bool inFixedStep;

        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// Here realtimeSinceStartup is the frame-stepped unscaled clock, so it stays fixed within
        /// a frame. In Unity it reads the real clock and keeps advancing while a frame runs.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : unscaledDeltaTime * scale; }
        }

        public static float timeScale
        {
            get { return scale; }
            set { scale = value < 0 ? 0 : value; }
        }
    }

    internal static class Engine
    {
        internal sealed class Invocation
        {
            public readonly string method;
            public float due;
            public readonly float repeat;

            public Invocation(string method, float due, float repeat)
            {
                this.method = method;
                this.due = due;
                this.repeat = repeat;
            }
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static readonly List<Component> destroyComponents = new List<Component>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        private static float fixedAccumulator;
        internal static int loading;
        internal static string pendingScene;
        internal static bool quitRequested;
        internal static Scene activeScene;
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        internal static void Reset()
        {
            objects.Clear();
            destroyQueue.Clear();
            destroyComponents.Clear();
            builders.Clear();
            fixedAccumulator = 0;
            loading = 0;
            pendingScene = null;
            quitRequested = false;
            activeScene = default(Scene);
            Time.scale = 1f;
            Time.time = 0;
            Time.unscaledTime = 0;
            Time.unscaledDeltaTime = 0;
            Time.fixedDeltaTime = 0.02f;
            Time.frameCount = 0;
            SceneManager.ClearHandlers();
        }

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        /// <summary>
        /// A live object belongs to the running game: not destroyed and not part of a prefab.
        /// </summary>
        internal static bool IsLive(GameObject go)
        {
            return !go.destroyed && !go.transform.root.gameObject.prefab;
        }

        private static bool Ready(GameObject go)
        {
            return loading == 0 && IsLive(go) && go.activeInHierarchy;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (Ready(go) && c is MonoBehaviour mb)
            {
                Wake(mb);
            }
            return c;
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.isEnabled && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.enableCalled)
            {
                mb.enableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        /// <summary>
        /// Sends Awake and OnEnable to every component under go that is now active, parents first.
        /// </summary>
        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed)
                {
                    Wake(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.coroutines.Clear();
                    Sleep(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.active)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.active == value)
            {
                return;
            }
            bool wasActive = go.activeInHierarchy;
            go.active = value;
            HierarchyChanged(go, wasActive);
        }

        internal static void HierarchyChanged(GameObject go, bool wasActive)
        {
            if (loading > 0 || !IsLive(go))
            {
                return;
            }
            bool isActive = go.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Activate(go);
            }
            else if (!isActive && wasActive)
            {
                Deactivate(go);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.isEnabled == value)
            {
                return;
            }
            b.isEnabled = value;
            if (b is MonoBehaviour mb && loading == 0 && IsLive(b.go) && b.go.activeInHierarchy && mb.awoken)
            {
                if (value)
                {
                    Wake(mb);
                }
                else
                {
                    Sleep(mb);
                }
            }
        }

        /// <summary>
        /// Runs fn with messages held back, as during a scene load, then wakes whatever it made.
        /// </summary>
        internal static void Build(Action fn)
        {
            loading++;
            try
            {
                fn();
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (go.transform.parent == null && IsLive(go))
                    {
                        Activate(go);
                    }
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // A source that is neither a GameObject nor a Component comes back as the very
                // same object. Unity's Instantiate instead makes a new copy of it, as it does for
                // a ScriptableObject.
                return original;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = null;
            loading++;
            try
            {
                copy = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component c && !(c is Transform))
                    {
                        Fields.CopySerialized(c, (Component)pair.Value, map);
                    }
                }
                copy.transform.SetParent(parent, false);
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
            {
                Activate(copy);
            }
            return (T)map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name + (source.transform.parent == null ? "(Clone)" : ""));
            map[source] = copy;
            copy.active = source.active;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component clone = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType(), true) : c.CloneComponent();
                clone.go = copy;
                clone.destroyed = false;
                if (clone is Behaviour b)
                {
                    b.isEnabled = ((Behaviour)c).isEnabled;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                destroyQueue.Add(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                destroyComponents.Add(c);
            }
            else if (obj != null && !(obj is Transform))
            {
                obj.destroyed = true;
            }
        }

        internal static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (IsLive(go) && go.activeInHierarchy)
            {
                Deactivate(go);
            }
            DestroyTree(go);
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    Call(mb, "OnDestroy");
                }
                DropComponent(c);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        private static void DropComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.invokes.Clear();
                mb.coroutines.Clear();
            }
            c.destroyed = true;
        }

        private static void ProcessDestroyed()
        {
            foreach (Component c in destroyComponents.ToArray())
            {
                if (c.destroyed)
                {
                    continue;
                }
                if (c is MonoBehaviour mb)
                {
                    Sleep(mb);
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                }
                DropComponent(c);
                c.go.components.Remove(c);
            }
            destroyComponents.Clear();
            foreach (GameObject go in destroyQueue.ToArray())
            {
                DestroyNow(go);
            }
            destroyQueue.Clear();
        }

        internal static List<Component> FindAll(Type type)
        {
            List<Component> found = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (IsLive(go) && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (type.IsInstanceOfType(c))
                        {
                            found.Add(c);
                        }
                    }
                }
            }
            return found;
        }

        private static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (IsLive(go) && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is MonoBehaviour mb && mb.isEnabled && mb.awoken && !mb.destroyed)
                        {
                            list.Add(mb);
                        }
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// The live behaviours with work waiting: an Invoke (invokes) or a coroutine (coroutines).
        /// </summary>
        private static List<MonoBehaviour> Waiting(bool invokes)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && !mb.destroyed && (invokes ? mb.invokes.Count : mb.coroutines.Count) > 0 && IsLive(go))
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        // ===== Messages =====
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            (Type, string, int) key = (type, name, argCount);
            if (methods.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && m.GetParameters().Length == argCount)
                    {
                        found = m;
                        break;
                    }
                }
            }
            methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a message on one behaviour by name, as the engine does; a missing method is skipped.
        /// </summary>
        internal static object Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), name, args.Length);
            if (m == null && args.Length > 0)
            {
                m = Find(mb.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void Send(GameObject go, string name, object[] args)
        {
            if (!IsLive(go) || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                {
                    Call(mb, name, args);
                }
            }
        }

        /// <summary>
        /// Like the engine's application messages, this reaches disabled scripts too.
        /// </summary>
        internal static void Broadcast(string name, object[] args)
        {
            foreach (GameObject go in objects.ToArray())
            {
                Send(go, name, args);
            }
        }

        // ===== Coroutines =====
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.routine = routine;
            co.stack.Push(routine);
            owner.coroutines.Add(co);
            Step(owner, co);
            return co;
        }

        private static void Step(MonoBehaviour owner, Coroutine co)
        {
            co.endOfFrame = false;
            co.waitFor = null;
            co.realtime = false;
            co.waitUntil = 0;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext())
                {
                    co.stack.Pop();
                    continue;
                }
                if (!owner.coroutines.Contains(co))
                {
                    return;
                }
                object y = top.Current;
                co.resumeFrame = Time.frameCount + 1;
                if (y is IEnumerator inner)
                {
                    co.stack.Push(inner);
                    continue;
                }
                if (y is Coroutine other)
                {
                    co.waitFor = other;
                }
                else if (y is WaitForSeconds w)
                {
                    co.waitUntil = Time.time + w.seconds;
                }
                else if (y is WaitForSecondsRealtime r)
                {
                    co.realtime = true;
                    co.waitUntil = Time.unscaledTime + r.seconds;
                }
                else if (y is WaitForEndOfFrame)
                {
                    co.endOfFrame = true;
                }
                // Any other yielded value, such as null or WaitForFixedUpdate, just resumes on the
                // next frame after Update. Unity resumes a WaitForFixedUpdate after the next
                // physics step instead.
                return;
            }
            co.done = true;
            owner.coroutines.Remove(co);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (MonoBehaviour mb in Waiting(false))
            {
                foreach (Coroutine co in mb.coroutines.ToArray())
                {
                    if (co.endOfFrame != endOfFrame || !mb.coroutines.Contains(co))
                    {
                        continue;
                    }
                    if (!endOfFrame && Time.frameCount < co.resumeFrame)
                    {
                        continue;
                    }
                    if (co.waitFor != null && !co.waitFor.done)
                    {
                        continue;
                    }
                    if ((co.realtime ? Time.unscaledTime : Time.time) + 1e-4f < co.waitUntil)
                    {
                        continue;
                    }
                    Step(mb, co);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour mb in Waiting(true))
            {
                foreach (Invocation inv in mb.invokes.ToArray())
                {
                    if (Time.time + 1e-4f < inv.due || !mb.invokes.Contains(inv))
                    {
                        continue;
                    }
                    if (inv.repeat > 0)
                    {
                        inv.due += inv.repeat;
                    }
                    else
                    {
                        mb.invokes.Remove(inv);
                    }
                    Call(mb, inv.method);
                }
            }
        }

        // ===== Scenes =====
        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && IsLive(go) && !go.persistent)
                {
                    DestroyNow(go);
                }
            }
            activeScene = new Scene(name);
            if (builders.TryGetValue(name, out Action builder))
            {
                Build(builder);
            }
            SceneManager.RaiseLoaded(activeScene);
        }

        // ===== Frames =====
        /// <summary>
        /// One frame of the player loop, in Unity's order.
        /// </summary>
        internal static void Frame(float dt)
        {
            Time.frameCount++;
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
            RunStarts();
            List<MonoBehaviour> running = Running();
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            // The whole dt is added with no cap. Unity clamps a long frame's step to
            // Time.maximumDeltaTime before adding it to time and to the fixed-step budget, which
            // also limits how many FixedUpdate calls one frame can run.
            Time.time += dt * Time.scale;
            fixedAccumulator += dt * Time.scale;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                try
                {
                    CallRunning(running, "FixedUpdate");
                }
                finally
                {
                    Time.inFixedStep = false;
                }
            }
            CallRunning(running, "Update");
            RunInvokes();
            RunCoroutines(false);
            CallRunning(running, "LateUpdate");
            RunCoroutines(true);
            ProcessDestroyed();
            if (quitRequested)
            {
                Quit();
            }
        }

        /// <summary>
        /// The app closes: OnApplicationQuit goes to every awake script, then PlayerPrefs are
        /// written, as the engine does on quit.
        /// </summary>
        internal static void Quit()
        {
            quitRequested = false;
            Broadcast("OnApplicationQuit", new object[0]);
            PlayerPrefs.Save();
            Stubs.Host.HasQuit = true;
        }

        private static void RunStarts()
        {
            int count = -1;
            while (count != objects.Count)
            {
                count = objects.Count;
                foreach (MonoBehaviour mb in Running())
                {
                    if (!mb.started && !mb.destroyed && mb.isEnabled && mb.go.activeInHierarchy)
                    {
                        mb.started = true;
                        Call(mb, "Start");
                    }
                }
            }
        }

        /// <summary>
        /// The behaviours that were running when the frame began get the message if they still run.
        /// </summary>
        private static void CallRunning(List<MonoBehaviour> running, string message)
        {
            foreach (MonoBehaviour mb in running)
            {
                if (mb.started && !mb.destroyed && mb.isEnabled && mb.go.activeInHierarchy && Find(mb.GetType(), message, 0) != null)
                {
                    Call(mb, message);
                }
            }
        }
    }
}
