/*
 * Drives an enemy's Animator from gameplay calls, with each override setting a named trigger, bool
 * or float parameter. Update scales playback speed by the NavMesh agent's speed relative to its
 * maximum. The attack, holding, release and movement calls first check for an active, enabled
 * Animator, while the other calls use it directly. A Holding bool lets the holding trigger fire
 * once per hold, until ReleaseHoldingAttackAnimation clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyAnimation : EntityAnimation
{
    private void Update()
    {
        if (_anim == null)
        {
            return;
        }

        // For the first two seconds after the level loads, speed scaling is skipped and the
        // Animator keeps its current speed.
        if (Time.timeSinceLevelLoad < 2f)
        {
            return;
        }

        EnemyManager enemyManager = (EnemyManager)_entityManager;

        if (_entityManager.EntityNavMesh != null && enemyManager._EntityNavMeshManager != null)
        {
            if (_entityManager.EntityNavMesh.speed != 0 && enemyManager._EntityNavMeshManager._MaxSpeed != 0)
            {
                // Example: an agent speed of 3 with a maximum of 6 gives a playback speed of 0.5.
                // Results at or below 0.1, including negative ones, are raised to 0.1 so the
                // animation keeps moving.
                float velocity = _entityManager.EntityNavMesh.speed / enemyManager._EntityNavMeshManager._MaxSpeed;

                if (velocity <= 0.1f)
                {
                    velocity = 0.1f;
                }

                _anim.speed = velocity;
            }
            else
            {
                // When either speed is zero, playback returns to normal speed, which also avoids
                // dividing by zero.
                _anim.speed = 1;
            }
        }
    }

    public override void AttackAnimation(AttackAnimationType attackAnimation)
    {
        if (!HasAnimator())
        {
            return;
        }

        // The None value stands for no animation, so no trigger is set for it.
        if (attackAnimation.ToString() == "None")
        {
            return;
        }

        _anim.SetTrigger(attackAnimation.ToString());
    }

    public override void HoldingAnimation(AttackAnimationType attackAnimation)
    {
        if (!HasAnimator())
        {
            return;
        }

        if (attackAnimation.ToString() == "None")
        {
            return;
        }

        // The trigger fires only while Holding is false, so repeated calls during one hold don't
        // restart the animation.
        if (!_anim.GetBool("Holding"))
        {
            _anim.SetTrigger(attackAnimation.ToString());
            _anim.SetBool("Holding", true);
        }
    }

    public override void ReleaseHoldingAttackAnimation()
    {
        if (!HasAnimator())
        {
            return;
        }

        _anim.SetBool("Holding", false);
    }

    public override void LoadAttackAnimation()
    {
        _anim.SetBool("LoadAttack", true);
    }

    public override void ReleaseLoadAttackAnimation()
    {
        _anim.SetBool("LoadAttack", false);
    }

    public override void AwakeAnimation()
    {
        _anim.SetTrigger("Awake");
    }

    public override void StunedAnimation(bool value)
    {
        _anim.SetBool("Stuned", value);
    }

    public override void MovementAnimation(float horizontal, float vertical)
    {
        if (!HasAnimator())
        {
            return;
        }

        // Speed is only ever 0 or 1 here: any non-zero input plays the moving animation, whatever
        // its size.
        if (horizontal != 0 || vertical != 0)
        {
            _anim.SetFloat("Speed", 1);
        }
        else
        {
            _anim.SetFloat("Speed", 0);
        }
    }

    private bool HasAnimator()
    {
        if (_anim != null && _anim.isActiveAndEnabled)
        {
            return true;
        }

        return false;
    }

    public override void GilgameshChangeWeaponAnimation()
    {
        _anim.SetTrigger("ChangeWeapon");
    }

    public override void RoarAnimation()
    {
        _anim.SetTrigger("Roar");
    }

    public override string GetClip()
    {
        // Returns the name of the first clip playing on layer 0, or null when that layer has no
        // clip.
        if (_anim.GetCurrentAnimatorClipInfo(0).Length >= 1)
        {
            return _anim.GetCurrentAnimatorClipInfo(0)[0].clip.name;
        }
        return null;
    }

    public override void UseItemAnimation()
    {
        _anim.SetTrigger("UseItem");
    }

    public override void DeadAnimation()
    {
        _anim.SetTrigger("Dead");
    }

}
