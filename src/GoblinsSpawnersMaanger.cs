/*
 * Starting firstSpawn seconds after Start, and then every repeatSpawn seconds, spawns one
 * GoblinPrefab at each spawn point. Each goblin uses that point's position and rotation and is
 * marked as provoked.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoblinsSpawnersMaanger : MonoBehaviour
{
    public List<Transform> SpawnPoints;
    public GameObject GoblinPrefab;
    public int GoblinsAmount = 1;
    public float firstSpawn = 3f;
    public float repeatSpawn = 1.5f;

    private void Start()
    {
        // InvokeRepeating finds the method by its string name, so renaming SpawnGoblins stops
        // spawning without any compile error.
        InvokeRepeating("SpawnGoblins", firstSpawn, repeatSpawn);
    }

    void SpawnGoblins()
    {
        for (int i = 0; i < SpawnPoints.Count; i++)
        {
            Vector3 pos = SpawnPoints[i].position;
            Quaternion rot = SpawnPoints[i].rotation;

            GameObject goblin = Instantiate(GoblinPrefab, pos, rot);
            // The prefab must carry RuntimeAIInformation, or this line throws.
            goblin.GetComponent<RuntimeAIInformation>().Provoked = true;
        }
    }
}
