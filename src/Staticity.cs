/*
 * Counts hits on its object. On every fifth hit, it spawns ThunderPrefab at the object's position,
 * deals 200 damage to the object's EntityHealthPoints and starts the count again. Re-enabling the
 * component also resets the count.
 */
using UnityEngine;

public class Staticity : MonoBehaviour
{
    public GameObject ThunderPrefab;
    int _count = 0;
    int _damage = 200;
    private void OnEnable()
    {
        _count = 0;
    }

    /// <summary>
    /// Supplies the prefab when the component is added at runtime, where the field starts unset.
    /// </summary>
    public void Setup(GameObject Thunder)
    {
        ThunderPrefab = Thunder;
    }

    public void IncreaseStaticity()
    {
        _count += 1;
        if(_count >= 5)
        {
            CauseDamage(GetComponent<EntityHealthPoints>());
            _count = 0;
        }
    }

    /// <summary>
    /// The thunder prefab appears even when the object has no EntityHealthPoints to damage.
    /// </summary>
    public virtual void CauseDamage(EntityHealthPoints targetHealth)
    {
        Instantiate(ThunderPrefab, gameObject.transform.position, Quaternion.identity);
        if (targetHealth != null)
        {
            targetHealth.ReceiveDamage(_damage);
        }
    }
}
