/*
 * Drives the player's Animator from the input handler and from game events. Each frame it mirrors
 * the held-attack state and turns the movement axes into the Speed and Angle parameters and a
 * playback rate. The attack, item, death and stun methods set triggers and bools. Awake subscribes
 * three handlers to events, so death, item use and forced shooting stops reach the animator
 * without direct calls.
 */
using UnityEngine;

/// <summary>
/// Class that handles the animations of the player.
/// They're called in the EntityManager when a given action happens and then transfered to the Animator.
/// </summary>
public class PlayerAnimation : EntityAnimation
{
    #region Auxiliar vars
    private int _animSpeed = 1;
    public GameObject spineRotationController;
    public GameObject spine;
    public int angToRotate;
    public float _walkAngle;
    public float _legsAngle;
    public GameObject _mesh;
    private float _horizontal;
    private float _vertical;
    #endregion

    //Raycast
    private LayerMask groundLayer;

    private void Awake()
    {
        base.Awake();
        _entityManager = GetComponent<PlayerManager>();
        AdjustSpineStructure();
        groundLayer = 1 << LayerMask.NameToLayer("Ground");
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnPlayerDie, DeadAnimation);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.UseItemInput, UseItemAnimation);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ForcedStopShooting, ReleaseHoldingAttackAnimation);
    }

    private void Update()
    {
        // Holding is only ever set true here; it is cleared through ReleaseHoldingAttackAnimation.
        if (InputHandler.Instance.IsHolding)
        {
            HoldingAnimation(AttackAnimationType.None);
        }
        MovementAnimation(InputHandler.Instance.Horizontal, InputHandler.Instance.Vertical);
    }

    //It brings the current rotation value of the spine to corrects values.
    private void AdjustSpineStructure()
    {
        // Speed is 1 while the spine is reparented under the rotation controller, then set back to
        // 0 so the player starts idle.
        _anim.SetFloat("Speed", 1f);
        spine.transform.parent = spineRotationController.transform;

        _anim.SetFloat("Speed", 0f);

    }

    /// <summary>
    /// Calls the player animation of moving around based on direction and speed.
    /// </summary>
    /// <param name="horizontal">The horizontal axis movement</param>
    /// <param name="vertical">The vertical axis movement</param>
    public override void MovementAnimation(float horizontal, float vertical)
    {
        // Before the time-attack round starts, movement is treated as zero, so the idle branch
        // runs.
        if (!TimeAttack.GameplayManager.TimeAttackBegan)
        {
            horizontal = 0;
            vertical = 0;
        }
            
        _horizontal = horizontal;
        _vertical = vertical;
        
        if (_horizontal != 0 || _vertical != 0)
        {
            // A move more than 90 degrees away from where the mesh faces plays the walk backwards
            // with Speed -1. For example, facing +z and moving -z gives 180.
            if (Vector3.Angle(_mesh.transform.forward, new Vector3(_horizontal,0,_vertical)) > 90)
            {
                _anim.SetFloat("Speed", -1);
            }
            else
            {
                _anim.SetFloat("Speed", 1);
            }

            // SignedAngle measures the turn around the up axis, and its sine becomes the Angle
            // parameter in the range -1 to 1. Straight ahead or straight back gives 0, a pure
            // sideways move gives ±90 and so ±1, and 30 degrees gives 0.5.
            _legsAngle = Vector3.SignedAngle(_mesh.transform.forward, new Vector3(_horizontal, 0, _vertical), Vector3.up);


            _walkAngle = Mathf.Sin(_legsAngle * Mathf.Deg2Rad);
            _anim.SetFloat("Angle", _walkAngle);

        }
        else
        {
            _anim.SetFloat("Speed", 0);
        }

        float _entityAnimSpeed = _entityManager.EntityMovement._speed + _entityManager.EntityMovement._speedModifier;

        // Playback rate is (speed + modifier) / speed. A base speed of 5 with a modifier of 2.5
        // plays at 1.5, a zero modifier plays at 1, and a negative modifier plays slower.
        _anim.speed = _entityAnimSpeed / _entityManager.EntityMovement._speed;

    }

    public override void AttackAnimation(AttackAnimationType attackAnimation)
    {
        _anim.SetTrigger("Attack");
    }

    public override void HoldingAnimation(AttackAnimationType attackAnimation)
    {
        _anim.SetBool("Holding", true);
    }

    public override void ReleaseHoldingAttackAnimation()
    {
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

    }

    public override void StunedAnimation(bool value)
    {
        _anim.SetBool("Stuned", value);
    }

    public override void GilgameshChangeWeaponAnimation()
    {

    }

    public override void RoarAnimation()
    {

    }

    public override string GetClip()
    {
        // The name of the first clip on layer 0, or null when no clip is playing.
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

    /// <summary>
    /// Runs through the OnPlayerDie subscription made in Awake, as well as through direct calls.
    /// </summary>
    public override void DeadAnimation()
    {
        _anim.SetTrigger("Dead");
    }

    public void RestartAnimation()
    {
        _anim.SetTrigger("Restart");
    }
}
