/*
 * A staff pickup. When the player enters, the inventory allows it and neither held staff has this
 * StaffName, the player takes the spell, both mana values are set to 100, the event fires and the
 * pickup is destroyed.
 */
using UnityEngine;

public class Staff : MonoBehaviour
{
    public SpellsTypes _staffType;
    public AchievementType AchievementOnCollect;
    public string StaffName;

    void OnTriggerEnter(Collider c)
    {
        if (c.tag == "Player" && Singleton<InventoryManager>.Instance.CanPickStaff)
        {
            PlayerManager playerManager = c.GetComponent<PlayerManager>();

            // Matching both slots by name stops a held staff from being taken again. A collider
            // without PlayerManager leaves the pickup in place.
            if (Singleton<InventoryManager>.Instance.Staff1.name != StaffName && Singleton<InventoryManager>.Instance.Staff2.name != StaffName)
                if (playerManager != null)
                {
                    playerManager.PlayerSpellsManager.PickSpell(_staffType, transform.position);
                    Singleton<InventoryManager>.Instance.TakeStaff(StaffName);
                    // Both mana values are set to full on every pickup, whatever they were before.
                    playerManager.PlayerMana.FirstManaValue = 100;
                    playerManager.PlayerMana.SecondManaValue = 100;
                    Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnTakeStaff);

                    // Basic and Normedor staffs give no collection achievement, matching the staffs
                    // the crafter never sells.
                    if (_staffType != SpellsTypes.Basic && _staffType != SpellsTypes.Normedor && _staffType != SpellsTypes.BrokenNormedor)
                        Singleton<EventsManager>.Instance.TriggerEvent(AchievementOnCollect);

                    Destroy(gameObject);
                }
        }
    }
}
