// Stand-in for the Unity player loop: the host-facing class that runs frames, registers scenes and resources and feeds input.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Drives simulated frames in a fixed order: Time.Advance by FrameTime, RunStart on every
    /// behaviour, then as many fixed steps (FixedUpdate, then Physics.Step) as the accumulated time
    /// covers. Per-component engine work follows, then RunStart again, Update, coroutines, invokes,
    /// LateUpdate, OnGUI, queued destroys, pending scene loads and the end of input. Script
    /// exceptions are caught and reported so the frame goes on. Reset destroys every live root and
    /// clears the static state of the other engine parts.
    /// </summary>
    public static class EngineHost
    {
        private static readonly List<Object> _pendingDestroy = new List<Object>();
        private static double _fixedAccumulator;
        private static bool _quitHandled;
        private static int _deferDepth;
        private static bool _resetting;

        public static float FrameTime = 1f / 60f;

        public static bool ThrowOnError;

        public static Exception LastException { get; private set; }

        public static bool QuitRequested => Application.QuitRequested;

        public static string ActiveSceneName => SceneManager.ActiveName;

        public static int ActiveSceneIndex => SceneManager.ActiveIndex;

        internal static bool InFrame { get; private set; }

        internal static bool Deferring => _deferDepth > 0;

        /// <summary>
        /// Unity only logs a script exception and carries on. Here ThrowOnError rethrows it with
        /// its original stack, except while Reset is tearing objects down.
        /// </summary>
        internal static void Report(Exception e)
        {
            LastException = e;
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
            if (ThrowOnError && !_resetting)
            {
                ExceptionDispatchInfo.Capture(e).Throw();
            }
        }

        public static void Frame()
        {
            if (InFrame)
            {
                throw new InvalidOperationException("EngineHost.Frame is already running.");
            }
            InFrame = true;
            try
            {
                Time.Advance(FrameTime);
                RunStarts();
                _fixedAccumulator += Time.deltaTime;
                // Unity caps the time fed to fixed steps in one frame with Time.maximumDeltaTime,
                // but this loop has no cap. With deltaTime 0.05 and fixedDeltaTime 0.02 it runs
                // two steps and carries 0.01, and a longer frame runs more steps.
                while (Time.fixedDeltaTime > 0f && _fixedAccumulator + 1e-6 >= Time.fixedDeltaTime)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    float frameDelta = Time.deltaTime;
                    Time.deltaTime = Time.fixedDeltaTime;
                    try
                    {
                        ForEachReady(mb => mb.RunFixedUpdate());
                        Guard(Physics.Step);
                    }
                    finally
                    {
                        Time.deltaTime = frameDelta;
                    }
                }
                foreach (GameObject go in GameObject.Live)
                {
                    for (int i = 0; i < go._components.Count && go.activeInHierarchy; i++)
                    {
                        Component c = go._components[i];
                        try
                        {
                            if (!c._destroyed && (!(c is Behaviour b) || b._enabled))
                            {
                                c.EngineFrame();
                            }
                        }
                        catch (Exception e)
                        {
                            Report(e);
                        }
                    }
                }
                RunStarts();
                ForEachReady(mb => mb.RunUpdate());
                Coroutine.RunFrame();
                Invoker.RunFrame();
                ForEachReady(mb => mb.RunLateUpdate());
                ForEachReady(mb => mb.RunOnGUI());
                FlushDestroys();
                SceneManager.LoadPending();
                Input.EndFrame();
            }
            finally
            {
                InFrame = false;
            }
            HandleQuit();
        }

        private static void ForEachReady(Action<MonoBehaviour> run)
        {
            foreach (MonoBehaviour mb in MonoBehaviour.All)
            {
                if (mb.ReadyForUpdate)
                {
                    run(mb);
                }
            }
        }

        private static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static void RunStarts() => Array.ForEach(MonoBehaviour.All, mb => mb.RunStart());

        private static void HandleQuit()
        {
            if (!Application.QuitRequested || _quitHandled)
            {
                return;
            }
            _quitHandled = true;
            Array.ForEach(MonoBehaviour.All, mb => mb.Call("OnApplicationQuit"));
            PlayerPrefs.Save();
        }

        public static void RunFrames(int frames)
        {
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Frame();
            }
        }

        public static void RunSeconds(float seconds)
        {
            double end = Time._realtime + seconds - 1e-6;
            while (Time._realtime < end && !QuitRequested)
            {
                Frame();
            }
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !QuitRequested; i++)
            {
                if (condition())
                {
                    return true;
                }
                Frame();
            }
            return condition();
        }

        public static void RegisterScene(string name, int index, Action build) => SceneManager.Register(name, index, build);

        public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);

        public static GameObject NewPrefab(string name, GameObject parent = null)
        {
            var prefab = new GameObject(name, false);
            prefab._isAsset = true;
            if (parent != null)
            {
                prefab.transform.SetParent(parent.transform, false);
            }
            return prefab;
        }

        public static void Press(KeyCode key) => Input.SetKey(key, true);

        public static void Release(KeyCode key) => Input.SetKey(key, false);

        public static void Tap(KeyCode key)
        {
            Press(key);
            Frame();
            Release(key);
        }

        public static void SetMouseButton(int button, bool down) => Input.SetMouseButton(button, down);

        public static void SetMousePosition(Vector3 position) => Input.SetMousePosition(position);

        public static void SetAxis(string axis, float value) => Input.SetAxis(axis, value);

        // The names of the plugged-in controllers, as Input.GetJoystickNames lists them.
        public static void SetJoystickNames(params string[] names) => Input.SetJoystickNames(names);

        public static void Reset()
        {
            _resetting = true;
            try
            {
                for (int pass = 0; pass < 3; pass++)
                {
                    foreach (GameObject go in GameObject.Live)
                    {
                        DestroyNow(go.transform.Root.gameObject);
                    }
                }
            }
            finally
            {
                _resetting = false;
            }
            _pendingDestroy.Clear();
            MonoBehaviour.ClearAll();
            Coroutine.ClearAll();
            Invoker.ClearAll();
            Resources.Clear();
            SceneManager.Reset();
            Time.Reset();
            _fixedAccumulator = 0;
            _deferDepth = 0;
            _quitHandled = false;
            FrameTime = 1f / 60f;
            Input.Reset();
            PlayerPrefs.Reset();
            Application.QuitRequested = false;
            LastException = null;
        }

        internal static void Build(Action build)
        {
            Exception error = null;
            _deferDepth++;
            try
            {
                build?.Invoke();
            }
            catch (Exception e)
            {
                error = e;
            }
            finally
            {
                _deferDepth--;
            }
            foreach (GameObject go in GameObject.Live)
            {
                go.RefreshComponents();
            }
            if (error != null)
            {
                Report(error);
            }
        }

        internal static void QueueDestroy(Object obj) => _pendingDestroy.Add(obj);

        private static void FlushDestroys()
        {
            for (int i = 0; i < _pendingDestroy.Count; i++)
            {
                DestroyNow(_pendingDestroy[i]);
            }
            _pendingDestroy.Clear();
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go._isAsset)
                {
                    Console.Error.WriteLine("Destroying assets is not permitted: " + go._name);
                    return;
                }
                List<GameObject> tree = go.Subtree();
                tree.ForEach(g => Array.ForEach(g._components.ToArray(), c => (c as MonoBehaviour)?.SetOnEnabled(false)));
                foreach (GameObject g in tree)
                {
                    Array.ForEach(g._components.ToArray(), DestroyComponent);
                    g._destroyed = true;
                    GameObject.RemoveLive(g);
                }
                Transform t = go.transform;
                t._parent?._children.Remove(t);
                t._parent = null;
            }
            else if (obj is Component component && !(component is Transform))
            {
                DestroyComponent(component);
                component._gameObject._components.Remove(component);
            }
            else if (!(obj is Component))
            {
                obj._destroyed = true;
            }
        }

        private static void DestroyComponent(Component c)
        {
            (c as MonoBehaviour)?.DestroyBehaviour();
            c._destroyed = true;
        }
    }
}
