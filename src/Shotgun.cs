/*
 * Each time this object is enabled, fires a burst of Amount pooled projectiles from its position
 * and rotation. Each projectile turns a random angle of up to Angle degrees left or right about
 * the vertical axis. Shooting pauses for Interval seconds after every third shot.
 */
using System.Collections;
using UnityEngine;

public class Shotgun : MonoBehaviour
{
    public GameObject BulletPrefab;
    public int Amount;
    public float Angle;
    public float Interval;
    public string TagToIgnore;

    void OnEnable()
    {
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnRockAttack);
        StartCoroutine(Shoot());
    }

    IEnumerator Shoot()
    {
        // Waits one frame before the first shot.
        yield return null;

        for (int i = 0; i < Amount; i++)
        {
            SimpleProjectile projectile = Singleton<ObjectPool>.Instance.GetPooledGameObject(BulletPrefab.name).GetComponent<SimpleProjectile>();
            projectile.transform.position = transform.position;
            projectile.transform.rotation = transform.rotation;
            float randomRotation = Random.Range(0, Angle);
            // The int overload leaves out the upper bound, so this gives 0 or 1: an even chance of
            // flipping the angle's sign.
            int randomDir = Random.Range(0, 2); //0.......1........2!!!!!!!
            if (randomDir == 1) { randomRotation *= -1; }
            projectile.transform.Rotate(Vector3.up * randomRotation);
            projectile._tagToIgnore = TagToIgnore;
            // Pauses after shots 3, 6, 9 and so on. With Amount 7, shots 0 to 3 leave in one frame
            // and shots 4 to 6 after one pause, followed by a final pause.
            if (i % 3 == 0 && i > 0)
            {
                yield return new WaitForSeconds(Interval);
            }
        }
    }
}
