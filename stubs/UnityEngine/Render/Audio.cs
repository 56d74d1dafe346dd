// Stand-in for UnityEngine audio: AudioSource and AudioClip hold values, AudioMixer keeps its exposed parameters; no sound is made.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        private float _volume = 1f;

        public AudioClip clip { get; set; }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }

        // A parameter never set reads as 0 (0 dB, the default of an exposed volume).
        public bool GetFloat(string name, out float value)
        {
            _values.TryGetValue(name, out value);
            return true;
        }
    }
}
