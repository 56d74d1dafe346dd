/*
 * Holds the item and staff icon objects that InventoryManager looks up by name.
 */
using UnityEngine;

public class IconsManager : MonoBehaviour {

	public GameObject[] ItensIcons;
	public GameObject[] StaffIcons;
}
