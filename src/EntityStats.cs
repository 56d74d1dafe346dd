/*
 * Base stats asset holding the health value that all entity stats inherit.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EntitiesStats/EntityStats")]
public class EntityStats : ScriptableObject
{
    public int HealthPoints = 100;
}
