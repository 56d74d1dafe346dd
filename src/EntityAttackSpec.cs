/*
 * Base asset for an attack. Subclasses implement the Preactivate, BeginAttack and EndAttack steps
 * for a given entity, and the base holds a mana cost, an animation-based flag and a read-only
 * success flag.
 */
using UnityEngine;

public abstract class EntityAttackSpec : ScriptableObject
{
    [HideInInspector]
    public bool _attackSucceeded;

    public int _manaCost;
    public bool _animationBased = true;

    public bool _AttackSucceeded
    {
        get
        {
            return _attackSucceeded;
        }
    }

    public abstract void Preactivate(EntityManager entityManager);
    public abstract void BeginAttack(EntityManager entityManager);
    public abstract void EndAttack(EntityManager entityManager);
}
