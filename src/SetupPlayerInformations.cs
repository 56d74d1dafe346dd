/*
 * On levels 2 and 3 only, clears the transit flag and, after a delay, restores the player's saved
 * state from PlayerInformationForBoss: health, essences, staff spells with their UI, the current
 * staff and the potion slot. Other levels return at once, and nothing is restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetupPlayerInformations : MonoBehaviour
{
    void Start()
    {
        if (LevelLoader.CurrentLevel != 2 && LevelLoader.CurrentLevel != 3)
        {
            return;
        }

        GameplayManager.IsTransiting = false;

        StartCoroutine(DelayedInitialization());
    }

    private IEnumerator DelayedInitialization()
    {
        // The 1.2-second wait gives the player objects and UI singletons time to be ready before
        // they are written to.
        yield return new WaitForSeconds(1.2f);

        PlayerManager playerManager = InputHandler.Instance.GetComponent<PlayerManager>();
        playerManager.EntityHealthPoints.SetHealthPoints(PlayerInformationForBoss.HealthPoints);
        // Passes the restored health and the player's stat value from EntityStats to
        // UIManager.ChangeHp.
        UIManager.Instance.ChangeHp(PlayerInformationForBoss.HealthPoints, playerManager.EntityStats.HealthPoints);

        InventoryManager.Instance.CollectEssence(PlayerInformationForBoss.EssecesCount);

        InventoryManager.Instance.ClearStaffUI();

        // Each saved slot i writes ContainedSpells[i], so the player's spell array must be at
        // least as long as the saved list.
        for (int i = 0; i < PlayerInformationForBoss.Spells.Count; i++)
        {
            if (PlayerInformationForBoss.Spells[i] != SpellsTypes.None)
            {
                playerManager.PlayerSpellsManager.ContainedSpells[i] = PlayerInformationForBoss.Spells[i];
                InventoryManager.Instance.SetStaffUI(PlayerInformationForBoss.Spells[i], i);
            }
            else if (playerManager.PlayerSpellsManager.ContainedSpells[i] != SpellsTypes.None)
            {
                InventoryManager.Instance.SetStaffUI(playerManager.PlayerSpellsManager.ContainedSpells[i], i);
            }
        }

        // The current staff comes from saved slot 0, even when that slot is None.
        playerManager.PlayerSpellsManager.SetCurrentStaff(PlayerInformationForBoss.Spells[0]);

        if (PlayerInformationForBoss.Potion != null)
        {
            // The potion slot is chosen by a word in the object name: Small, Medium or Big. The
            // checks are independent, so every matching word sets its slot.
            if (PlayerInformationForBoss.Potion.name.Contains("Small"))
            {
                InventoryManager.Instance.SetPotionOnUI("HealingPotionS", PlayerInformationForBoss.Potion);
            }
            if (PlayerInformationForBoss.Potion.name.Contains("Medium"))
            {
                InventoryManager.Instance.SetPotionOnUI("HealingPotionM", PlayerInformationForBoss.Potion);
            }
            if (PlayerInformationForBoss.Potion.name.Contains("Big"))
            {
                InventoryManager.Instance.SetPotionOnUI("HealingPotionL", PlayerInformationForBoss.Potion);
            }
        }

    }
}
