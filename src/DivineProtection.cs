/*
 * Makes the player invulnerable for ProtectionTime after each damage event and shows VFX while a
 * local timer counts down. Setup subscribes to OnPlayerDamage, and reset unsubscribes, hides the
 * VFX and clears invulnerability.
 */
using UnityEngine;

public class DivineProtection : BaseRune
{
    private EntityHealthPoints _playerHealthPoints;
    public GameObject VFX;
    public float ProtectionTime;
    private float _timer;

    public override void SetupRune()
    {
        base.SetupRune();
        _playerHealthPoints = _playerManager.EntityHealthPoints as PlayerHealthPoints;
        EventsManager.Instance.StartListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);
    }

    private void OnPlayerDamage()
    {
        // Restarting the timer on every event keeps the VFX shown for ProtectionTime after the
        // latest hit.
        _timer = ProtectionTime;
        VFX.SetActive(true);
        _playerHealthPoints.SetInvulnerabilityPerTime(ProtectionTime);
    }

    private void Update()
    {
        if (_timer > 0)
        {
            _timer -= Time.deltaTime;
            // Hides the VFX only on the frame the countdown crosses zero; after that the outer
            // check stops it from running again.
            if (_timer <= 0)
            {
                VFX.SetActive(false);
            }
        }
    }

    public override void ResetRune()
    {
        EventsManager.Instance.StopListening(EventsTypes.OnPlayerDamage, OnPlayerDamage);
        VFX.SetActive(false);
        _playerHealthPoints.SetInvulnerability(false);
    }
}
