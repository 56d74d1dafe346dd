using UnityEngine;

// Two laser blades (each with its own damage collider) that are drawn for the attack and put away
// at its end.
public class DoubleLaserSwordAttack : MonoBehaviour
{
    public GameObject[] Swords;
    public bool IsActive;

    private void Awake()
    {
        SetSwordsActive(false);
    }

    private void OnDisable()
    {
        EndAttack();
    }

    public void BeginAttack(EntityManager entityManager)
    {
        IsActive = true;
        SetSwordsActive(true);
    }

    public void EndAttack()
    {
        IsActive = false;
        SetSwordsActive(false);
    }

    private void SetSwordsActive(bool value)
    {
        if (Swords == null) return;

        for (int i = 0; i < Swords.Length; i++)
        {
            Swords[i].SetActive(value);
        }
    }
}
