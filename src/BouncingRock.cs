/*
 * Launches the rock on enable with a fixed upward force and a random sideways push, damages each
 * Enemy-tagged collider it touches through that object's EntityManager, and destroys it TimeAlive
 * seconds after it starts.
 */
using System.Collections;
using UnityEngine;

public class BouncingRock : MonoBehaviour {
    public float Xforce;
	public float Yforce;
	public float Zforce;
	public int Damage;

    public float TimeAlive;
    
    Rigidbody _rigidbody;

    /// <summary>
    /// Start runs only once, so the lifetime timer is not restarted if the object is enabled again.
    /// </summary>
    IEnumerator Start() {
        yield return new WaitForSeconds(TimeAlive);
        Destroy(this.gameObject);
    }

    void OnEnable() {
        _rigidbody = GetComponent<Rigidbody>();
        // X and Z are each drawn from -force to force, so an Xforce of 3 gives a push between -3
        // and 3.
        float randomX = Random.Range(-Xforce,Xforce);
        float randomZ = Random.Range (-Zforce,Zforce);
		_rigidbody.AddForce(randomX, Yforce, randomZ);
    }

    void OnTriggerEnter(Collider other) {
        if (other.tag == "Enemy") {
			EntityManager enemy = other.GetComponent<EntityManager>();
			if (enemy != null) {
				enemy.EntityHealthPoints.ReceiveDamage(Damage);
            }
        }
    }
}
