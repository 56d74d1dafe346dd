// Stand-in for UnityEngine (CoreModule): coroutines, yield instructions and Invoke scheduling.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Coroutine keeps one stack of enumerators per started routine. It steps that stack once at
    /// start, then at most once per frame in RunFrame once its wait object is satisfied. Invoker
    /// calls named methods when Time._time reaches their due time, repeating them by their rate.
    /// </summary>
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds) => _seconds = seconds;
    }

    /// <summary>
    /// In Unity, WaitForSecondsRealtime, WaitUntil and WaitWhile derive from CustomYieldInstruction
    /// and are enumerators. Here they derive from YieldInstruction, so Coroutine checks them itself
    /// instead of stepping them as nested routines.
    /// </summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSecondsRealtime(float time) => _seconds = time;
    }

    public class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> _predicate;

        public WaitUntil(Func<bool> predicate) => _predicate = predicate;
    }

    public class WaitWhile : YieldInstruction
    {
        internal readonly Func<bool> _predicate;

        public WaitWhile(Func<bool> predicate) => _predicate = predicate;
    }

    public sealed class Coroutine : YieldInstruction
    {
        private const double Epsilon = 1e-6;
        private static readonly List<Coroutine> _running = new List<Coroutine>();

        private readonly MonoBehaviour _owner;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private double _resumeAt;
        private int _lastFrame;
        internal bool _done;

        private Coroutine(MonoBehaviour owner) => _owner = owner;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner) { _done = routine == null };
            if (routine != null)
            {
                c._stack.Push(routine);
                _running.Add(c);
                c.Step();
            }
            return c;
        }

        internal void Stop()
        {
            _done = true;
            _running.Remove(this);
        }

        internal static void StopAll(MonoBehaviour owner) => _running.RemoveAll(c => c._owner == (object)owner && (c._done = true));

        internal static void ClearAll() => _running.Clear();

        internal static void RunFrame()
        {
            foreach (Coroutine c in _running.ToArray())
            {
                if (!c._done && c._lastFrame != Time.frameCount && c.Ready())
                {
                    c.Step();
                }
            }
        }

        private bool Ready() => _wait switch
        {
            WaitForSeconds _ => Time._time + Epsilon >= _resumeAt,
            WaitForSecondsRealtime _ => Time._realtime + Epsilon >= _resumeAt,
            Coroutine other => other._done,
            WaitUntil until => until._predicate(),
            WaitWhile whileTrue => !whileTrue._predicate(),
            _ => true,
        };

        private void Step()
        {
            _lastFrame = Time.frameCount;
            try
            {
                while (!_done)
                {
                    IEnumerator top = _stack.Peek();
                    if (!top.MoveNext())
                    {
                        _stack.Pop();
                        if (_stack.Count == 0)
                        {
                            Stop();
                        }
                        continue;
                    }
                    object current = top.Current;
                    if (current is IEnumerator nested)
                    {
                        _stack.Push(nested);
                        continue;
                    }
                    _wait = current;
                    _resumeAt = current is WaitForSeconds seconds ? Time._time + seconds._seconds
                        : current is WaitForSecondsRealtime realtime ? Time._realtime + realtime._seconds : 0;
                    return;
                }
            }
            catch (Exception e)
            {
                Stop();
                EngineHost.Report(e);
            }
        }
    }

    internal sealed class Invoker
    {
        private const double Epsilon = 1e-6;
        private static readonly List<Invoker> _pending = new List<Invoker>();

        private MonoBehaviour _owner;
        private string _method;
        private double _due;
        private float _rate;
        private int _lastFrame = -1;
        private bool _cancelled;

        internal static void Add(MonoBehaviour owner, string method, float time, float rate)
        {
            _pending.Add(new Invoker { _owner = owner, _method = method, _due = Time._time + Math.Max(0f, time), _rate = rate });
        }

        internal static void CancelAll(MonoBehaviour owner, string method) =>
            _pending.RemoveAll(i => i._owner == (object)owner && (method == null || i._method == method) && (i._cancelled = true));

        internal static void ClearAll() => _pending.Clear();

        internal static void RunFrame()
        {
            foreach (Invoker i in _pending.ToArray())
            {
                if (i._cancelled || i._lastFrame == Time.frameCount || Time._time + Epsilon < i._due)
                {
                    continue;
                }
                i._lastFrame = Time.frameCount;
                if (i._rate < 0f)
                {
                    _pending.Remove(i);
                }
                else
                {
                    i._due = i._rate > 0f ? i._due + i._rate : Time._time;
                }
                MethodInfo m = Lifecycle.Find(i._owner.GetType(), i._method, 0);
                if (m == null)
                {
                    Console.Error.WriteLine("Trying to Invoke method: " + i._owner.GetType().Name + "." + i._method + " couldn't be called.");
                    continue;
                }
                try
                {
                    m.Invoke(i._owner, BindingFlags.DoNotWrapExceptions, null, null, null);
                }
                catch (Exception e)
                {
                    EngineHost.Report(e);
                }
            }
        }
    }
}
