/*
 * One timed stage: its duration, spawn delay, enemy cap and rate tables, with one table drawn at
 * random for each spawn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TimeAttack/Level")]
public class Level : ScriptableObject
{
    public float LevelDuration;
    public bool VariableRate;
    public float SpawnDelay;
    public int MaxEnemies;
    public EnemiesRate[] EnemiesRate;
}
