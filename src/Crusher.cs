/*
 * Spins this object about Y at RotationSpeed degrees per second. Every DamageInterval seconds, it
 * deals Damage to each EntityHealthPoints found on colliders within DamageRadius.
 */
using UnityEngine;

public class Crusher : MonoBehaviour
{
    public int Damage;
    public float DamageRadius;
    public float DamageInterval;
    public float RotationSpeed;

    private float _damageTimer;

    private void Update()
    {
        if(_damageTimer > 0)
            _damageTimer -= Time.deltaTime;

        // The timer starts at 0, so the first hit lands on the first frame. With a DamageInterval
        // of 0, a hit happens every frame.
        if(_damageTimer <= 0)
        {
            _damageTimer = DamageInterval;
            CauseDamage();
        }

        transform.Rotate(Vector3.up * Time.deltaTime * RotationSpeed);
    }

    void CauseDamage()
    {
        Collider[] _detectedCollisions = Physics.OverlapSphere(transform.position, DamageRadius);

        for (int i = 0; i < _detectedCollisions.Length; i++)
        {
            // Each collider is checked on its own, so a GameObject with two colliders in range is
            // damaged twice.
            EntityHealthPoints ehp = _detectedCollisions[i].GetComponent<EntityHealthPoints>();
            if (ehp != null)
            {
                ehp.ReceiveDamage(Damage);
            }
        }
    }
}
