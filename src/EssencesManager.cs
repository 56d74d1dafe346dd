/*
 * Takes essences from the object pool by prefab name and places them on a ring of radius 1 around
 * a point, at height 1, one every 0.1 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class EssencesManager : Singleton<EssencesManager>
{
    public void DropEssence(Vector3 targetPosition, int amount, GameObject essencePrefab)
    {
        StartCoroutine(InstantiateEssences(amount, targetPosition, 1, essencePrefab));
    }
    
    IEnumerator InstantiateEssences(int numObjects, Vector3 center, float radius, GameObject prefab)
    {
        for (int i = 0; i < numObjects; i++)
        {
            // Integer division sets the spacing: 4 essences sit at 0, 90, 180 and 270 degrees, and
            // 7 sit 51 degrees apart, which leaves a wider last gap. With 0 items the loop body
            // never runs, so there is no division by zero.
            int angle = (360 / numObjects) * i;
            Vector3 targetPosition = GetCirclePosition(center, radius, angle);

            targetPosition.y = 1;

            GameObject essence = Singleton<ObjectPool>.Instance.GetPooledGameObject(prefab.name);
            
            essence.transform.position = targetPosition;

            yield return new WaitForSeconds(0.1f);
        }
    }

    Vector3 GetCirclePosition(Vector3 center, float radius, int angle)
    {
        float ang = angle;

        Vector3 pos;

        // Sine on x and cosine on z put angle 0 on +z from the center, so angle 90 is one radius
        // along +x.
        pos.x = center.x + radius * Mathf.Sin(ang * Mathf.Deg2Rad);
        pos.y = center.y;
        pos.z = center.z + radius * Mathf.Cos(ang * Mathf.Deg2Rad);

        return pos;
    }
}
