/*
 * Gives the player 20 additional health on setup and removes the same 20 on reset, through
 * PlayerHealthPoints.
 */
using UnityEngine;

public class GoodHealth : BaseRune
{
    private PlayerHealthPoints _playerHP;

    public override void SetupRune()
    {
        base.SetupRune();
        _playerHP = _playerManager.EntityHealthPoints as PlayerHealthPoints;
        _playerHP.IncreaseAdditionalHealth(20);
    }

    public override void ResetRune()
    {
        _playerHP.DecreaseAdditionalHealth(20);
    }
}
