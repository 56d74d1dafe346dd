/*
 * Asks the essence manager, when one exists, to scatter EssencesAmount copies of EssencePrefab
 * around this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class EssenceDrop : MonoBehaviour
{
    public GameObject EssencePrefab;
    public int EssencesAmount;

    public void Drop()
    {
        if (Singleton<EssencesManager>.Instance != null)
            Singleton<EssencesManager>.Instance.DropEssence(transform.position, EssencesAmount, EssencePrefab);       
    }
}
