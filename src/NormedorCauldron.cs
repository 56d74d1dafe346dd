/*
 * Runs the cauldron interaction. When the player enters after the normal rooms are revealed, and
 * only until the staff is forged, the prompt and VFX are shown; pressing E opens the question UI,
 * whose yes button calls RetrieveNormedorStaff. RetrieveStaffCoroutine disables the portal
 * collider, runs ConsumeItens on a sibling CauldronItemConsumer, and clears inventory and spells.
 * It then waits for consumption, hides item objects and crafts NormedorStaff at StaffPosition.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NormedorCauldron : MonoBehaviour
{
  public GameObject InteractionUI;
  public NormedorCauldronUI QuestionUI;
  public GameObject NormedorStaff;
  public GameObject VFX;
  public Transform StaffPosition;
  public Collider PortalCollider;
  private bool _forgedStaff;

  private void Awake()
  {
    // Replaces any inspector value with the first NormedorCauldronUI found.
    QuestionUI = FindObjectOfType<NormedorCauldronUI>();
    VFX.SetActive(false);
  }

  private void OnEnable()
  {
    // Every enable starts with both prompt and question panel hidden.
    EndInteraction();
  }

  public void EndInteraction()
  {
    InteractionUI.SetActive(false);
    QuestionUI.Toggle(false);
  }

  void Update()
  {
    // VFX is only switched on from OnTriggerEnter, so E works only after a qualifying entry; VFX
    // stays on after exit.
    if (InteractionUI.activeSelf && VFX.activeSelf && Input.GetKeyDown(KeyCode.E))
    {
      InteractionUI.SetActive(false);
      QuestionUI.Toggle(true);
    }
  }

  private void ActivateCauldron()
  {
    VFX.SetActive(true);
  }

  public void RetrieveNormedorStaff()
  {
    // Set first so re-entering the trigger no longer shows the prompt.
    _forgedStaff = true;
    StartCoroutine(RetrieveStaffCoroutine());
  }

  IEnumerator RetrieveStaffCoroutine()
  {
    PortalCollider.enabled = false;
    CauldronItemConsumer itemConsumer = GetComponent<CauldronItemConsumer>();
    // Started by name on the consumer component so the coroutine runs there; the returned handle
    // is waited on below.
    Coroutine consumeItensCoroutine = itemConsumer.StartCoroutine("ConsumeItens");
    yield return new WaitForSeconds(.1f);
    Singleton<InventoryManager>.Instance.ResetInventory();
    FindObjectOfType<PlayerSpellsManager>().ResetSpells();
    // Resumes only after ConsumeItens ends, including its final 2 second wait.
    yield return consumeItensCoroutine;
    // Hides every active Staff, potion, essence and life crystal found in the scene, not only the
    // animated copies.
    DeactivateAllItens();
    FindObjectOfType<ItemCrafterBehaviour>().CraftItem(NormedorStaff, true, true, StaffPosition.position);
    // The portal is usable again only after the new staff has been crafted.
    PortalCollider.enabled = true;

  }

  void DeactivateAllItens()
  {
    Staff[] staffs = FindObjectsOfType<Staff>();
    for (int i = 0; i < staffs.Length; i++)
    {
      staffs[i].gameObject.SetActive(false);
    }
    PotionBehaviour[] potions = FindObjectsOfType<PotionBehaviour>();
    for (int i = 0; i < potions.Length; i++)
    {
      potions[i].gameObject.SetActive(false);
    }
    EssenceBehaviour[] essences = FindObjectsOfType<EssenceBehaviour>();
    for (int i = 0; i < essences.Length; i++)
    {
      essences[i].gameObject.SetActive(false);
    }
    LifeCrystalBehaviour[] crystals = FindObjectsOfType<LifeCrystalBehaviour>();
    for (int i = 0; i < crystals.Length; i++)
    {
      crystals[i].gameObject.SetActive(false);
    }
  }

  private void OnTriggerEnter(Collider other)
  {
    if (other.tag == "Player" && !_forgedStaff && Singleton<LevelLoader>.Instance.CheckNormalRoomsRevealed())
    {
      InteractionUI.SetActive(true);
      ActivateCauldron();

    }
  }
  private void OnTriggerExit(Collider other)
  {
    if (other.tag == "Player")
    {
      // Leaving hides both panels but leaves the VFX on.
      EndInteraction();
    }
  }
}
