using UnityEngine;
using UnityEngine.UI;

public class LifeCrystalDrop : MonoBehaviour
{
    public GameObject LifeCristalPrefab;
    public int LifeCrystalChance;

    public void Drop()
    {
        if (Singleton<LifeCrystalManager>.Instance != null)
        {
            // Range(0, 100) yields 0 to 99 and the test is <, so a chance of 10 succeeds 10 times
            // in 100 and 0 never succeeds.
            int percentage = Random.Range(0, 100);
            if(percentage < LifeCrystalChance)
                Singleton<LifeCrystalManager>.Instance.DropLifeCrystal(transform.position, 1, LifeCristalPrefab);
        }
    }
}
