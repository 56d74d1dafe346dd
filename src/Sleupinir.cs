/*
 * Lets the player move while dashing and gives a slower but longer dash at speed 20 for 0.75
 * seconds. Reset writes back fixed values of 35 and 0.3 rather than values saved at setup.
 */
using UnityEngine;

public class Sleupinir : BaseRune
{
    private PlayerMovement _playerMovement;

    public override void SetupRune()
    {
        base.SetupRune();
        _playerMovement = _playerManager.EntityMovement as PlayerMovement;
        _playerMovement.CanMoveDashing = true;
        _playerMovement._dashSpeed = 20;
        _playerMovement._dashTime = 0.75f;
    }

    public override void ResetRune()
    {
        _playerMovement.CanMoveDashing = false;
        _playerMovement._dashSpeed = 35;
        _playerMovement._dashTime = 0.3f;
    }
}
