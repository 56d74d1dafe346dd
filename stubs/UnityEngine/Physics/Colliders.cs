// Stand-in for UnityEngine (PhysicsModule): Collider and its shapes, each held as a world axis-aligned box.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal Rigidbody AttachedBody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        /// <summary>
        /// Every shape is reduced to a world axis-aligned box that ignores rotation, unlike Unity,
        /// which tests the true rotated box, sphere, capsule or mesh.
        /// </summary>
        internal virtual void GetBox(out Vector3 center, out Vector3 half)
        {
            center = transform.position;
            half = Scaled(new Vector3(0.5f, 0.5f, 0.5f));
        }

        internal Vector3 Scaled(Vector3 half)
        {
            Vector3 s = transform.lossyScale;
            return new Vector3(half.x * Math.Abs(s.x), half.y * Math.Abs(s.y), half.z * Math.Abs(s.z));
        }

        internal float MaxScale(int skipAxis)
        {
            Vector3 s = transform.lossyScale;
            float max = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (i != skipAxis)
                {
                    max = Math.Max(max, Math.Abs(i == 0 ? s.x : i == 1 ? s.y : s.z));
                }
            }
            return max;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override void GetBox(out Vector3 worldCenter, out Vector3 half)
        {
            worldCenter = transform.TransformPoint(center);
            half = Scaled(size * 0.5f);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void GetBox(out Vector3 worldCenter, out Vector3 half)
        {
            worldCenter = transform.TransformPoint(center);
            float r = radius * MaxScale(-1);
            half = new Vector3(r, r, r);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override void GetBox(out Vector3 worldCenter, out Vector3 half)
        {
            worldCenter = transform.TransformPoint(center);
            Vector3 s = transform.lossyScale;
            float r = radius * MaxScale(direction);
            float axisScale = Math.Abs(direction == 0 ? s.x : direction == 1 ? s.y : s.z);
            float along = Math.Max(height * 0.5f * axisScale, r);
            half = new Vector3(direction == 0 ? along : r, direction == 1 ? along : r, direction == 2 ? along : r);
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// The mesh comes from the sibling MeshFilter, while Unity's MeshCollider uses its own
        /// sharedMesh.
        /// </summary>
        internal override void GetBox(out Vector3 worldCenter, out Vector3 half)
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            if (mesh == null)
            {
                base.GetBox(out worldCenter, out half);
                return;
            }
            Bounds bounds = mesh.bounds;
            worldCenter = transform.TransformPoint(bounds.center);
            half = Scaled(bounds.extents);
        }
    }
}
