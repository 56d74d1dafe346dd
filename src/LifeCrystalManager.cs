/*
 * Takes life crystals from the object pool by prefab name, 0.1 seconds apart, at height 1. A
 * single crystal lands on the drop point itself; more are spread on a ring of radius 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LifeCrystalManager : Singleton<LifeCrystalManager>
{
    public void DropLifeCrystal(Vector3 targetPosition, int amount, GameObject lifeCrystalPrefab)
    {
        StartCoroutine(InstantiateLifeCrystal(amount, targetPosition, 1, lifeCrystalPrefab));
    }

    IEnumerator InstantiateLifeCrystal(int numObjects, Vector3 center, float radius, GameObject prefab)
    {
        for (int i = 0; i < numObjects; i++)
        {
            // With integer steps, 3 crystals sit at 0, 120 and 240 degrees. With one crystal the
            // angle is 0 and goes unused.
            int angle = (360 / numObjects) * i;

            Vector3 targetPosition;

            if(numObjects == 1)
            {
                targetPosition = center;
            }        
            else            
                targetPosition = GetCirclePosition(center, radius, angle);

            targetPosition.y = 1;

            GameObject lifeCrystal = Singleton<ObjectPool>.Instance.GetPooledGameObject(prefab.name);

            lifeCrystal.transform.position = targetPosition;

            yield return new WaitForSeconds(0.1f);
        }
    }
    Vector3 GetCirclePosition(Vector3 center, float radius, int angle)
    {
        float ang = angle;

        Vector3 pos;

        // Sine feeds x and cosine feeds z, so angle 90 at radius 1 lands one unit along +x.
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y;
        pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);

        return pos;
    }
}
