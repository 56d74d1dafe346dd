/*
 * Reports a bump when the enemy is near environment geometry or faces an obstacle. A sphere test
 * comes first, and a four-unit forward ray then sorts whatever it hits by tag and name.
 */
using UnityEngine;

[CreateAssetMenu (menuName = "EnemiesArchitecture/Decisions/BumpedDecision")]
public class BumpedDecision : Decision
{
    public override bool Decide(StateMachine stateMachine)
    {
        bool _bumped = VerifyBump(stateMachine);
        return _bumped;
    }

    private bool VerifyBump(StateMachine stateMachine)
    {
        RaycastHit _hit;
        // The sphere and the ray both start one unit above the transform's position, not at it.
        Vector3 pos = new Vector3(stateMachine.transform.position.x, stateMachine.transform.position.y + 1f, stateMachine.transform.position.z);

        // NameToLayer gives a layer index, and shifting 1 by it builds the single-layer bit mask
        // that CheckSphere expects.
        LayerMask _environmentLayer = 1 << LayerMask.NameToLayer("Environment");

        if (Physics.CheckSphere(pos, 1f, _environmentLayer))
        {
            return true;
        }

        // This raycast has no layer mask, so the first collider on any layer is the one classified
        // below.
        if (Physics.Raycast(pos, stateMachine.transform.forward, out _hit, 4f)) 
        {
            if(_hit.collider.tag == "Enemy" && _hit.collider.name.Contains("Spawner"))
            {
                return true;
            }

            else if (_hit.collider.name.Contains("RoomBorder"))
            {
                return true;
            }

            else if (_hit.collider.tag != "Player" && _hit.collider.tag != "Enemy" && _hit.collider.tag != "Untagged")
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
