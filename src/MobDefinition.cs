/*
 * Holds enemy name lists and a spawn limit, and on Start collects every direct child transform, in
 * order, as a spawn position.
 */
using UnityEngine.Events;
using UnityEngine;

public class MobDefinition : MonoBehaviour
{
    public string[] InitialEnemies;
    public string[] EnemiesToSpawn;
    [HideInInspector]
    public Transform[] SpawnPositions;

    public float EnemiesLimit;

    void Start()
    {
        SpawnPositions = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            SpawnPositions[i] = transform.GetChild(i);                     
        }
    }
}
