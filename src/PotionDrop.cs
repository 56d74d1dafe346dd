/*
 * When a dead entity's component is disabled, drops one healing potion chosen at random.
 */
using UnityEngine;

public class PotionDrop : MonoBehaviour
{
    public GameObject SmallPotion;
    public GameObject MediumPotion;
    public GameObject LargePotion;

    private float small = 0;
    private float medium = 0.2f;
    private float large = 0.6f;

    public void OnDisable()
    {
        // A disable without death, such as a pooled object being turned off, drops nothing.
        if (GetComponent<EntityHealthPoints>().IsDead == false)
        { return; }

        // The float range includes both ends, so a draw in 0 to 0.2 gives a small potion (20%),
        // 0.2 to 0.6 a medium one (40%), and 0.6 to 1 a large one (40%).
        float randomNumber = Random.Range(0f, 1f);

        if (randomNumber >= small && randomNumber < medium)
        {
            Instantiate(SmallPotion, transform.position, SmallPotion.transform.rotation);
        }
        else if (randomNumber >= medium && randomNumber < large)
        {
            Instantiate(MediumPotion, transform.position, MediumPotion.transform.rotation);
        }
        else if (randomNumber >= large)
        {
            Instantiate(LargePotion, transform.position, LargePotion.transform.rotation);
        }
    }
}
