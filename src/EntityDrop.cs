/*
 * Rolls for a drop whenever the object is disabled. A random percentage from 0 to 100 is checked
 * against consecutive ranges built from each drop's Percentage, and the drop whose range contains
 * it is instantiated at this position.
 */
using UnityEngine;

public class EntityDrop : MonoBehaviour
{
    public DropAsset DropAsset;

    private void OnDisable()
    {
        float floatPercent = Random.Range(0f, 1f);

        floatPercent *= 100f;

        float previousPercent = 0f;
        float percentRange = 0f;
        float floatDecresePercent = 0f;

        for (int dropIndex = 0; dropIndex < DropAsset.drops.Length; dropIndex++)
        {
            if (dropIndex == 0)
                floatDecresePercent = 0;
            else
                floatDecresePercent = floatDecresePercent + DropAsset.drops[dropIndex - 1].Percentage;

            previousPercent = floatDecresePercent;
            // Example: percentages of 30 and 50 give ranges 0–30 and 30–80. A roll of 45 drops the
            // second item, and a roll above 80 drops nothing.
            percentRange = DropAsset.drops[dropIndex].Percentage + floatDecresePercent;

            if (floatPercent >= previousPercent && floatPercent <= percentRange)
            {
                Instantiate(DropAsset.drops[dropIndex].ToDrop, transform.position, Quaternion.identity);
            }
        }
    }
}
