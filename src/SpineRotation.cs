/*
 * Each frame, unless the game is paused, transiting or the player is dead, turns _targetObject to
 * face the input look direction from the player's position.
 */
using UnityEngine;

public class SpineRotation : EntityRotation
{
    public GameObject _spineRotationController;
    public GameObject _spine;
    public float _rotationCorrection;

    public Transform _targetObject;

    private PlayerManager _playerManager;

    protected override void Awake()
    {
        base.Awake();
        _playerManager = GetComponent<PlayerManager>();
    }

    private void Update()
    {
        if (PauseUI.IsPaused) return;

        if (GameplayManager.IsTransiting || _playerManager.EntityHealthPoints.IsDead)
        {
            return;
        }

        Rotate(InputHandler.Instance.LookDir);
    }

    public override void Rotate(Vector3 targetPosition)
    {
        // LookAt on position plus the direction turns the target along that direction, with world
        // up as its up. For example, a LookDir of (1,0,0) faces +X.
        _targetObject.LookAt(transform.position + targetPosition, Vector3.up);
    }
}
