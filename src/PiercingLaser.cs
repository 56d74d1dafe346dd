/*
 * Fires a single laser hit: on enable it raises the FireLaser event, then one frame later
 * sphere-casts a 1.5-unit radius along the forward axis with no distance limit and damages every
 * non-Player hit that has EntityHealthPoints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiercingLaser : MonoBehaviour {
	public int Damage;
    public GameObject CombustionEffect;
    public GameObject ExplosionEffect;
    void OnEnable () {
		Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.FireLaser);
        StartCoroutine(LaserDamage());
    }

    IEnumerator LaserDamage() {
        yield return null;
        RaycastHit[] hits = Physics.SphereCastAll(transform.position, 1.5f, transform.forward);

		for (int i = 0; i < hits.Length; i++) {
			EntityHealthPoints enemyHealth = hits[i].collider.GetComponent<EntityHealthPoints>();
			if (enemyHealth != null && enemyHealth.tag != "Player") {
				Combustion combustion = enemyHealth.GetComponent<Combustion>();

				// A target that already has Combustion gains 0.05 combustion. A target without it
				// gets a new Combustion set up with the effect prefabs, with no added value on
				// that first hit.
				if (combustion != null) {
					combustion.ModifyCombustionValue(0.05f);
				} else {
					combustion = enemyHealth.gameObject.AddComponent<Combustion>();
					combustion.SetupCombustion(CombustionEffect, ExplosionEffect);
				}
				enemyHealth.ReceiveDamage(Damage);
			}
		}
    }
}
