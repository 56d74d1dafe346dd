// Stand-in for UnityEngine Mesh, MeshFilter and MeshTopology: vertex and index data with computed bounds and normals.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Triangles is defined; Unity also has Quads, Lines, LineStrip and Points.
    /// </summary>
    public enum MeshTopology
    {
        Triangles = 0
    }

    public class Mesh : Object
    {
        private Vector3[] _vertices = new Vector3[0];
        private int[] _triangles = new int[0];
        private Vector3[] _normals = new Vector3[0];

        public Bounds bounds { get; set; }

        // Like Unity, the arrays are copied both ways.
        public Vector3[] vertices
        {
            get { return (Vector3[])_vertices.Clone(); }
            set { _vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); }
        }

        // Assigning triangles recalculates the bounds, as in Unity.
        public int[] triangles
        {
            get { return (int[])_triangles.Clone(); }
            set
            {
                _triangles = value == null ? new int[0] : (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])_normals.Clone(); }
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            _vertices = inVertices.ToArray();
        }

        /// <summary>
        /// Topology and submesh are ignored: the indices always replace the one triangle list,
        /// while Unity stores them as the given submesh.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            triangles = indices;
        }

        public void RecalculateBounds()
        {
            if (_vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Vector3 min = _vertices[0];
            Vector3 max = _vertices[0];
            foreach (Vector3 v in _vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
            bounds = new Bounds((min + max) / 2f, max - min);
        }

        // Each vertex normal is the normalized sum of the (area-weighted) normals of its triangles.
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[_vertices.Length];
            for (int i = 0; i + 2 < _triangles.Length; i += 3)
            {
                int a = _triangles[i];
                int b = _triangles[i + 1];
                int c = _triangles[i + 2];
                Vector3 u = _vertices[b] - _vertices[a];
                Vector3 v = _vertices[c] - _vertices[a];
                Vector3 n = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
                sums[a] = sums[a] + n;
                sums[b] = sums[b] + n;
                sums[c] = sums[c] + n;
            }
            for (int i = 0; i < sums.Length; i++)
            {
                sums[i] = sums[i].normalized;
            }
            _normals = sums;
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy._vertices = _vertices;
            copy._triangles = _triangles;
            copy._normals = _normals;
            copy.bounds = bounds;
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        private Mesh _mesh;
        private bool _ownsMesh;

        public Mesh sharedMesh
        {
            get { return _mesh; }
            set
            {
                _mesh = value;
                _ownsMesh = false;
            }
        }

        // As in Unity, the first read copies the shared mesh so changes stay on this filter.
        public Mesh mesh
        {
            get
            {
                if (!_ownsMesh)
                {
                    _mesh = _mesh != null ? _mesh.Copy() : new Mesh();
                    _ownsMesh = true;
                }
                return _mesh;
            }
            set
            {
                _mesh = value;
                _ownsMesh = true;
            }
        }
    }
}
