/*
 * Raises the player's mana regeneration by AdditionalValue on setup and removes the same amount on
 * reset.
 */
using UnityEngine;

public class AdditionalManaRegen : BaseRune
{
    public float AdditionalValue;

    public override void SetupRune()
    {
        PlayerMana.Instance.IncreaseManaRegen(AdditionalValue);
    }

    public override void ResetRune()
    {
        PlayerMana.Instance.DecreaseManaRegen(AdditionalValue);
    }
}
