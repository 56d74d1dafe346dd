/*
 * Spawns one copy of ToInstantiate at each distinct vertex of this object's shared mesh. The copy
 * is offset by this transform's position only. Repeated vertex positions are skipped by a linear
 * search of the list built so far.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaInsideBoundsTest : MonoBehaviour
{
    public GameObject ToInstantiate;
    private Mesh m;

    void Start()
    {
        List<Vector3> vertices = new List<Vector3>();
        m = GetComponent<MeshFilter>().sharedMesh;

        for (int i = 0; i < m.vertices.Length; i++)
        {
            if (vertices.Contains(m.vertices[i]))
                continue;

            ToInstantiate.name = "Vertice " + i;
            vertices.Add(m.vertices[i]);
            Instantiate(ToInstantiate, transform.position + (m.vertices[i]), Quaternion.identity);
        }

    }

}
