/*
 * Enemy tuning asset that adds speed, distance and delay settings to the fighter and health values
 * it inherits.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EntitiesStats/EnemyStats")]
public class EnemyStats : FighterStats
{
    public bool HasVariableSpeed = false;

    public float ChargeSpeed = 200f;

    public float SlowlyLookSpeed = 0.5f;

    public float ReachDistance = 3f;

    public float RangedDistance = 3f;

    public float InRangeDistance = 4f;

    public float VisionDistance = 4f;
    
    public float DistanceToEscape = 4f;

    public float DistanceToCharge = 4f;

    public float AttackSpecialDelay = 5f;
    
    public float Timer3Delay = 5f;
}
