/*
 * Spawns a FireTorchPrefab at the caster's position every TimeToCast seconds; the first spawn also
 * waits TimeToCast.
 */
using UnityEngine;

public class FireTorchCaster : MonoBehaviour
{
    public GameObject FireTorchPrefab;
    public float TimeToCast;

    private void Start()
    {
        InvokeRepeating("CastTorch", TimeToCast, TimeToCast);
    }

    private void CastTorch()
    {
        Instantiate(FireTorchPrefab, transform.position, Quaternion.identity);
    }
}
