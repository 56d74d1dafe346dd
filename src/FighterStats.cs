/*
 * Adds attack, damage and movement values to entity stats; SpeedModifier is static, so all
 * fighters share one value.
 */
using UnityEngine;

public class FighterStats : EntityStats
{
    public EntityAttackSpec InitialAttack;
    public static float SpeedModifier = -6f;

    public float MovementSpeed = 100f;
    public float MovementSpeedPercentage = 100f;
    public int Damage = 10;
    public float AttackDelay = 2f;
}
