/*
 * Returns true as soon as one active collider on the Player layer within Radius of the enemy has
 * Clone in its name.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "EnemiesArchitecture/Decisions/DetectCloneDecision")]
public class DetectCloneDecision : Decision
{
    public float Radius;
    public float DetectPercentage;

    public override bool Decide(StateMachine stateMachine)
    {
        bool _enemyNear = DetectClone(stateMachine);
        return _enemyNear;
    }

    private bool DetectClone(StateMachine stateMachine)
    {
        LayerMask playerLayer = 1 << LayerMask.NameToLayer("Player");
        // OverlapSphere returns only Player-layer colliders, so a clone must share that layer to
        // be found.
        Collider[] _colliders = Physics.OverlapSphere(stateMachine.transform.position, Radius, playerLayer);

        foreach(Collider _col in _colliders)
        {
            // activeSelf reads the collider's own GameObject flag, and the first active match ends
            // the loop early.
            if (_col.name.Contains("Clone") && _col.gameObject.activeSelf)
            {
                return true;
            }
        }

        return false;
    }

    public override void OnEnterDecision(StateMachine stateMachine)
    {
    }
}
