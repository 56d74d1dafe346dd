using System.Collections;
using UnityEngine;

/// <summary>
/// The grand mage as the boss himself. BossRoomHelper activates him when the player enters, but his
/// state machine waits until the presentation is over: he awakes, roars, then fights.
/// </summary>
public class GrandMagePresentation : MonoBehaviour
{
    public GameObject AppearVFX;
    public float AwakeTime = 1.5f;
    public float RoarTime = 2f;

    private EnemyManager _enemyManager;
    private bool _presented;

    void Start()
    {
        // Start runs after EnemyManager's OnEnable, which turns the state machine on.
        _enemyManager = GetComponent<EnemyManager>();
        if (!_presented)
        {
            _enemyManager._StateMachine.enabled = false;
        }
    }

    public IEnumerator Presentation()
    {
        _enemyManager = GetComponent<EnemyManager>();
        _enemyManager._StateMachine.enabled = false;

        if (AppearVFX != null)
        {
            GameObject vfx = Singleton<ObjectPool>.Instance.GetPooledGameObject(AppearVFX.name);
            vfx.transform.position = transform.position;
        }
        if (_enemyManager.EntityAnimation != null)
        {
            _enemyManager.EntityAnimation.AwakeAnimation();
        }

        yield return new WaitForSeconds(AwakeTime);

        if (_enemyManager.EntityAnimation != null)
        {
            _enemyManager.EntityAnimation.RoarAnimation();
        }
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.CameraShake);

        yield return new WaitForSeconds(RoarTime);

        _presented = true;
        _enemyManager._StateMachine.enabled = true;
    }
}
