/*
 * On each physics step, reads the input axes and moves the player. The movement animation is set
 * to zero while transiting or before the time attack has begun. Movement is skipped during a dash
 * unless CanMoveDashing is set.
 */
using UnityEngine;

public class PlayerMovement : EntityMovement
{
    public bool CanMoveDashing = false;

    private float _horizontal;
    private float _vertical;
    private PlayerManager _playerManager;

    private void Start()
    {
        _playerManager = GetComponent<PlayerManager>();
    }

    private void FixedUpdate()
    {
        if (GameplayManager.IsTransiting || !TimeAttack.GameplayManager.TimeAttackBegan)
        {
            _playerManager.PlayerAnimation.MovementAnimation(0, 0);
            return;
        }

        if (_onDash && !CanMoveDashing) return;

        _horizontal = InputHandler.Instance.Horizontal;
        _vertical = InputHandler.Instance.Vertical;

        Move(_horizontal, _vertical);
    }
}
