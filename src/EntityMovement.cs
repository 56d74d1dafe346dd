/*
 * Drives an entity through its Rigidbody. Move sets a planar velocity from input at _speed plus
 * _speedModifier, plus _dashSpeed while dashing, keeping vertical speed; zero input stops the body
 * and makes it kinematic. Dash assumes a PlayerManager: it grants timed invulnerability, starts
 * the dash attack, switches to the "Untouchable" layer, and DashTime undoes this after _dashTime.
 * DebuffSpeed lowers _speedModifier by a percentage of base speed for a time and mirrors it onto
 * NavMeshAgent speed. Update zeroes velocity while transiting or before the time attack begins.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class EntityMovement : MonoBehaviour {

    public float _dashSpeed;
    public float _dashTime;
    public bool _onDash;
    public float _speed;
    public float _speedModifier;

    private EntityManager _entityManager;

    protected Rigidbody _rigidbody;
    private Vector3 _dashDirection;
    private Coroutine _debuffCoroutine;
    protected Vector3 _movementVector;
    public Vector3 MovementVector { get { return _movementVector; } }

    public bool _hasDebuff = true;

    private void Awake() {
        _entityManager = GetComponent<EntityManager>();
        // Assumes EntityStats is FighterStats, and adds the global SpeedModifier to the stat
        // speed.
        _speed = ((_entityManager.EntityStats as FighterStats).MovementSpeed + FighterStats.SpeedModifier);
        _rigidbody = GetComponent<Rigidbody>();
    }

    void Update() {
        if (GameplayManager.IsTransiting || !TimeAttack.GameplayManager.TimeAttackBegan) {
            _rigidbody.velocity = Vector3.zero;
        }

        if (_onDash) {
            // While dashing, the stored direction is reapplied every frame, so input is
            // overridden.
            Move(_dashDirection.x, _dashDirection.z);
        }
    }

    public void Move(float horizontal, float vertical) {
        // Zero input stops the body and makes it kinematic. A later nonzero Move turns physics
        // back on below.
        if (horizontal == 0.0f && vertical == 0.0f) {
            StopMovement();
            return;
        } else if (!_onDash) {
            _rigidbody.velocity = Vector3.zero;
        }

        // Vertical speed is kept and restored after scaling, so gravity and jumps are not cut by
        // movement.
        float height = _rigidbody.velocity.y;

        _rigidbody.isKinematic = false;
        _movementVector.x = horizontal;
        _movementVector.z = vertical;
        _movementVector.Normalize();

        float dashSpeed = _onDash ? _dashSpeed : 0.0f;

        // For example, input (1,1) normalizes to about (0.707, 0.707). With speed 5, modifier −1
        // and no dash the magnitude is 4, giving about (2.83, y, 2.83).
        _movementVector *= _speed + _speedModifier + dashSpeed;
        _movementVector.y = height;

        _rigidbody.velocity = _movementVector;
    }

    /// <summary>
    /// This overload ignores the modifiers and the dash, and zeroes the vertical speed.
    /// </summary>
    public void Move(float horizontal, float vertical, float speed) {
        float height = _rigidbody.velocity.y;
        _rigidbody.isKinematic = false;
        _movementVector.x = horizontal;
        _movementVector.z = vertical;
        _movementVector.Normalize();

        _movementVector *= speed;
        _movementVector.y = 0;

        _rigidbody.velocity = _movementVector;
    }

    public void MoveForward() {
        _rigidbody.velocity = transform.forward * _speed;
    }

    public void StopMovement() {
        _rigidbody.velocity = Vector3.zero;
        _rigidbody.isKinematic = true;
    }

    public void Dash() {
        if (_onDash) {
            return;
        }

        _onDash = true;
        _entityManager.EntityHealthPoints.SetInvulnerabilityPerTime(_dashTime);
        ((PlayerManager)_entityManager).PlayerAttacks.EntityDashAttackSpec.BeginAttack(_entityManager);

        gameObject.layer = LayerMask.NameToLayer("Untouchable");

        StartCoroutine(DashTime());

        // The direction comes from raw input. Scaling by 10 before normalizing does not change it,
        // and zero input gives a zero vector, so Update's Move then stops the body.
        Vector3 newDashVector = new Vector3(Luminosity.IO.InputManager.GetAxisRaw("Horizontal", Luminosity.IO.PlayerID.One) * 10f, 0f, Luminosity.IO.InputManager.GetAxisRaw("Vertical", Luminosity.IO.PlayerID.One) * 10f);
        newDashVector.Normalize();

        Vector3 dashDirection = new Vector3(newDashVector.x, 0, newDashVector.z);
        _dashDirection = dashDirection;
    }

    private IEnumerator DashTime() {
        yield return new WaitForSeconds(_dashTime);
        // Sets layer index 10 rather than the layer held before Dash.
        gameObject.layer = 10;
        _onDash = false;
        ((PlayerManager)_entityManager).PlayerAttacks.EntityDashAttackSpec.EndAttack(_entityManager);
    }

    public void DebuffSpeed(float time, float amount) {
        if (!_hasDebuff) {
            return;
        }

        // Replacing a running debuff stops the old coroutine before it can restore speed, so the
        // modifier is reset to 0 and an EnemyManager's agent speed goes back to its maximum.
        if (_debuffCoroutine != null) {
            StopCoroutine(_debuffCoroutine);
            if (_entityManager.GetType().Name == "EnemyManager") {
                _entityManager.EntityNavMesh.speed = ((EnemyManager)_entityManager)._EntityNavMeshManager._MaxSpeed;
            }
        }

        _speedModifier = 0f;
        // amount is a percentage of base speed; for example, speed 6 and amount 50 subtract 3 for
        // the duration.
        _debuffCoroutine = StartCoroutine(DebuffSpeedCoroutine(time, ((_speed * amount) /100f)));
    }

    private IEnumerator DebuffSpeedCoroutine(float time, float amount) {
        DecreaseSpeedModifier(amount);
        yield return new WaitForSeconds(time);
        IncreaseSpeedModifier(amount);

        _entityManager.EntityMeshEffects.DisableEffect(MeshEffectType.Frost);
    }

    public void IncreaseSpeedModifier(float amount) {
        _speedModifier += amount;

        if (_entityManager.EntityNavMesh != null) {
            // Any entity with a NavMeshAgent is cast to EnemyManager here, and its agent speed
            // becomes the stored maximum plus the modifier.
            _entityManager.EntityNavMesh.speed = ((EnemyManager)_entityManager)._EntityNavMeshManager._MaxSpeed + _speedModifier;
        }
    }

    public void DecreaseSpeedModifier(float amount) {
        _speedModifier -= amount;

        if (_entityManager.EntityNavMesh != null) {
            _entityManager.EntityNavMesh.speed = ((EnemyManager)_entityManager)._EntityNavMeshManager._MaxSpeed + _speedModifier;
        }
    }

    public void OnDeath() {
        _rigidbody.velocity = Vector3.zero;
    }
}
