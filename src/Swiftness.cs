/*
 * Multiplies the player's speed by BoostAmount while the player is not attacking. Holding either
 * mouse button drops speed to the original value, and TimeToBoost seconds after release the boost
 * returns. Setup records the original speed and enables the trail; reset disables the trail and
 * restores that speed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Swiftness : BaseRune
{
    public GameObject Trail;
    private EntityMovement _entityMovement;
    private float _originalSpeed;
    private float _boostedSpeed;
    public float BoostAmount = 1.5f; // Aumento de 50%
    public float TimeToBoost = 3f; // Tempo em segundos para aplicar o boost
    private float _speedBoostTimer;

    public override void SetupRune()
    {
        base.SetupRune();
        _entityMovement = _playerManager.EntityMovement;
        _originalSpeed = _entityMovement._speed;
        _boostedSpeed = _entityMovement._speed * BoostAmount;
        _entityMovement._speed = _boostedSpeed;

        if (Trail != null)
        {
            Trail.GetComponent<MeleeWeaponTrail>().enabled = true;
        }
    }

    private void Update()
    {
        // Se o jogador atacar, reseta o timer
        if (Input.GetMouseButton(0) || Input.GetMouseButton(1))
        {
            _entityMovement._speed = _originalSpeed;
            _speedBoostTimer = TimeToBoost;
        }

        // Se o jogador não atacar e o timer terminar, aplica o boost
        if (_entityMovement._speed == _originalSpeed && _speedBoostTimer > 0)
        {
            _speedBoostTimer -= Time.deltaTime;

            if (_speedBoostTimer <= 0)
            {
                _entityMovement._speed = _boostedSpeed;
                // Refilling the timer here starts no countdown, because speed no longer equals the
                // original until the next attack.
                _speedBoostTimer = TimeToBoost;
            }
        }
    }

    public override void ResetRune()
    {
        if (Trail != null)
        {
            Trail.GetComponent<MeleeWeaponTrail>().enabled = false;
        }

        _entityMovement = _playerManager.EntityMovement;
        _entityMovement._speed = _originalSpeed;
    }
}
