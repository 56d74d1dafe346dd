/*
 * Spawn weights, as percentages of a 0 to 100 roll, that LevelManager.GetEnemy lays end to end in
 * field order. At the default of 10 each, the first ten fields already cover the whole roll.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TimeAttack/EnemiesRate")]
public class EnemiesRate : ScriptableObject
{
    public float Goblin = 10;
    public float Beholder = 10;
    public float Imp = 10;
    public float Necromancer = 10;
    public float Armadillo = 10;
    public float RedImp = 10;
    public float RedNecromancer = 10;
    public float Wolf = 10;
    public float Orc = 10;
    public float SpellCaster = 10;
    public float Golem = 10;
    public float Ent = 10;
    public float RedGoblin = 10;
    public float BlueGoblin = 10;
}
