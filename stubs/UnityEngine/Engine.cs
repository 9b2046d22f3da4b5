// Stand-in for Unity's engine: Engine, the host that owns the scene and runs the frame loop (not a Unity class; used by the start and the tests).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static bool loading;
        static bool inFrame;
        static bool anyDestroyed;
        static int pendingLevel = -1;
        static double fixedAccumulator;

        // Set by Application.Quit().
        public static bool QuitRequested { get; internal set; }

        // A fresh engine: every object gone (prefabs too), clock, input, random, screen and quit flag reset; scenes stay registered.
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            cameras.Clear();
            coroutines.Clear();
            invocations.Clear();
            pendingStart.Clear();
            deferred.Clear();
            destroyQueue.Clear();
            Physics.Reset();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            AudioListener.Reset();
            Screen.Reset();
            Application.loadedLevel = 0;
            QuitRequested = false;
            loading = false;
            inFrame = false;
            anyDestroyed = false;
            pendingLevel = -1;
            fixedAccumulator = 0;
        }

        // An asset object: out of the scene, no messages; what is parented under it is part of it.
        public static GameObject NewPrefab(string name)
        {
            GameObject prefab = new GameObject(name);
            prefab.isAssetRoot = true;
            return prefab;
        }

        // Frames at 60 a second for that many real seconds, stopping early once the game quits.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60f);
            for (int i = 0; i < frames && !QuitRequested; i++)
                Frame();
        }

        // One frame of 1/60 s: Start, FixedUpdate and physics, Update, coroutines, LateUpdate, end of frame, destroys, level load.
        public static void Frame()
        {
            inFrame = true;
            try
            {
                // Every frame moves the clock on by exactly 1/60 s, however long the scripts take,
                // whereas Unity measures the real time between frames; runs in this stub are
                // therefore repeatable frame for frame.
                Time.Advance(FrameTime);
                Input.BeginFrame();
                RunStarts();
                fixedAccumulator += Time.deltaTime;
                float frameDelta = Time.deltaTime;
                while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    CallEach(2);
                    Physics.Step(Time.fixedDeltaTime);
                }
                Time.deltaTime = frameDelta;
                CallEach(1);
                RunInvokes();
                RunCoroutines(false);
                CallEach(3);
                RunCoroutines(true);
                ProcessDestroys();
            }
            finally
            {
                inFrame = false;
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevelNow(level);
            }
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.destroyed || mb.started || !mb.live)
                        continue;
                    mb.started = true;
                    Messages.Call(mb, "Start");
                }
            }
        }

        // 1 = Update, 2 = FixedUpdate, 3 = LateUpdate, on started, enabled scripts of active objects.
        static void CallEach(int which)
        {
            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started || !mb.live || mb.destroyed)
                    continue;
                Action call = which == 1 ? mb.updateCall : which == 2 ? mb.fixedUpdateCall : mb.lateUpdateCall;
                if (call == null)
                    continue;
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        static void RunInvokes()
        {
            if (invocations.Count == 0)
                return;
            // Invokes made by the calls are appended and wait for the next frame.
            int count = invocations.Count;
            for (int i = 0; i < count; i++)
            {
                Invocation call = invocations[i];
                if (call.cancelled || Time.time < call.due)
                    continue;
                call.cancelled = true;
                if (!call.target.destroyed && !Messages.Call(call.target, call.methodName))
                    Debug.LogError("Trying to Invoke method: " + call.target.GetType().Name + "." + call.methodName + " couldn't be called.");
            }
            invocations.RemoveAll(call => call.cancelled);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            if (coroutines.Count == 0)
                return;
            // Coroutines started by the steps are appended past count: they have run their first step already.
            int count = coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = coroutines[i];
                if (co.Ready(endOfFrame) && !co.owner.destroyed)
                    co.Step();
            }
            coroutines.RemoveAll(co => co.done || co.owner.destroyed);
        }

        internal static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }

        internal static void RegisterObject(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                GameObject go = objects[i];
                if (IsSceneObject(go))
                    yield return go;
            }
        }

        internal static bool IsSceneObject(GameObject go)
        {
            return !go.destroyed && !go.IsAsset;
        }

        // Puts a newly attached component into the engine's lists (assets stay out of them).
        internal static void ComponentAdded(Component c)
        {
            if (c.owner.IsAsset)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if ((object)mb != null)
            {
                mb.updateCall = Messages.Delegate(mb, "Update");
                mb.fixedUpdateCall = Messages.Delegate(mb, "FixedUpdate");
                mb.lateUpdateCall = Messages.Delegate(mb, "LateUpdate");
                behaviours.Add(mb);
            }
            else if (c is Collider)
                Physics.colliders.Add((Collider)c);
            else if (c is Rigidbody)
                Physics.bodies.Add((Rigidbody)c);
            else if (c is Camera)
                cameras.Add((Camera)c);
        }

        // Brings one script's Awake/OnEnable/OnDisable in line with its enabled flag and its object's activity.
        internal static void Refresh(MonoBehaviour mb)
        {
            if (mb.destroyed || (object)mb.owner == null || mb.owner.IsAsset)
                return;
            GameObject go = mb.owner;
            bool active = go.activeInHierarchy;
            if (!mb.awoken)
            {
                if (!active)
                    return;
                if (loading)
                {
                    if (!mb.deferred)
                    {
                        mb.deferred = true;
                        deferred.Add(mb);
                    }
                    return;
                }
                mb.awoken = true;
                Messages.Call(mb, "Awake");
                if (mb.destroyed)
                    return;
                active = go.activeInHierarchy;
            }
            bool shouldLive = active && mb.enabledFlag;
            if (shouldLive && !mb.live)
            {
                mb.live = true;
                if (!mb.started)
                    pendingStart.Add(mb);
                Messages.Call(mb, "OnEnable");
            }
            else if (!shouldLive && mb.live)
            {
                mb.live = false;
                Messages.Call(mb, "OnDisable");
            }
            if (!active && mb.running.Count > 0)
                mb.StopAllCoroutines();
        }

        // After SetActive or a new parent: refreshes every script under the object, parents first.
        internal static void RefreshHierarchy(GameObject go)
        {
            if (go.IsAsset)
                return;
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(true))
                Refresh(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : float.NegativeInfinity));
        }

        static void ProcessDestroys()
        {
            // What OnDestroy destroys in turn is appended and taken in the same pass.
            for (int i = 0; i < destroyQueue.Count; i++)
                if (destroyQueue[i].Value <= Time.time)
                {
                    Object obj = destroyQueue[i].Key;
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(obj);
                }
            if (anyDestroyed)
            {
                anyDestroyed = false;
                objects.RemoveAll(go => go.destroyed);
                behaviours.RemoveAll(mb => mb.destroyed);
                cameras.RemoveAll(c => c.destroyed);
                pendingStart.RemoveAll(mb => mb.destroyed);
                Physics.Compact();
            }
        }

        // Destroys an object at once: OnDisable then OnDestroy to its scripts, then it compares equal to null.
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            anyDestroyed = true;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                MonoBehaviour[] scripts = go.GetComponentsInChildren<MonoBehaviour>(true);
                foreach (MonoBehaviour mb in scripts)
                    if (mb.live && !mb.destroyed)
                    {
                        mb.live = false;
                        Messages.Call(mb, "OnDisable");
                    }
                foreach (MonoBehaviour mb in scripts)
                    if (mb.awoken && !mb.destroyed)
                        Messages.Call(mb, "OnDestroy");
                Transform parent = go.transform.parent;
                if ((object)parent != null)
                    parent.children.Remove(go.transform);
                MarkDestroyed(go.transform);
                return;
            }
            Component c = obj as Component;
            if ((object)c == null)
            {
                obj.destroyed = true;
                return;
            }
            if (c is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the game object instead.");
                return;
            }
            MonoBehaviour script = c as MonoBehaviour;
            if ((object)script != null)
            {
                if (script.live)
                {
                    script.live = false;
                    Messages.Call(script, "OnDisable");
                }
                if (script.awoken)
                    Messages.Call(script, "OnDestroy");
                script.StopAllCoroutines();
            }
            if ((object)c.owner != null)
                c.owner.components.Remove(c);
            c.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            GameObject go = t.gameObject;
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                MonoBehaviour mb = c as MonoBehaviour;
                if ((object)mb != null)
                {
                    mb.live = false;
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in t.children)
                MarkDestroyed(child);
        }

        internal static void RequestLevel(int index)
        {
            if (inFrame)
                pendingLevel = index;
            else
                LoadLevelNow(index);
        }

        static void LoadLevelNow(int index)
        {
            Action build = Application.SceneBuilder(index);
            if (build == null)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && (object)go.transform.parent == null && !go.isAssetRoot && !go.dontDestroyOnLoad)
                    DestroyNow(go);
            ProcessDestroys();
            invocations.RemoveAll(call => call.target.destroyed);
            Application.loadedLevel = index;
            loading = true;
            try
            {
                build();
            }
            finally
            {
                loading = false;
            }
            MonoBehaviour[] waiting = deferred.ToArray();
            deferred.Clear();
            foreach (MonoBehaviour mb in waiting)
            {
                mb.deferred = false;
                Refresh(mb);
            }
            // What Awake destroyed (a second copy of a kept object) is gone before the first Update.
            ProcessDestroys();
        }
    }
}
