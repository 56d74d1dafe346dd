/*
 * Counts the summon objects that exist and are active, then compares that count with SummonsCount.
 * MoreThen selects an at-least test when set and an at-most test when clear.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/SummonAmountDecision")]
public class SummonAmountDecision : Decision
{
    public int SummonsCount;
    public bool MoreThen;

    public override bool Decide(StateMachine stateMachine)
    {
        GameObject[] _summons = stateMachine.EnemyManager.EntityAttacks.SummonAttack.Summons;
        int amount = 0;

        foreach (GameObject _sum in _summons)
        {
            // Null entries are skipped rather than dereferenced.
            if(_sum != null)
            {
                if(_sum.activeSelf)
                {
                    amount++;
                }
            }
        }

        // Both tests include equality. With SummonsCount 2, a count of 2 is true either way, 3
        // passes only when MoreThen is set, and 1 only when it is clear.
        if(MoreThen)
        {
            if (amount < SummonsCount)
            {
                return false;
            }

            return true;
        }

        else
        {
            if (amount > SummonsCount)
            {
                return false;
            }

            return true;
        }
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
