/*
 * Base type for spawners; each subclass defines what Spawn creates.
 */
using UnityEngine;

public abstract class EntitySpawner : MonoBehaviour {
    public abstract void Spawn();
}
