// Stand-in for UnityEngine renderers: Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer and TrailRenderer hold their values; nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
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
        public void Clear()
        {
        }
    }
}
