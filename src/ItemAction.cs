/*
 * Base asset whose subclasses apply an item's effect to a player.
 */
using UnityEngine;

public abstract class ItemAction : ScriptableObject
{
    public abstract void Action(GameObject player);
}
