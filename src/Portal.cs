/*
 * Runs a portal that first takes three keys and then carries the player to another room. Awake
 * sets the starting colliders and the lock points. When the player touches the portal, it either
 * pulls keys from the inventory and flies them into their locks through LerpKeys, or, once three
 * are in (or right away in the last room), starts EnterPortal. EnterPortal grows and shrinks the
 * VFX, teleports the player, fades the screen out and in, and hands control to the destination
 * room. The static OnBossRoom and GameplayManager.IsTransiting are shared with other code.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Portal : MonoBehaviour
{
    /// <summary>
    /// Every portal's Awake resets this to false, and only SetFinalRoom sets it, when the current
    /// level is 3.
    /// </summary>
    public static bool OnBossRoom;

    public GameObject[] KeysPrefabs;
    public GameObject ActivationVFX;
    public Collider KeysCollider;
    public Collider MageCollider;
    public bool IsLastRoom;

    public float ScaleMultiplier = 1;

    /// <summary>
    /// Keys still flying to their locks, indexed by key number; a slot becomes null once that key
    /// reaches its lock.
    /// </summary>
    private GameObject[] _insertedKeys = new GameObject[3];
    /// <summary>
    /// Lock points, taken from the first three children of this transform.
    /// </summary>
    private Transform[] _locksPositions = new Transform[3];

    /// <summary>
    /// Counts keys that have reached their locks; three or more opens the portal.
    /// </summary>
    private int insertedKeysCount;
    private Transform _playerTransform;
    /// <summary>
    /// True while EnterPortal runs; it blocks a second entry and pauses the distance scaling in
    /// Update.
    /// </summary>
    private bool _enteredPortal = false;
    private Image _fadeScreen;


    void Awake()
    {
        OnBossRoom = false;
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();


        // Only a normal room accepts keys; the last-room portal starts with both colliders off and
        // waits for TogglePortal.
        if (IsLastRoom == false)
        {
            KeysCollider.enabled = true;
            MageCollider.enabled = false;
        }
        else
        {
            KeysCollider.enabled = false;
            MageCollider.enabled = false;
        }

        for (int i = 0; i < 3; i++)
        {
            _locksPositions[i] = transform.GetChild(i);
        }
    }

    /// <summary>
    /// Always re-enables the component, whatever the state, because OnTriggerEnter ignores the
    /// player while it is disabled.
    /// </summary>
    public void TogglePortal(bool state)
    {

        enabled = true;
        MageCollider.enabled = state;
        ActivationVFX.SetActive(state);
    }

    // Update is called once per frame
    void Update()
    {
        if ((insertedKeysCount >= 3 || IsLastRoom == true) && _enteredPortal == false)
        {
            // Inverse distance: at 2 units away the VFX scale is 0.5 times ScaleMultiplier, so it
            // grows as the player approaches.
            float distance = 1 / Vector3.Distance(ActivationVFX.transform.position, _playerTransform.position);

            ActivationVFX.transform.localScale = Vector3.one * distance * ScaleMultiplier;
        }
    }

    private void OnTriggerEnter(Collider c)
    {
        // Trigger messages still reach a disabled MonoBehaviour, so this check makes enabled work
        // as an on/off switch.
        if (enabled == false)
        {
            return;
        }

        if (c.tag == "Player")
        {
            if (insertedKeysCount >= 3 || IsLastRoom == true)
            {
                CollisionToEnterPortal();
            }
            else
            {
                CollisionToInsertKeys();
            }
        }
    }

    private void CollisionToEnterPortal()
    {
        if (_enteredPortal == false)
        {
            StartCoroutine(EnterPortal());
        }
    }

    private void CollisionToInsertKeys()
    {
        // UseKeys returns one flag per key slot, and each true slot spawns that key's prefab at
        // the player's position.
        bool[] usedKeys = InventoryManager.Instance.UseKeys();

        for (int i = 0; i < usedKeys.Length; i++)
        {
            if (usedKeys[i] == true)
            {
                _insertedKeys[i] = Instantiate(KeysPrefabs[i], _playerTransform.position, Quaternion.identity);
                _insertedKeys[i].name = "Key " + i;

                if (i == 0)
                {
                    EventsManager.Instance.TriggerEvent(EventsTypes.KeyOnePlaced);
                }

                if (i == 1)
                {
                    EventsManager.Instance.TriggerEvent(EventsTypes.KeyTwoPlaced);
                }

                if (i == 2)
                {
                    EventsManager.Instance.TriggerEvent(EventsTypes.KeyThreePlaced);
                }

                // The spawned copy loses its Key component, so it carries no Key behaviour while
                // it flies to the lock.
                Destroy(_insertedKeys[i].GetComponent<Key>());
            }
        }

        // One LerpKeys at a time: the new one carries on every key still in flight.
        StopAllCoroutines();
        StartCoroutine(LerpKeys());
    }

    private IEnumerator LerpKeys()
    {
        bool stillLerping = true;

        while (stillLerping == true)
        {
            stillLerping = false;

            for (int i = 0; i < _insertedKeys.Length; i++)
            {
                if (_insertedKeys[i] != null)
                {
                    stillLerping = true;
                    // Each frame closes a Time.deltaTime fraction of the remaining gap, about 1.7%
                    // at 60 fps, so the key slows as it nears the lock.
                    Vector3 newPos = Vector3.Lerp(_insertedKeys[i].transform.position, _locksPositions[i].transform.position, Time.deltaTime);
                    _insertedKeys[i].transform.position = newPos;

                    float distance = Vector3.Distance(_insertedKeys[i].transform.position, _locksPositions[i].transform.position);

                    // Within 0.1 units the key counts as inserted and its slot is cleared; the
                    // loop ends on the first pass that finds no key in flight.
                    if (distance < 0.1f)
                    {
                        insertedKeysCount++;
                        _insertedKeys[i] = null;
                    }
                }
            }

            yield return null;
        }

        if (insertedKeysCount >= 3)
        {
            EventsManager.Instance.TriggerEvent(EventsTypes.PortalOpens);

            // The achievement event fires only when Steam is initialized.
            if(SteamManager.Initialized)
                EventsManager.Instance.TriggerEvent(AchievementType.OpenPortal);

            ActivationVFX.SetActive(true);
            // From here on, the player's touch goes through the mage collider, and OnTriggerEnter
            // takes the enter-portal branch.
            KeysCollider.enabled = false;
            MageCollider.enabled = true;
        }
    }

    private IEnumerator EnterPortal()
    {
        GameplayManager.IsTransiting = true;
        _enteredPortal = true;

        if (IsLastRoom == false)
        {
            FindObjectOfType<CloudsManager>().StopEvaluationByTime(4);
        }

        yield return new WaitForSeconds(0.5f);

        float increasingTime = 0;

        // Grows the VFX toward scale 15 for half a second of frame time; a factor of deltaTime ×
        // 10 closes about 16% of the gap per frame at 60 fps.
        while (increasingTime < 0.5f)
        {
            Vector3 nextScale = Vector3.Lerp(ActivationVFX.transform.localScale, Vector3.one * 15, Time.deltaTime * 10);
            ActivationVFX.transform.localScale = nextScale;
            increasingTime += Time.deltaTime;
            yield return null;
        }

        FindObjectOfType<CameraBahaviour>().enabled = false;

        // Parks the player far from every room while the VFX collapses and the destination is set
        // up.
        _playerTransform.position = Vector3.one * 5000;

        while (ActivationVFX.transform.localScale.x > 0.1f)
        {
            Vector3 nextScale = Vector3.Lerp(ActivationVFX.transform.localScale, Vector3.zero, Time.deltaTime * 10);
            ActivationVFX.transform.localScale = nextScale;
            yield return null;
        }

        ActivationVFX.transform.localScale = Vector3.zero;
        // Cleared before the fade, so Update resumes scaling the VFX by distance.
        _enteredPortal = false;

        if (IsLastRoom == false)
        {
            SetFinalRoom();
        }
        else
        {
            SetPortalRoom();
        }

        float alpha = 0;

        // Alpha rises by 2 per second, so the fade to black takes about half a second.
        while (alpha < 1)
        {
            alpha += Time.deltaTime * 2;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        // Transit and camera state are restored while the screen is still black; the screen then
        // holds for a second before fading back in.
        GameplayManager.IsTransiting = false;
        FindObjectOfType<CameraBahaviour>().enabled = true;

        yield return new WaitForSeconds(1);

        while (alpha > 0)
        {
            alpha -= Time.deltaTime * 2;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }

        // After the fade the destination takes over: either the final room is told the player has
        // arrived, or room activation is re-evaluated from the PortalToLastRoom room.
        if (IsLastRoom == false)
        {
            LevelGenerator.FinalRoomManager.PlayerArrival();
        }
        else
        {
            GameObject portal = GameObject.Find("PortalToLastRoom");
            RoomManager currentRoom = portal.GetComponentInParent<RoomManager>();
            LevelLoader.Instance.EvaluateRoomsActivation(currentRoom);
        }
    }

    private void SetFinalRoom()
    {
        if (LevelLoader.CurrentLevel == 3)
        {
            OnBossRoom = true;
        }

        GameObject portal = GameObject.Find("PortalToNormalRooms");
        RoomManager currentRoom = portal.GetComponentInParent<RoomManager>();
        currentRoom.ToggleRoom(true);

        // Places the player 4 units from the portal's centre, against its up vector.
        Vector3 newPosition = portal.transform.position - portal.transform.up * 4;
        _playerTransform.position = newPosition;
    }

    private void SetPortalRoom()
    {
        GameObject portal = GameObject.Find("PortalToLastRoom");
        RoomManager currentRoom = portal.GetComponentInParent<RoomManager>();
        currentRoom.ToggleRoom(true);
        currentRoom.ToggleRoomPaths(true);

        Vector3 newPosition = portal.transform.position - portal.transform.up * 4;
        _playerTransform.position = newPosition;
    }
}
