/*
 * Ordered levels that LevelManager steps through by index as each level's duration ends.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "TimeAttack/LevelDefinition")]
public class LevelDefinition : ScriptableObject
{
    public Level[] Levels;
}
