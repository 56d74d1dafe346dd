/*
 * Deals area damage in pulses: one frame after it is enabled, and then every half second, it plays
 * its child particles and damages each EntityHealthPoints found on Enemy or EnemyThroughEnemy
 * layer colliders within 4 units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeathProjectile : MonoBehaviour {

	public int Damage;
	LayerMask _targetMask;
	ParticleSystem _particles;

	void Awake () {
		_targetMask = LayerMask.GetMask ("Enemy","EnemyThroughEnemy");
		_particles = GetComponentInChildren<ParticleSystem> ();
	}

	void OnEnable () {
		StartCoroutine (DamageCoroutine());
	}
    
	IEnumerator DamageCoroutine(){
		yield return null;
		// The loop has no exit and runs until the coroutine is stopped, for example by disabling
		// the object.
		while (true) {
			_particles.Play();
			Collider[] targetsColliders = Physics.OverlapSphere(transform.position, 4f, _targetMask);
			// Damage is applied per collider, so an object with two colliders in range is hit
			// twice per pulse.
			for (int i = 0; i < targetsColliders.Length; i++) {
				EntityHealthPoints enemyHealth = targetsColliders[i].GetComponent<EntityHealthPoints>();
                if(enemyHealth != null) {
                    enemyHealth.ReceiveDamage(Damage);
                }
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
