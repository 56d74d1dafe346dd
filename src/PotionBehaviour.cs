/*
 * A potion is handed to the inventory when the player enters its trigger and the inventory allows
 * picking. Leaving the trigger or disabling the potion clears the inventory's IsOverItem flag.
 */
using UnityEngine;

public class PotionBehaviour : MonoBehaviour
{
    public ItemAction _itemAction;

    GameObject _pickItemMenu;

    void OnDisable()
    {
        OnPlayerLeaved();
    }

    private void OnTriggerEnter(Collider other)
    {
        // CanPickPotion is read only on entry, so a player already inside when it turns true picks
        // nothing until they re-enter.
        if (other.tag == "Player" && Singleton<InventoryManager>.Instance.CanPickPotion)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnTakePotion);
            Singleton<InventoryManager>.Instance.TakePotion(gameObject, gameObject.transform.position);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            OnPlayerLeaved();
        }
    }

    void OnPlayerLeaved()
    {
        Singleton<InventoryManager>.Instance.IsOverItem = false;
        Destroy(_pickItemMenu);
        _pickItemMenu = null;
    }
}
