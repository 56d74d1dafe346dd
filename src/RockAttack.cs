// Shoots the rock spell's pooled prefab (a Shotgun raises OnRockAttack itself when it is enabled).
public class RockAttack : ProjectileAttackBase
{
}
