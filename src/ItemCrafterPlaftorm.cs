/*
 * Opens the parent ItemCrafterBehaviour's menu, staff or not per IsStaffMenu, while an object
 * tagged "Player" is inside this trigger, and closes it on exit.
 */
using UnityEngine;

public class ItemCrafterPlaftorm : MonoBehaviour
{
    private ItemCrafterBehaviour ItemCrafter;
    public bool IsStaffMenu;

    private void Start()
    {
        // Needs an ItemCrafterBehaviour on this object or a parent.
        ItemCrafter = GetComponentInParent<ItemCrafterBehaviour>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            ItemCrafter.ShowMenu(IsStaffMenu);
        }

    }
    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            ItemCrafter.CloseMenu();
        }

    }

}
