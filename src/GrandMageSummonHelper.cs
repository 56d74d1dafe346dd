using System.Collections;
using UnityEngine;

/// <summary>
/// The grand mage who opens the boss room by summoning the boss BossRoomHelper chose: Bosses is
/// indexed by ChosenBoss (0 and 1). He leaves once the boss has roared.
/// </summary>
public class GrandMageSummonHelper : MonoBehaviour
{
    public GameObject[] Bosses = new GameObject[2];
    public GameObject SummonVFX;
    public float SummonTime = 1.5f;
    public float RoarTime = 2f;

    public IEnumerator BossPresentation()
    {
        GameObject boss = Bosses[BossRoomHelper.ChosenBoss];

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnSummonAttack);
        if (SummonVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(SummonVFX.name);
            vfx.transform.position = boss.transform.position + Vector3.up;
        }

        yield return new WaitForSeconds(SummonTime);

        boss.SetActive(true);
        EntityAnimation bossAnimation = boss.GetComponent<EntityAnimation>();
        if (bossAnimation != null)
        {
            bossAnimation.RoarAnimation();
        }
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);

        yield return new WaitForSeconds(RoarTime);

        // The coroutine runs on BossRoomHelper, so it goes on after the summoner is hidden.
        gameObject.SetActive(false);
    }
}
