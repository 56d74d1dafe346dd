/*
 * Spawns amount copies of ToTest one unit apart along X, named Tree 0, Tree 1 and so on. It then
 * gathers every active PoolableTest in the scene, including these copies.
 */
using UnityEngine;

public class PerformanceTest : MonoBehaviour
{
    public GameObject ToTest;
    public int amount;
    public PoolableTest[] _poolableObjects;

    void Start()
    {
        for (int i = 0; i < amount; i++)
        {
            GameObject tree = Instantiate(ToTest, transform.position + Vector3.right * i, Quaternion.identity);
            tree.name = "Tree " + i;
        }

        // Any other active PoolableTest objects already in the scene are included too.
        _poolableObjects = FindObjectsOfType<PoolableTest>();
    }

    void Update()
    {

    }
}
