// Stand-in for UnityEngine (CoreModule): MonoBehaviour, its life cycle called by reflection, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        private static readonly List<MonoBehaviour> _all = new List<MonoBehaviour>();
        private static MonoBehaviour[] _snapshot;

        private bool _registered;
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnabled;
        private Action _update;
        private Action _lateUpdate;
        private Action _fixedUpdate;
        private Action _onGUI;

        internal static MonoBehaviour[] All => _snapshot ??= _all.ToArray();

        internal static void Register(MonoBehaviour mb)
        {
            if (!mb._registered)
            {
                mb._registered = true;
                _all.Add(mb);
                _snapshot = null;
            }
        }

        internal static void Unregister(MonoBehaviour mb)
        {
            if (mb != null && mb._registered)
            {
                mb._registered = false;
                _all.Remove(mb);
                _snapshot = null;
            }
        }

        internal static void ClearAll()
        {
            _all.ForEach(mb => mb._registered = false);
            _all.Clear();
            _snapshot = null;
        }

        internal void Refresh()
        {
            GameObject go = _gameObject;
            if (_destroyed || go == null || !go._isLive || EngineHost.Deferring)
            {
                return;
            }
            if (!go.activeInHierarchy)
            {
                Coroutine.StopAll(this);
                SetOnEnabled(false);
                return;
            }
            if (!_awoken)
            {
                _awoken = true;
                Call("Awake");
                if (_destroyed || !go.activeInHierarchy)
                {
                    return;
                }
            }
            SetOnEnabled(_enabled);
        }

        internal void SetOnEnabled(bool value)
        {
            if (_onEnabled != value)
            {
                _onEnabled = value;
                Call(value ? "OnEnable" : "OnDisable");
            }
        }

        internal object Call(string method)
        {
            MethodInfo m = Lifecycle.Find(GetType(), method, 0);
            try
            {
                return m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
                return null;
            }
        }

        internal bool ReadyForUpdate => _started && _onEnabled && !_destroyed;

        internal void RunStart()
        {
            if (!_started && _onEnabled && !_destroyed)
            {
                _started = true;
                if (Call("Start") is IEnumerator routine)
                {
                    StartCoroutine(routine);
                }
            }
        }

        internal void RunUpdate() => RunCached(ref _update, "Update");

        internal void RunLateUpdate() => RunCached(ref _lateUpdate, "LateUpdate");

        internal void RunFixedUpdate() => RunCached(ref _fixedUpdate, "FixedUpdate");

        internal void RunOnGUI() => RunCached(ref _onGUI, "OnGUI");

        private void RunCached(ref Action action, string method)
        {
            if (action == null)
            {
                MethodInfo m = Lifecycle.Find(GetType(), method, 0);
                action = m == null ? Lifecycle.Nothing
                    : m.ReturnType == typeof(void) ? (Action)m.CreateDelegate(typeof(Action), this)
                    : () => m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            if (!ReferenceEquals(action, Lifecycle.Nothing))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                }
            }
        }

        internal void DestroyBehaviour()
        {
            SetOnEnabled(false);
            if (_awoken)
            {
                Call("OnDestroy");
            }
            Coroutine.StopAll(this);
            Invoker.CancelAll(this, null);
            _destroyed = true;
            Unregister(this);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (_gameObject == null || !_gameObject._isLive || !_gameObject.activeInHierarchy)
            {
                // Unlike Unity, which logs this through Debug.LogError, the stub writes the
                // message to standard error.
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            // Only methods with no parameters are found here. A miss goes to standard error, where
            // Unity logs an error to its console.
            MethodInfo m = Lifecycle.Find(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Console.Error.WriteLine("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void StopAllCoroutines() => Coroutine.StopAll(this);

        public void Invoke(string methodName, float time) => Invoker.Add(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Invoker.Add(this, methodName, time, repeatRate);

        public void CancelInvoke() => Invoker.CancelAll(this, null);

        public void CancelInvoke(string methodName) => Invoker.CancelAll(this, methodName);
    }

    internal static class Lifecycle
    {
        internal static readonly Action Nothing = () => { };
        private static readonly Dictionary<(Type, string, int), MethodInfo> _cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo Find(Type type, string name, int maxParameters)
        {
            if (_cache.TryGetValue((type, name, maxParameters), out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= maxParameters)
                    {
                        found = m;
                        break;
                    }
                }
            }
            return _cache[(type, name, maxParameters)] = found;
        }
    }
}
