/*
 * Opens a timed vulnerability window. The boss is invulnerable from Start, and StunBoss makes it
 * vulnerable and restarts the timer. Once StunedDuration has passed, Update clears both stun flags
 * and restores invulnerability.
 */
using UnityEngine;

public class BossStunManager : MonoBehaviour
{
    public bool BossStuned;
    public bool BossStunedAnimation;

    public float StunedDuration;

    private float _stunedTime;

    private EntityManager _entityManager;

    private void Start()
    {
        _entityManager = GetComponent<EntityManager>();

        _entityManager.EntityHealthPoints.SetInvulnerability(true);
    }
    
    private void Update()
    {
        // The timer keeps counting after it expires, so invulnerability is set again every frame
        // until the next StunBoss resets the timer to zero.
        _stunedTime += Time.deltaTime;

        if (_stunedTime >= StunedDuration)
        {
            BossStuned = false;
            BossStunedAnimation = false;

            _entityManager.EntityHealthPoints.SetInvulnerability(true);
        }
    }

    public void StunBoss()
    {
        _entityManager.EntityHealthPoints.SetInvulnerability(false);
        _stunedTime = 0f;
        BossStuned  = true;
    }

    public void StunBossAnimation()
    {
        BossStunedAnimation = true;
    }
}
