/*
 * Takes summons from the pool into empty slots, placing each prefab at the respawn point with the
 * same index.
 */
using UnityEngine;

public class SimpleSpawner : EntitySpawner
{
    public static int _maxSummons = 6;
    public GameObject[] _summonsPrefabs;
    public Transform[] _respawnsPositions;
    public int _summonsPerTurn = 3;

    public GameObject[] _summons = new GameObject[_maxSummons];

    public override void Spawn()
    {
        OnSpawn();
    }

    private void OnSpawn()
    {
        int index = 0;
        // index restarts at 0 on each call, so each prefab is used at most once per call. With two
        // prefabs, the first call fills slots 0 and 1, and a later call with those still set fills
        // slots 2 and 3.
        for (int i = 0; i < _maxSummons; i++)
        {
            if (index < _summonsPrefabs.Length && _summons[i] == null)
            {
                _summons[i] = Singleton<ObjectPool>.Instance.GetPooledGameObject(_summonsPrefabs[index].name);
                _summons[i].transform.position = _respawnsPositions[index].position;
                _summons[i].transform.rotation = transform.rotation;
                index++;
            }
        }
    }
}
