/*
 * Plays the cauldron's consumption animation. Copies of the player's held staffs and current
 * potion, then one pooled essence per owned essence, spawn 1.5 units above the player and drift
 * into this object's position, where they are hidden. The staff and potion steps each wait for
 * their item to arrive. Essences launch 0.05 seconds apart and overlap in flight. LerpObject moves
 * a single object and keeps its collider and EssenceBehaviour off until it is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CauldronItemConsumer : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake; ConsumeItens reads ContainedSpells indexes 0 and 1, so at least two entries
    /// must exist.
    /// </summary>
    private PlayerSpellsManager _spellsManager;
    private Transform _playerTransform;

    void Awake()
    {
        _spellsManager = FindObjectOfType<PlayerSpellsManager>();
        _playerTransform = GameObject.Find("Player").transform;
    }

    /// <summary>
    /// Reads spells and inventory right at the start, because NormedorCauldron resets them 0.1 seconds
    /// after starting this.
    /// </summary>
    public IEnumerator ConsumeItens()
    {


        // Spawned items are new instances of prefabs loaded from Resources, not the objects the
        // player carries.
        Staff[] staffs = Resources.LoadAll<Staff>("Staffs");
        int numberOfEssences = Singleton<InventoryManager>.Instance.Essences;
        GameObject[] potions = Resources.LoadAll<GameObject>("Potions");
        // These reads run before the first yield, so they happen inside the caller's
        // StartCoroutine call, before any reset the caller does afterwards.
        SpellsTypes firstStaff = _spellsManager.ContainedSpells[0];
        SpellsTypes secondStaff = _spellsManager.ContainedSpells[1];

        for (int i = 0; i < staffs.Length; i++)
        {
            // Each prefab whose type matches either held spell spawns once, so two identical held
            // spells still produce one staff.
            if (staffs[i]._staffType == firstStaff || staffs[i]._staffType == secondStaff)
            {
                GameObject go = Instantiate(staffs[i].gameObject, _playerTransform.position + Vector3.up * 1.5f, Quaternion.identity);
                // Waiting on the nested coroutine makes the staffs fly one after another.
                yield return StartCoroutine(LerpObject(go, 5f));
            }

        }
        string potionName = Singleton<InventoryManager>.Instance.CurrentPotionName;
        for (int i = 0; i < potions.Length; i++)
        {
            // Matched by prefab name; if no prefab name equals CurrentPotionName, nothing spawns.
            if (potions[i].name == potionName)
            {
                GameObject go = Instantiate(potions[i], _playerTransform.position + Vector3.up * 1.5f, Quaternion.identity);
                yield return StartCoroutine(LerpObject(go, 5f));
            }

        }
        // One WaitForSeconds object is reused for every essence.
        WaitForSeconds delay = new WaitForSeconds(0.05f);
        for (int i = 0; i < numberOfEssences; i++)
        {
            GameObject go = Singleton<ObjectPool>.Instance.GetPooledGameObject("SmallEssence");
            go.transform.position = _playerTransform.position + Vector3.up * 1.5f;
            // Not awaited, so essences fly at the same time, at half the staff speed.
            StartCoroutine(LerpObject(go, 2.5f));
            yield return delay;
        }
        // Gives the last essences time to arrive before a caller waiting on this coroutine
        // continues; with 10 essences the loop takes about 0.5 s, then this adds 2 s.
        yield return new WaitForSeconds(2f);

    }

    /// <summary>
    /// Each frame moves the object a fraction deltaTime*lerpSpeed of the remaining gap toward this
    /// transform. At 60 fps and speed 5 that is about 8% per frame. It stops once within 0.1 units.
    /// </summary>
    IEnumerator LerpObject(GameObject obj, float lerpSpeed)
    {
        // Requires a Collider on obj; it is disabled so the object triggers nothing while flying.
        obj.GetComponent<Collider>().enabled = false;
        EssenceBehaviour essenceBehaviour = obj.GetComponent<EssenceBehaviour>();

        if (essenceBehaviour != null)
        {
            essenceBehaviour.enabled = false;
        }

        float distance = Vector3.Distance(obj.transform.position, transform.position);
        while (distance > 0.1f)
        {
            Vector3 nextPos = Vector3.Lerp(obj.transform.position, transform.position, Time.deltaTime * lerpSpeed);
            obj.transform.position = nextPos;
            distance = Vector3.Distance(obj.transform.position, transform.position);
            yield return null;
        }
        // Hidden before collider and behaviour are re-enabled, so a pooled essence goes back ready
        // for reuse.
        obj.SetActive(false);
        obj.GetComponent<Collider>().enabled = true;
        if (essenceBehaviour != null)
        {
            essenceBehaviour.enabled = true;
        }
    }
}
