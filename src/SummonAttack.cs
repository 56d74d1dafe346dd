using UnityEngine;

// The summons this entity brings; SummonAmountDecision counts the active ones.
public class SummonAttack : MonoBehaviour
{
    public GameObject[] Summons = new GameObject[0];
}
