/*
 * Returns true with about PercentageChance percent probability, drawing a fresh number between 0
 * and 100 on each call.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/PercentageDecision")]

public class PercentageDecision : Decision
{
    public float PercentageChance;

    public override bool Decide(StateMachine stateMachine)
    {
        float _random = Random.Range(0f, 100f);
        // With PercentageChance 25, draws below 25 pass; a value of 0 or less never passes.
        if(_random < PercentageChance)
        {
            return true;
        }
        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {

    }
}
