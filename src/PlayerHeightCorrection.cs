/*
 * Keeps the object on the ground by casting a ray down from 100000 units above onto the
 * WalkableGround layer only, then setting y to the hit height plus Correction. CalculateOnFixed
 * picks whether FixedUpdate or Update does the work; only one of them does. Both skip while
 * GameplayManager.IsTransiting is set.
 */
using UnityEngine;

public class PlayerHeightCorrection : MonoBehaviour
{
    public float Correction;

    public bool CalculateOnFixed = true;

    private void FixedUpdate()
    {
        if (GameplayManager.IsTransiting) return;

        if (!enabled) return;
        if (!CalculateOnFixed) return;

        RaycastHit hit;
        // If no ground is hit, the position is left unchanged.
        if (Physics.Raycast(transform.position + (Vector3.up*100000), Vector3.down, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("WalkableGround"))))
        {
            Vector3 nextPos = transform.position;

            nextPos.y = hit.point.y + Correction;

            transform.position = nextPos;
        }

    }

    private void Update()
    {
        if (GameplayManager.IsTransiting) return;

        if (!enabled) return;
        if (CalculateOnFixed) return;

        RaycastHit hit;
        if (Physics.Raycast(transform.position + (Vector3.up * 100000), Vector3.down, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("WalkableGround"))))
        {
            Vector3 nextPos = transform.position;

            nextPos.y = hit.point.y + Correction;

            transform.position = nextPos;
        }
    }

}
