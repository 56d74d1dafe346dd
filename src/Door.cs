/*
 * Drives a room door that doubles as a teleport waypoint. On Start it takes an ID from a static
 * counter, sizes its trigger box, hides its own mesh behind a random prefab from Resources and
 * deactivates itself. Opening and closing toggle a portal effect and the trigger collider. When
 * the player enters while no transition runs, it refills resources, picks a connected door and
 * starts the transition along the path both doors share; entering during a transition marks
 * arrival and places the player at this door's exit.
 */
using HighlightingSystem;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Door : MonoBehaviour
{
    /// <summary>
    /// Shared by all doors and never reset here, so IDs follow the order in which Start runs.
    /// </summary>
    public static int TotalDoorsID;

    public System.Collections.Generic.List<UnityEngine.Transform> DoorsConnected = new List<Transform>();
    private Transform _doorExit;

    public int DoorID;

    public RoomManager OwnerRoom;
    public List<Edge> ConnectedEdges;
    private bool _activatedOnMap;

    private Collider _connectedWaypointCollider;

    private WaitForSeconds _enableColliderDelay = new WaitForSeconds(1f);

    public string DoorDirection;

    private BoxCollider _collider;

    private void Start()
    {
        _collider = GetComponent<BoxCollider>();
        // The size ends as (4, 3, 3): three units on each axis, then one more along x.
        _collider.size = Vector3.one * 3f;
        _collider.size += Vector3.right;
        DoorID = TotalDoorsID;
        TotalDoorsID++;

        // If several children contain DoorExit, the last one wins; with none, _doorExit stays null
        // and the arrival branch reads it.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("DoorExit"))
            {
                _doorExit = transform.GetChild(i);
            }
        }

        transform.localScale = Vector3.one;

        // Doors do not have a mesh anymore
        GetComponent<MeshRenderer>().enabled = false;

        LoadModelFromResources();

        // Doors are turned off at start
        gameObject.SetActive(false);

        GenerateDoorCollider();
    }

    private void GenerateDoorCollider()
    {
        int layer = LayerMask.NameToLayer("Waypoint");
        gameObject.layer = layer;
    }

    private void LoadModelFromResources()
    {
        // At least one GameObject must exist under a Resources folder named Doors, since integer
        // Random.Range excludes props.Length and indexes props directly.
        Object[] props = Resources.LoadAll("Doors", typeof(GameObject));

        int rnd = Random.Range(0, props.Length);

        Instantiate(props[rnd], transform.position - transform.forward, transform.rotation, this.transform);
    }

    public void AddNewEdge(Edge e)
    {
        ConnectedEdges.Add(e);
    }

    public void OpenDoor()
    {
        GetComponentInChildren<PortalVFX>(true).TogglePortal(true);

        if (gameObject.activeSelf)
        {
            // A coroutine cannot start on an inactive object, so the one-second delayed collider
            // enable runs only when the door is active, while the portal effect toggles either
            // way.
            StartCoroutine(DelayedToggleCollider(true));
        }
    }

    public void CloseDoor()
    {
        GetComponentInChildren<PortalVFX>(true).TogglePortal(false);
        ToggleCollider(false);
    }


    IEnumerator DelayedToggleCollider(bool state)
    {
        yield return _enableColliderDelay;
        ToggleCollider(state);
    }

    void ToggleCollider(bool state)
    {
        if (_collider != null)
        {
            _collider.enabled = state;
        }
    }

    public System.Collections.Generic.List<UnityEngine.Transform> GetDoorConnections()
    {
        return DoorsConnected;
    }

    public void AddDoorConnection(Transform newDoor)
    {
        DoorsConnected.Add(newDoor);
        // A second connection switches the portal effect to its double form.
        if (DoorsConnected.Count >= 2)
        {
            GetComponentInChildren<PortalVFX>(true).SetDoublePortal();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.TouchWaypoint);

            // Map paths are revealed only on the first player touch; ActivateUIpaths gets the same
            // DoorID once per connected edge.
            if (!_activatedOnMap)
            {
                _activatedOnMap = true;
                for (int j = 0; j < ConnectedEdges.Count; j++)
                {
                    Singleton<MapUI>.Instance.ActivateUIpaths(DoorID);
                }
            }
            
            if (!Singleton<PlayerTransition>.Instance.IsTransiting)
            {
                GameplayManager.IsTransiting = true;

                PlayerManager player = other.GetComponent<PlayerManager>();

                player.PlayerMana.FirstManaValue = 100;
                player.PlayerMana.SecondManaValue = 100;
                player.PlayerDashManager.RefillDash();
                other.GetComponent<PlayerHealthPoints>().SetInvulnerability(true);

                OwnerRoom.ToggleRoomPaths(false);

                Singleton<PlayerTransitionVFX>.Instance.BeginTransitionVFX();
                Singleton<InputHandler>.Instance.ForcedStopShootingInput();

                // Zero or one connection uses the first entry, so at least one connected door is
                // required.
                if (DoorsConnected.Count <= 1)
                {
                    other.transform.position = transform.position;
                    Singleton<PlayerTransition>.Instance.Transition(DoorsConnected[0].position);

                    TransitionPath commonPath = GetSharedPath(DoorsConnected[0].GetComponent<Door>());
                    commonPath.TogglePath(true);
                }
                else
                {
                    Transform selectedDoor = null;

                    // The player's side picks between two doors: for a North door at x=10 with
                    // connected doors at x=4 and x=16, a player entering at x=8 goes to x=4. Any
                    // other DoorDirection leaves selectedDoor null.
                    if (DoorDirection == "North" || DoorDirection == "South")
                    {
                        if (other.transform.position.x < transform.position.x)
                        {
                            selectedDoor = DoorsConnected[0].position.x < DoorsConnected[1].position.x
                            ? DoorsConnected[0]
                            : DoorsConnected[1];
                        }
                        else
                        {
                            selectedDoor = DoorsConnected[0].position.x > DoorsConnected[1].position.x
                            ? DoorsConnected[0]
                            : DoorsConnected[1];
                        }
                    }
                    if (DoorDirection == "West" || DoorDirection == "East")
                    {
                        if (other.transform.position.z < transform.position.z)
                        {
                            selectedDoor = DoorsConnected[0].position.z < DoorsConnected[1].position.z
                            ? DoorsConnected[0]
                            : DoorsConnected[1];
                        }
                        else
                        {
                            selectedDoor = DoorsConnected[0].position.z > DoorsConnected[1].position.z
                            ? DoorsConnected[0]
                            : DoorsConnected[1];
                        }
                    }

                    other.transform.position = transform.position;
                    if (selectedDoor != null)
                    {
                        Singleton<PlayerTransition>.Instance.Transition(selectedDoor.position);
                    }
                    else
                    {
                        // This return comes after mana, dash, invulnerability, effects and
                        // position were already changed, and no path is toggled.
                        Debug.Log("No destiny door defined");
                        return;
                    }

                    // GetSharedPath gives null when the doors share no edge path, so both doors
                    // need a common edge.
                    TransitionPath commonPath = GetSharedPath(selectedDoor.GetComponent<Door>());
                    commonPath.TogglePath(true);
                }
            }
            //Transition
            else
            {
                other.GetComponent<PlayerHealthPoints>().SetInvulnerability(false);
                Singleton<PlayerTransition>.Instance.OnReachDoor();

                //Set player position to door exit
                other.transform.position = _doorExit.position - this.transform.forward;

                OwnerRoom.PlayerArrival();
            }
        }
    }

    /// <summary>
    /// Returns the first path of this door's edges that is the same reference as any of the target
    /// door's edge paths, checking every pair.
    /// </summary>
    TransitionPath GetSharedPath(Door targetDoor)
    {
        for (int i = 0; i < ConnectedEdges.Count; i++)
        {
            for (int j = 0; j < targetDoor.ConnectedEdges.Count; j++)
            {
                if (ConnectedEdges[i].Path == targetDoor.ConnectedEdges[j].Path)
                {
                    return ConnectedEdges[i].Path;
                }
            }
        }
        return null;
    }
}
