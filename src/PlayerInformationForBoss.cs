/*
 * Static fields that hold the player's spells, health points, essence count and potion in one
 * shared place, with no behaviour of their own.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerInformationForBoss
{
    public static List<SpellsTypes> Spells = new System.Collections.Generic.List<SpellsTypes>();
    public static int HealthPoints;
    public static int EssecesCount;
    public static ItemAction Potion;

}
