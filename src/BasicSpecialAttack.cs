/*
 * Preactivate shows the charge effect and BeginAttack charges mana, raises BasicSpecial and places
 * the pooled special. EndAttack hides the effect, and disabling the component runs EndAttack too.
 */
using UnityEngine;

// The basic staff's special: a pooled SpecialPrefab released at this transform, paid with the
// special attack's mana when the caster is the player.
public class BasicSpecialAttack : MonoBehaviour
{
    public GameObject SpecialPrefab;
    public GameObject ChargeVFX;

    private EntityManager _entityManager;

    private void Awake()
    {
        _entityManager = GetComponentInParent<EntityManager>();
    }

    /// <summary>
    /// Hiding ChargeVFX here keeps it from staying lit if the object is turned off mid-charge.
    /// </summary>
    private void OnDisable()
    {
        EndAttack();
    }

    public void Preactivate()
    {
        if (ChargeVFX != null)
        {
            ChargeVFX.SetActive(true);
        }
    }

    public void BeginAttack()
    {
        // The cast gives null for non-player entities, which skip the mana charge; so does a
        // player whose current special spec is null.
        PlayerManager playerManager = _entityManager as PlayerManager;
        if (playerManager != null && playerManager.PlayerAttacks.CurrentSpecialAttackSpec != null)
        {
            playerManager.PlayerMana.DecreaseMana(playerManager.PlayerAttacks.CurrentSpecialAttackSpec._manaCost);
        }

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.BasicSpecial);

        // The pool is queried by the prefab's name, so pooled copies are matched by name, not by
        // reference.
        GameObject special = Singleton<ObjectPool>.Instance.GetPooledGameObject(SpecialPrefab.name);
        special.transform.position = transform.position;
        special.transform.rotation = transform.rotation;
    }

    public void EndAttack()
    {
        if (ChargeVFX != null)
        {
            ChargeVFX.SetActive(false);
        }
    }
}
