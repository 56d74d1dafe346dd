// Stand-in for UnityEngine animation: Animator keeps the parameters it is given, clips keep their events; nothing is played.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName { get; set; } = "";
        public float time { get; set; }
    }

    public class AnimationClip : Object
    {
        private AnimationEvent[] _events = new AnimationEvent[0];

        public AnimationEvent[] events
        {
            get { return (AnimationEvent[])_events.Clone(); }
            set { _events = value == null ? new AnimationEvent[0] : (AnimationEvent[])value.Clone(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            Array.Resize(ref _events, _events.Length + 1);
            _events[_events.Length - 1] = evt;
        }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
    }

    public struct AnimatorClipInfo
    {
        private readonly AnimationClip _clip;

        internal AnimatorClipInfo(AnimationClip clip)
        {
            _clip = clip;
        }

        public AnimationClip clip
        {
            get { return _clip; }
        }
    }

    public class Animator : Behaviour
    {
        // Created on first use, so copies of a prefab never share one table.
        private Dictionary<string, bool> _bools;
        private Dictionary<string, float> _floats;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetBool(string name, bool value)
        {
            (_bools ??= new Dictionary<string, bool>())[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools != null && _bools.TryGetValue(name, out bool value) && value;
        }

        public void SetFloat(string name, float value)
        {
            (_floats ??= new Dictionary<string, float>())[name] = value;
        }

        public float GetFloat(string name)
        {
            return _floats != null && _floats.TryGetValue(name, out float value) ? value : 0f;
        }

        // A trigger reads through GetBool as set until a transition takes it; nothing plays here, so it stays set.
        public void SetTrigger(string name)
        {
            SetBool(name, true);
        }

        // Nothing plays, so no clip is current on any layer.
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new AnimatorClipInfo[0];
        }
    }
}
