using System.Collections.Generic;
using UnityEngine;

// Shoots death projectiles; a DeathProjectile damages around itself until deactivated, so each one is
// put back in the pool after _projectileLifeTime seconds.
public class DeathAttack : ProjectileAttackBase
{
    public float _projectileLifeTime = 3f;

    private List<GameObject> _projectiles = new List<GameObject>();
    private List<float> _endTimes = new List<float>();

    protected override void OnShoot(GameObject projectile)
    {
        if (projectile == null) return;

        _projectiles.Add(projectile);
        _endTimes.Add(Time.time + _projectileLifeTime);
    }

    protected override void Update()
    {
        base.Update();

        for (int i = _projectiles.Count - 1; i >= 0; i--)
        {
            if (Time.time < _endTimes[i]) continue;

            if (_projectiles[i] != null) _projectiles[i].SetActive(false);
            _projectiles.RemoveAt(i);
            _endTimes.RemoveAt(i);
        }
    }
}
