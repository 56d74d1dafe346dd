/*
 * Spawns ToTest at this object's X and Z. Its height is the top of the first child mesh's bounds
 * times this object's Y scale, without adding this object's Y position.
 */
using UnityEngine;

public class EnemiesHeightTest : MonoBehaviour
{
    public GameObject ToTest;

    void Start()
    {
        MeshFilter m = gameObject.GetComponentInChildren<MeshFilter>();
        Vector3 pos = new Vector3(transform.position.x, transform.localScale.y * (m.sharedMesh.bounds.center.y + m.sharedMesh.bounds.extents.y), transform.position.z);
        Instantiate(ToTest, pos, Quaternion.identity);
    }
}
