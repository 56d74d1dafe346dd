// The simple projectile spells (basic, fire, water): one pooled projectile per shot. The shot sound event
// (OnSimpleProjectile) comes from projectiles with HasShootAudio.
public class ProjectileAttack : ProjectileAttackBase
{
}
