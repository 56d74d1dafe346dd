/*
 * Attack asset for clone attacks. `Preactivate` only raises the clone event, whether or not the
 * owner has the component. `BeginAttack` hands the clone prefab to the owner's `CloneAtack`.
 * `EndAttack` does nothing.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Attacks/FireCloneAttackSpec")]
public class CloneAttackSpec : EntityAttackSpec
{
    public GameObject ClonePrefab;

    public override void Preactivate(EntityManager entityManager)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnCloneAttack);
    }

    public override void BeginAttack(EntityManager entityManager)
    {
        
        if(entityManager.EntityAttacks.CloneAtack != null)
        {
            entityManager.EntityAttacks.CloneAtack.BeginAttack(entityManager, ClonePrefab);
        }
        else
        {
            Debug.Log("There is no _FireClonaAttached");
        }
    }

    public override void EndAttack(EntityManager entityManager)
    {
        
    }
}
