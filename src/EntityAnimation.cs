/*
 * Abstract base for entity animation: subclasses implement each animation trigger, and Awake
 * caches the Animator found on this object or its children, plus the EntityManager on the same
 * object, for them to use.
 */
using UnityEngine;

public abstract class EntityAnimation : MonoBehaviour
{
	protected Animator _anim;

	protected EntityManager _entityManager;

	public abstract void MovementAnimation(float horizontal, float vertical);

	public abstract void AttackAnimation(AttackAnimationType attackAnimation);

	public abstract void HoldingAnimation(AttackAnimationType attackAnimation);

	public abstract void ReleaseHoldingAttackAnimation();

	public abstract void LoadAttackAnimation();

	public abstract void ReleaseLoadAttackAnimation();

	public abstract void UseItemAnimation();

	public abstract void DeadAnimation();

	public abstract void AwakeAnimation();

	public abstract void StunedAnimation(bool value);

	public abstract void GilgameshChangeWeaponAnimation();

    public abstract void RoarAnimation();

	public abstract string GetClip();

	protected void Awake()
	{
		// A subclass that declares its own Awake hides this one, so it must call base.Awake() or
		// both fields stay null.
		_anim = GetComponentInChildren<Animator>();
		_entityManager = GetComponent<EntityManager>();
	}
}
