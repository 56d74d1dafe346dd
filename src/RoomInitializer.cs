/*
 * Fills a room with its content when it becomes active and empties it when it goes inactive. Awake
 * draws one mob layout from the room's static data and hides the scenario model. Setup(true) takes
 * each enemy and environment object named in the data from the shared ObjectPool, places it
 * relative to the room and parents it to the room. Setup(false) deactivates those objects and
 * moves them back under the pool's transform. Enemies are also added to and removed from
 * RoomManager.Enemies, which the manager polls to decide when the room is clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoomInitializer : MonoBehaviour
{
    private RoomManager _roomManager;
    private NodeStaticData _staticData;
    private List<GameObject> _mobs = new List<GameObject>();
    private int _chosenMob;

    public List<GameObject> Mobs { get => _mobs; }
    /// <summary>
    /// Enemies spawned by this room; an empty list is what lets ToggleEnemies(true) spawn again.
    /// </summary>
    public List<GameObject> _enemies = new List<GameObject>();

    private List<GameObject> _environmentObjects = new List<GameObject>();

    public GameObject _scenario;

    /// <summary>
    /// Set by RoomManager when the room is cleared, so later activations spawn no enemies.
    /// </summary>
    public bool _roomIsClear;

    public int ChosenMob { get => _chosenMob; }

    public bool ForceScenarioActivation = false;

    private void Awake()
    {
        _roomManager = GetComponent<RoomManager>();
        _staticData = GetComponent<RoomInformation>().RoomData;

        // Random.Range with int arguments excludes the upper bound, so with three layouts the
        // index is 0, 1 or 2, and with no layouts it is 0.
        _chosenMob = Random.Range(0, _staticData.RoomInfo.Mobs.Count);

        _scenario = FindScenario();

        if (!ForceScenarioActivation)
        {
            _scenario.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the first active direct child whose name contains Model, or null when no child
    /// matches.
    /// </summary>
    private GameObject FindScenario()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("Model") && transform.GetChild(i).gameObject.activeSelf)
            {
                return transform.GetChild(i).gameObject;
            }
        }

        Debug.Log("Did not found the scenario.");
        return null;
    }

    public void Setup(bool state)
    {
        ToggleEnemies(state);
        ActivateMob();
        ToggleEnvironment(state);
    }

    private void ToggleEnemies(bool state)
    {
        // A non-empty list means the enemies are already out, so switching on again spawns none.
        if (state && _enemies.Count > 0)
        {
            return;
        }

        if (_staticData.RoomInfo.Mobs.Count <= 0)
        {
            return;
        }

        if (state)
        {
            // A room already cleared spawns nothing when it is re-entered.
            if (_roomIsClear)
            {
                return;
            }

            List<ObjectInformation> temp = _staticData.RoomInfo.Mobs[_chosenMob].ObjectsInformations;

            for (int i = 0; i < temp.Count; i++)
            {
                GameObject tempObj = Singleton<ObjectPool>.Instance.GetPooledGameObject(temp[i].name);

                // The data position is an offset from the room's pivot, and RotateAround then
                // turns it by the room's yaw, so the layout follows the room's rotation; for
                // example an offset of (2,0,0) in a room at yaw 90 ends at (0,0,-2) from the
                // pivot.
                tempObj.transform.position = transform.position + temp[i].position;
                tempObj.transform.eulerAngles = temp[i].rotation;

                tempObj.transform.RotateAround(transform.position, Vector3.up, transform.eulerAngles.y);

                // Assigning the parent keeps the world position and rotation set above.
                tempObj.transform.parent = transform;

                _enemies.Add(tempObj);

                _roomManager.Enemies.Add(tempObj);
            }
        }
        else
        {
            for (int i = 0; i < _enemies.Count; i++)
            {
                _enemies[i].SetActive(false);
                _enemies[i].transform.parent = Singleton<ObjectPool>.Instance.transform;
                // Dropping each enemy from the manager's list as well means the room's clear check
                // no longer counts it.
                _roomManager.Enemies.Remove(_enemies[i]);
            }
            _enemies.Clear();
        }
    }

    /// <summary>
    /// The mob index drawn in Awake from the static data's list is reused here, so the child
    /// activated is the one at that position among the children whose names contain Mob.
    /// </summary>
    public void ActivateMob()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("Mob"))
            {
                _mobs.Add(transform.GetChild(i).gameObject);
            }
        }

        if (_mobs.Count <= 0)
        {
            return;
        }

        _mobs[_chosenMob].SetActive(true);
    }

    private void ToggleEnvironment(bool state)
    {
        // The scenario model follows the room's state, after Awake hid it.
        _scenario.SetActive(state);

        if (state)
        {
            List<ObjectInformation> temp = _staticData.RoomInfo.EnvironmentObjects;

            if (temp.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < temp.Count; i++)
            {
                GameObject tempObj = Singleton<ObjectPool>.Instance.GetPooledGameObject(temp[i].name);

                tempObj.transform.position = transform.position + temp[i].position;
                tempObj.transform.eulerAngles = temp[i].rotation;
                // Unlike enemies, environment objects also take their scale from the data.
                tempObj.transform.localScale = temp[i].scale;

                tempObj.transform.RotateAround(transform.position, Vector3.up, transform.eulerAngles.y);

                tempObj.transform.parent = transform;

                _environmentObjects.Add(tempObj);
            }
        }
        else
        {
            for (int i = 0; i < _environmentObjects.Count; i++)
            {
                _environmentObjects[i].SetActive(false);
                _environmentObjects[i].transform.parent = Singleton<ObjectPool>.Instance.transform;
            }
            _environmentObjects.Clear();
        }
    }


}
