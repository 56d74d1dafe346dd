// Stand-in for UnityEngine renderers: Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer and TrailRenderer hold their values; nothing is drawn.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Renderer : Component
    {
        // Kept outside the fields so Instantiate does not copy a renderer's seen state.
        private static readonly ConditionalWeakTable<Renderer, Renderer> _seen = new ConditionalWeakTable<Renderer, Renderer>();
        private static readonly Dictionary<System.Type, bool> _listens = new Dictionary<System.Type, bool>();
        private static readonly List<Camera> _cameras = new List<Camera>();
        private static object _camerasKey;
        private static int _camerasFrame = -1;

        private Material _sharedMaterial;
        private bool _ownsMaterial;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return _sharedMaterial; }
            set
            {
                _sharedMaterial = value;
                _ownsMaterial = false;
            }
        }

        // As in Unity, the first read copies the shared material so changes stay on this renderer.
        public Material material
        {
            get
            {
                if (!_ownsMaterial)
                {
                    _sharedMaterial = _sharedMaterial != null ? new Material(_sharedMaterial) : new Material((Shader)null);
                    _ownsMaterial = true;
                }
                return _sharedMaterial;
            }
            set
            {
                _sharedMaterial = value;
                _ownsMaterial = true;
            }
        }

        // OnBecameVisible when an enabled camera starts to see this renderer's position, OnBecameInvisible when none does any
        // more; only for objects with a script that has one of them.
        internal override void EngineFrame()
        {
            GameObject go = gameObject;
            if (!go.Components.Exists(Listens))
            {
                return;
            }
            bool seen = enabled && Cameras().Exists(camera => Sees(camera, go));
            if (seen != _seen.TryGetValue(this, out _))
            {
                if (seen)
                {
                    _seen.Add(this, this);
                }
                else
                {
                    _seen.Remove(this);
                }
                go.SendEngineMessage(seen ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }

        private static bool Listens(Component c)
        {
            System.Type type = c.GetType();
            if (!_listens.TryGetValue(type, out bool listens))
            {
                listens = _listens[type] = c is MonoBehaviour
                    && (Lifecycle.Find(type, "OnBecameVisible", 1) != null || Lifecycle.Find(type, "OnBecameInvisible", 1) != null);
            }
            return listens;
        }

        /// <summary>
        /// Only the object's position is tested against the viewport here, whereas Unity tests the
        /// renderer's bounds. A large object whose position is off screen therefore counts as
        /// unseen.
        /// </summary>
        private static bool Sees(Camera camera, GameObject go)
        {
            Vector3 v = camera.WorldToViewportPoint(go.transform.position);
            return (camera.cullingMask & (1 << go.layer)) != 0 && v.z > camera.nearClipPlane && v.z < camera.farClipPlane
                && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }

        private static List<Camera> Cameras()
        {
            object key = GameObject.Live;
            if (_camerasFrame != Time.frameCount || _camerasKey != key)
            {
                _camerasFrame = Time.frameCount;
                _camerasKey = key;
                _cameras.Clear();
                foreach (GameObject go in GameObject.Live)
                {
                    foreach (Component c in go.Components)
                    {
                        if (c is Camera camera && camera.enabled && go.activeInHierarchy && !c._destroyed)
                        {
                            _cameras.Add(camera);
                        }
                    }
                }
            }
            return _cameras;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] _positions = new Vector3[2];

        public int positionCount
        {
            get { return _positions.Length; }
            set { System.Array.Resize(ref _positions, System.Math.Max(0, value)); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        // Unity ignores (with an error) an index outside positionCount.
        public void SetPosition(int index, Vector3 position)
        {
            if (index >= 0 && index < _positions.Length)
            {
                _positions[index] = position;
            }
        }

        public Vector3 GetPosition(int index)
        {
            return _positions[index];
        }
    }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// Empty here: Unity drops the trail's recorded points, which this stub never keeps.
        /// </summary>
        public void Clear()
        {
        }
    }
}
