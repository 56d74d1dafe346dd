// Stand-in for UnityEngine ParticleSystem: play state and the module values the game sets; no particles are simulated.
namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1
    }

    public class ParticleSystem : Component
    {
        private MinMaxCurve _startLifetime = 5f;
        private MinMaxCurve _startSize = 1f;
        private SkinnedMeshRenderer _shapeSkinnedMeshRenderer;
        private bool _isPlaying;

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(this); }
        }

        // Play and Stop act on child systems too, as Unity's default withChildren does.
        public void Play()
        {
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system._isPlaying = true;
            }
        }

        public void Stop()
        {
            Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }

        /// <summary>
        /// stopBehavior is ignored here. Unity clears the live particles for StopEmittingAndClear,
        /// but this stub holds none, so both behaviours only clear the play flag.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            if (!withChildren)
            {
                _isPlaying = false;
                return;
            }
            foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system._isPlaying = false;
            }
        }

        /// <summary>
        /// Only the constant mode is kept here; Unity's MinMaxCurve also holds curves, two
        /// constants and a mode.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // Module structs write through to their particle system, as in Unity.
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public MinMaxCurve startLifetime
            {
                get { return _system._startLifetime; }
                set { _system._startLifetime = value; }
            }

            public MinMaxCurve startSize
            {
                get { return _system._startSize; }
                set { _system._startSize = value; }
            }
        }

        public struct ShapeModule
        {
            private readonly ParticleSystem _system;

            internal ShapeModule(ParticleSystem system)
            {
                _system = system;
            }

            public SkinnedMeshRenderer skinnedMeshRenderer
            {
                get { return _system._shapeSkinnedMeshRenderer; }
                set { _system._shapeSkinnedMeshRenderer = value; }
            }
        }
    }
}
