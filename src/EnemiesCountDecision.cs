/*
 * True when the count of Enemy-layer colliders within Range, less one, is at most Amount.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/EnemiesCountDecision")]
public class EnemiesCountDecision : Decision
{
    public float Amount;
    public float Range;

    public override bool Decide(StateMachine stateMachine)
    {
        bool _enemyNear = CountEnemies(stateMachine);
        return _enemyNear;
    }

    private bool CountEnemies(StateMachine stateMachine)
    {
        LayerMask enemyLayer = 1 << LayerMask.NameToLayer("Enemy");
        Collider[] _colliders = Physics.OverlapSphere(stateMachine.transform.position, Range, enemyLayer);

        // With Amount 2, finding three colliders gives 2 <= 2, true, while finding four gives 3 <=
        // 2, false.
        return (_colliders.Length - 1 <= Amount);
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
