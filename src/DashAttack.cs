using UnityEngine;

// The player's dash hit: the children (the DashCollider and its effect) are on only while dashing.
public class DashAttack : MonoBehaviour
{
    public bool IsActive;

    private EntityManager _entityManager;

    private void Awake()
    {
        _entityManager = GetComponentInParent<EntityManager>();
        SetChildrenActive(false);
    }

    public void BeginAttack()
    {
        IsActive = true;
        SetChildrenActive(true);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.Dash);
    }

    // Also called to freeze the player, so it stops the dash movement too.
    public void EndAttack()
    {
        SetChildrenActive(false);

        if (_entityManager != null && _entityManager.EntityMovement != null)
        {
            _entityManager.EntityMovement._onDash = false;
        }

        if (IsActive)
        {
            IsActive = false;
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.DashEnd);
        }
    }

    private void SetChildrenActive(bool value)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(value);
        }
    }
}
