using UnityEngine;
using System.Collections.Generic;
using DelaunayTriangulation;

public class TriangulationTest : MonoBehaviour
{
    public GameObject[] points;

    /// <summary>
    /// Rebuilds the whole triangulation and a new mesh every frame so moving the point objects
    /// updates the preview; the previous frame's mesh is destroyed.
    /// </summary>
    void Update()
    {
        Mesh m = new Mesh();

        List<Vertex> vectors = new List<Vertex>();

        List<Vector3> v3 = new List<Vector3>();
        List<int> indices = new List<int>();

        for (int i = 0; i < points.Length; i++)
        {
            Vector3 pos = points[i].transform.position;
            v3.Add(pos);
            // The point's index is its position in v3, so triangle vertex indices map straight to
            // mesh vertices; x and z form the 2D plane.
            vectors.Add(new Vertex(new Vector2(pos.x, pos.z), i));
        }

        Triangulation t = new Triangulation(vectors);


        foreach (Triangle tri in t.triangles)
        {

            indices.Add(tri.vertex0.index);
            indices.Add(tri.vertex1.index);
            indices.Add(tri.vertex2.index);

        }

        m.SetVertices(v3);
        // Triangles are only drawn when at least three points exist; with fewer the index list
        // stays empty.
        m.SetIndices(indices.ToArray(), MeshTopology.Triangles, 0);
        m.RecalculateBounds();
        m.RecalculateNormals();

        MeshFilter mf = GetComponent<MeshFilter>();
        Destroy(mf.mesh);
        mf.mesh = m;

    }
}
