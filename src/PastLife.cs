/*
 * Sets the player's ExtraLives to 1 on setup and to 0 on reset, assigning rather than adding.
 */
using UnityEngine;

public class PastLife : BaseRune
{
    public override void SetupRune()
    {
        base.SetupRune();
        ((PlayerHealthPoints)_playerManager.EntityHealthPoints).ExtraLives = 1;
    }

    public override void ResetRune()
    {
        ((PlayerHealthPoints)_playerManager.EntityHealthPoints).ExtraLives = 0;
    }
}
