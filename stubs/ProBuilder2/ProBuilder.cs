// Stand-in for ProBuilder 2 (ProBuilder2.Common): shape generators that build a plain quad mesh on a new GameObject, with faces, shared indices and vertex colors.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ProBuilder2.Common
{
    public enum Axis
    {
        Right,
        Left,
        Up,
        Down,
        Forward,
        Backward
    }

    [Flags]
    public enum RefreshMask
    {
        UV = 0x1,
        Colors = 0x2,
        Normals = 0x4,
        Tangents = 0x8,
        Collisions = 0x10,
        All = UV | Colors | Normals | Tangents | Collisions
    }

    public class pb_IntArray
    {
        public int[] array;

        public pb_IntArray(int[] array)
        {
            this.array = array;
        }
    }

    public class pb_Face
    {
        public pb_Face(int[] indices)
        {
            this.indices = indices;
            distinctIndices = indices.Distinct().OrderBy(i => i).ToArray();
        }

        public int[] indices { get; }
        public int[] distinctIndices { get; }
        public Material material { get; set; }
    }

    public static class pb_Constant
    {
        private static Material _defaultMaterial;

        public static Material DefaultMaterial
        {
            get
            {
                if (_defaultMaterial == null)
                {
                    _defaultMaterial = new Material((Shader)null) { name = "Default_Prototype" };
                }
                return _defaultMaterial;
            }
        }
    }

    public class pb_Object : MonoBehaviour
    {
        private Vector3[] _vertices = new Vector3[0];
        private pb_Face[] _faces = new pb_Face[0];
        private Color[] _colors = new Color[0];
        private pb_IntArray[] _sharedIndices = new pb_IntArray[0];

        public Vector3[] vertices
        {
            get { return _vertices; }
        }

        public pb_Face[] faces
        {
            get { return _faces; }
        }

        public Color[] colors
        {
            get { return _colors; }
        }

        // Groups of indices of vertices that share one position.
        public pb_IntArray[] sharedIndices
        {
            get { return _sharedIndices; }
        }

        public void SetColors(Color[] colors)
        {
            _colors = colors;
        }

        public void SetFaceColor(pb_Face face, Color color)
        {
            foreach (int i in face.distinctIndices)
            {
                _colors[i] = color;
            }
        }

        public void SetFaceMaterial(pb_Face[] faces, Material material)
        {
            foreach (pb_Face face in faces)
            {
                face.material = material;
            }
            // Every face of the object then shows this one material, not only the faces passed in,
            // unlike ProBuilder, which keeps a material per face and groups faces by material into
            // submeshes when the mesh is rebuilt.
            GetComponent<MeshRenderer>().sharedMaterial = material;
        }

        // Writes vertices and face triangles to the MeshFilter's mesh.
        public void ToMesh()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter.sharedMesh;
            if (mesh == null)
            {
                mesh = new Mesh { name = "pb_Mesh" };
            }
            // All faces go into a single submesh here, whereas ProBuilder's ToMesh splits them
            // into submeshes by face material.
            List<int> triangles = new List<int>();
            foreach (pb_Face face in _faces)
            {
                triangles.AddRange(face.indices);
            }
            mesh.vertices = _vertices;
            mesh.triangles = triangles.ToArray();
            filter.sharedMesh = mesh;
        }

        public void Refresh(RefreshMask mask = RefreshMask.All)
        {
            Mesh mesh = GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null)
            {
                return;
            }
            // Only the Normals flag does anything here, and bounds are recalculated whatever the
            // mask; ProBuilder also acts on the UV, Colors, Tangents and Collisions flags,
            // rebuilding those and the collider.
            if ((mask & RefreshMask.Normals) != 0)
            {
                mesh.RecalculateNormals();
            }
            mesh.RecalculateBounds();
        }

        // Colors are kept on this object only; there is no vertex color buffer to upload.
        public void RefreshColors()
        {
        }

        internal void Build(Vector3[] vertices, pb_Face[] faces)
        {
            _vertices = vertices;
            _faces = faces;
            _colors = new Color[vertices.Length];
            for (int i = 0; i < _colors.Length; i++)
            {
                _colors[i] = Color.white;
            }

            Dictionary<(float, float, float), List<int>> groups = new Dictionary<(float, float, float), List<int>>();
            List<List<int>> ordered = new List<List<int>>();
            for (int i = 0; i < vertices.Length; i++)
            {
                (float, float, float) key = (vertices[i].x, vertices[i].y, vertices[i].z);
                if (!groups.TryGetValue(key, out List<int> group))
                {
                    group = new List<int>();
                    groups.Add(key, group);
                    ordered.Add(group);
                }
                group.Add(i);
            }
            _sharedIndices = ordered.ConvertAll(g => new pb_IntArray(g.ToArray())).ToArray();
        }
    }

    public static class pb_ShapeGenerator
    {
        // Centered on the origin: 6 faces of 4 vertices each, so 8 shared corners.
        public static pb_Object CubeGenerator(Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3 x = new Vector3(size.x, 0f, 0f);
            Vector3 y = new Vector3(0f, size.y, 0f);
            Vector3 z = new Vector3(0f, 0f, size.z);
            List<Vector3> vertices = new List<Vector3>();
            List<pb_Face> faces = new List<pb_Face>();
            AddQuad(vertices, faces, new Vector3(-h.x, h.y, -h.z), x, z);
            AddQuad(vertices, faces, new Vector3(-h.x, -h.y, -h.z), z, x);
            AddQuad(vertices, faces, new Vector3(h.x, -h.y, -h.z), z, y);
            AddQuad(vertices, faces, new Vector3(-h.x, -h.y, -h.z), y, z);
            AddQuad(vertices, faces, new Vector3(-h.x, -h.y, h.z), y, x);
            AddQuad(vertices, faces, new Vector3(-h.x, -h.y, -h.z), x, y);
            return Create("Cube", vertices, faces);
        }

        // A width by height plane centered on the origin, cut into (widthCuts + 1) by (heightCuts + 1)
        // quads with their own vertices. Only Axis.Up (the XZ plane facing +Y) is built.
        public static pb_Object PlaneGenerator(float width, float height, int widthCuts, int heightCuts, Axis axis, bool smooth)
        {
            if (axis != Axis.Up)
            {
                throw new NotSupportedException("The ProBuilder stand-in builds planes facing Axis.Up only.");
            }
            int columns = widthCuts + 1;
            int rows = heightCuts + 1;
            List<Vector3> vertices = new List<Vector3>();
            List<pb_Face> faces = new List<pb_Face>();
            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    float x0 = width * ((float)column / columns - 0.5f);
                    float x1 = width * ((float)(column + 1) / columns - 0.5f);
                    float z0 = height * ((float)row / rows - 0.5f);
                    float z1 = height * ((float)(row + 1) / rows - 0.5f);
                    AddQuad(vertices, faces, new Vector3(x0, 0f, z0), new Vector3(x1, 0f, z0), new Vector3(x0, 0f, z1), new Vector3(x1, 0f, z1));
                }
            }
            return Create("Plane", vertices, faces);
        }

        private static void AddQuad(List<Vector3> vertices, List<pb_Face> faces, Vector3 corner, Vector3 u, Vector3 v)
        {
            AddQuad(vertices, faces, corner, corner + u, corner + v, corner + u + v);
        }

        // Quad a, b = a+u, c = a+v, d = a+u+v; both triangles face along Cross(v, u).
        private static void AddQuad(List<Vector3> vertices, List<pb_Face> faces, Vector3 a, Vector3 b, Vector3 c, Vector3 d)
        {
            int i = vertices.Count;
            vertices.Add(a);
            vertices.Add(b);
            vertices.Add(c);
            vertices.Add(d);
            faces.Add(new pb_Face(new[] { i, i + 2, i + 1, i + 1, i + 2, i + 3 }));
        }

        private static pb_Object Create(string name, List<Vector3> vertices, List<pb_Face> faces)
        {
            GameObject go = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer));
            pb_Object pb = go.AddComponent<pb_Object>();
            pb.Build(vertices.ToArray(), faces.ToArray());
            pb.ToMesh();
            return pb;
        }
    }
}
