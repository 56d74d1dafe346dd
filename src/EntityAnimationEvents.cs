/*
 * Receives BeginAttack and EndAttack animation events on an animated child and passes them to the
 * parent entity's current attack spec. When no spec is set, it does nothing.
 */
using UnityEngine;

public class EntityAnimationEvents : MonoBehaviour
{
    private EntityManager _entityManager;

    private void Awake()
    {
        _entityManager = GetComponentInParent<EntityManager>();
    }

    private void BeginAttack()
    {
        if (_entityManager.EntityAttackSpec != null)
        {
            _entityManager.EntityAttackSpec.BeginAttack(_entityManager);
        }
    }

    private void EndAttack()
    {
        if (_entityManager.EntityAttackSpec != null)
        {
            _entityManager.EntityAttackSpec.EndAttack(_entityManager);
        }
    }
}
