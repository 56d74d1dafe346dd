/*
 * Gates the inherited input handling so nothing is read or applied until the time-attack round has
 * begun.
 */
using TimeAttack;
using UnityEngine;

public class InputHandlerTimeAttack : InputHandler
{
    protected override void Update()
    {
        if (TimeAttack.GameplayManager.TimeAttackBegan)
            base.Update();
    }

    protected override void FixedUpdate()
    {
        if (TimeAttack.GameplayManager.TimeAttackBegan)
            base.FixedUpdate();
    }
}
