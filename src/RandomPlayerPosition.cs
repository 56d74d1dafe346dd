/*
 * On start, moves the tagged Player to one of SpawnPositions, picked uniformly at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomPlayerPosition : MonoBehaviour
{
    public List<Transform> SpawnPositions;

    private void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // The int Range excludes Count, and an empty list throws.
        player.transform.position = SpawnPositions[Random.Range(0, SpawnPositions.Count)].position;
    }
}
