/*
 * Fires the configured event, heals the player by _healthAmount and plays the usage effect by its
 * prefab name. The player object must have PlayerHealthPoints.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="Collectibles/HealthPotionAction")]
public class HealthPotionAction : ItemAction
{
    public int _healthAmount;
    public GameObject _potionUsageVFX;
    public EventsTypes ItemEvent;

    public override void Action(GameObject player)
    {
        Singleton<EventsManager>.Instance.TriggerEvent(ItemEvent);
        PlayerHealthPoints p = player.GetComponent<PlayerHealthPoints>();
        p.IncreaseHealth(_healthAmount);
        p.ActivateVFX(_potionUsageVFX.name);
    }
}
