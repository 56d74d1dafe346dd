/*
 * Runs one room of the generated level: its orientation and door layout, its floor size, its graph
 * edges, and the battle cycle from the player's arrival until the room is cleared. RotateRoom
 * picks an allowed yaw, maps the entries of the exits list to compass doors and recomputes the
 * floor extents for that yaw. PlayerArrival locks the doors and starts the battle music and rank
 * tracking when enemies remain; Update then polls Enemies until it empties, and RoomCleared opens
 * the doors and paths and, in the final room, the portals. ToggleRoom hands activation to
 * RoomInitializer only when the state really changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class RoomManager : MonoBehaviour
{
    [HideInInspector]
    public bool IsInitialRoom;

    [SerializeField]
    public List<Edge> Edges = new List<Edge>();

    private RoomInitializer _roomInitializer;
    private RoomSpawnsManager _spawnsManager;

    public GameObject UIicon;

    public List<GameObject> Enemies = new List<GameObject>();
    public List<string> EnemiesBeingSpawned = new List<string>();

    private Transform _floor;

    /// <summary>
    /// Compared by GenerateUnduplicatedGraph to tell whether two edges join the same pair of rooms.
    /// </summary>
    [HideInInspector]
    public int vertexID;

    private MeshFilter _floorMeshFilter;
    /// <summary>
    /// Half-sizes of the floor along world X and Z after rotation, set by SetupExtents.
    /// </summary>
    public float Xextents;
    public float Zextents;

    /// <summary>
    /// Exit doors in the room's unrotated order; SetupDoors reads entries 0 to 3.
    /// </summary>
    [SerializeField]
    private List<GameObject> _exits;
    [HideInInspector]
    public GameObject NorthExit;
    [HideInInspector]
    public GameObject SouthExit;
    [HideInInspector]
    public GameObject EastExit;
    [HideInInspector]
    public GameObject WestExit;

    /// <summary>
    /// True from the start of a battle until RoomCleared; while it is set, Update keeps checking
    /// for a clear room.
    /// </summary>
    bool _roomIsClosed;

    private bool _isActive;
    private bool _isRevealed;
    private bool _isCleared;

    public bool IsDetachedRoom = false;
    public bool IsBossRoom = false;
    public bool IsFinalLevelRoom;

    /// <summary>
    /// Set once any check has found enemies in the list, so a boss room does not count as cleared
    /// before its enemies have appeared.
    /// </summary>
    private bool RoomInitiated = false;

    public GameObject NextLevelPortal;
    public GameObject CurrentLevelPortal;

    /// <summary>
    /// Rotations RotateRoom may pick; yaw 0 is used when the draw is 0 or the drawn rotation is not
    /// allowed.
    /// </summary>
    public bool R90 = false;
    public bool R180 = false;
    public bool R270 = false;

    private MobRankManager _mobRankManager;

    public Transform Floor { get => _floor; }
    public List<GameObject> Exits { get => _exits; }
    public bool IsRevealed { get => _isRevealed; }
    public bool IsCleared { get => _isCleared; }

    private void Awake()
    {
        _roomInitializer = GetComponent<RoomInitializer>();
        _spawnsManager = GetComponent<RoomSpawnsManager>();
        SetupExtents();
    }

    /// <summary>
    /// Arguments are indices into _exits, and every exit in the list, not only the four named, gets
    /// this room as its owner.
    /// </summary>
    private void SetupDoors(int north, int south, int east, int west)
    {
        NorthExit = _exits[north];
        SouthExit= _exits[south];
        EastExit = _exits[east];
        WestExit = _exits[west];

        NorthExit.GetComponent<Door>().DoorDirection = "North";
        SouthExit.GetComponent<Door>().DoorDirection = "South";
        EastExit.GetComponent<Door>().DoorDirection = "East";
        WestExit.GetComponent<Door>().DoorDirection = "West";

        for (int i = 0; i < _exits.Count; i++)
        {
            _exits[i].GetComponent<Door>().OwnerRoom = this;
        }
    }

    public void RotateRoom()
    {
        // For example, a draw of 2 with R180 false reaches none of the branches and ends at yaw 0
        // with North, South, East and West at exits 0, 1, 3 and 2.
        int rand = UnityEngine.Random.Range(0, 4);

        if (rand == 1 && R90)
        {
            transform.eulerAngles = new Vector3(0, 90, 0);
            SetupDoors(2, 3, 0, 1);
            SetupExtents();

            return;
        }

        if (rand == 2 && R180)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
            SetupDoors(1, 0, 2, 3);
            SetupExtents();

            return;
        }

        if (rand == 3 && R270)
        {
            transform.eulerAngles = new Vector3(0, 270, 0);
            SetupDoors(3, 2, 1, 0);
            SetupExtents();

            return;
        }
        transform.eulerAngles = new Vector3(0, 0, 0);
        SetupDoors(0, 1, 3, 2);
        SetupExtents();
    }

    /// <summary>
    /// Finds the floor once and then sets the world half-sizes from the mesh bounds scaled by the
    /// floor's local scale.
    /// </summary>
    private void SetupExtents()
    {
        if (_floor == null)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                // The loop does not stop at the first match, so the last child whose name contains
                // Floor is used.
                if (transform.GetChild(i).name.Contains("Floor"))
                {
                    _floor = transform.GetChild(i);
                }
            }
        }

        if (_floor != null)
        {
            _floorMeshFilter = _floor.GetComponent<MeshFilter>();

            // Rounded to whole degrees, since eulerAngles read back from the rotation may be a
            // hair off the 0, 90, 180 or 270 that RotateRoom writes.
            if (Mathf.RoundToInt(_floor.parent.transform.eulerAngles.y) % 180 == 0)
            {
                Xextents = _floorMeshFilter.mesh.bounds.extents.x * _floor.localScale.x;
                Zextents = _floorMeshFilter.mesh.bounds.extents.z * _floor.localScale.z;
            }
            else
            {
                Xextents = _floorMeshFilter.mesh.bounds.extents.z * _floor.localScale.z;
                Zextents = _floorMeshFilter.mesh.bounds.extents.x * _floor.localScale.x;
            }
        }
    }

    /// <summary>
    /// Only edges that start at this room are stored, so each triangle side lands only in its
    /// origin room's list.
    /// </summary>
    public void AddEdge(Edge e)
    {
        if (e.Origin != this)
        {
            return;
        }

        Edges.Add(e);
    }

    /// <summary>
    /// The clear check runs before the doors are handled, so a room already emptied stays open and
    /// only has its paths switched on.
    /// </summary>
    public void PlayerArrival()
    {
        Singleton<PlayerTransitionVFX>.Instance.EndTransitionVFX();

        Singleton<LevelLoader>.Instance.EvaluateRoomsActivation(this);

        LevelGenerator.CurrentRoom = this;
        GameplayManager.IsTransiting = false;

        NormedorSpellManager.HasToResetTimer = true;

        if (IsBossRoom)
        {
            HandleOnArriveAchievements();
        }

        VerifyIfRoomIsClear();

        if (!_isCleared)
        {
            _roomIsClosed = true;

            if (Singleton<MapUI>.Instance != null)
            {
                Singleton<MapUI>.Instance.OnBattleBegin();
            }
            HandleRankManagement();
            ToggleRoomPaths(false);

            Singleton<MusicManager>.Instance.ActivateBattleMusic();

            if (IsFinalLevelRoom)
            {
                Singleton<MusicManager>.Instance.SetFinalRoomMusic();
            }

            for (int i = 0; i < _exits.Count; i++)
            {
                _exits[i].GetComponent<Door>().CloseDoor();
            }
        }
        else
        {
            ToggleRoomPaths(true);
        }

        if (_spawnsManager != null)
        {
            _spawnsManager.Setup();
        }

        // While a tutorial manager exists, arriving in a room does not reveal it on the map.
        if (Singleton<TutorialManager>.Instance == null)
        {
            ActivateThisRoomOnMap();
        }
    }

    private void HandleRankManagement()
    {
        // Inactive children are searched too, but only active ones are kept, and when several are
        // active the last one found wins.
        MobRankManager[] childRanks = GetComponentsInChildren<MobRankManager>(true);

        for (int i = 0; i < childRanks.Length; i++)
        {
            if (childRanks[i].gameObject.activeSelf)
            {
                _mobRankManager = childRanks[i];
            }
        }
        
        ToggleRankHandler(true);
    }

    /// <summary>
    /// The flag makes the map reveal happen only once per room.
    /// </summary>
    public void ActivateThisRoomOnMap()
    {
        if (!_isRevealed)
        {
            _isRevealed = true;
            Singleton<MapUI>.Instance.ActivateUIroom(name);
        }
    }

    private void ToggleRankHandler(bool state)
    {
        if (_mobRankManager == null)
        {
            return;
        }

        if (state)
        {
            _mobRankManager.Begin();
            Singleton<RankHandler>.Instance.SetupInitialRank();
        }
        else
        {
            _mobRankManager.End();
            Singleton<RankHandler>.Instance.DisableRank();
        }
    }

    /// <summary>
    /// Clearing is polled every frame while a battle is on, and always in a boss room.
    /// </summary>
    private void Update()
    {
        if (_roomIsClosed || IsBossRoom)
        {
            VerifyIfRoomIsClear();
        }
    }

    /// <summary>
    /// Deactivated enemies are dropped from the list; once it is empty the room is cleared and
    /// RoomInitializer's list is emptied as well.
    /// </summary>
    private void VerifyIfRoomIsClear()
    {
        for (int i = 0; i < Enemies.Count; i++)
        {
            if (!Enemies[i].activeSelf)
            {
                Enemies.Remove(Enemies[i]);
            }
        }
        
        if (Enemies.Count <= 0)
        {
            // An empty list before any enemy was ever seen does not clear a boss room.
            if (IsBossRoom && !RoomInitiated)
            {
                return;
            }

            Enemies.Clear();
            RoomCleared();
            _roomInitializer._enemies.Clear();
        }
        else
        {
            RoomInitiated = true;
        }
    }

    /// <summary>
    /// Compares references, so only this exact object is removed from the list.
    /// </summary>
    public void ForceRemoveFromEnemiesList(GameObject go)
    {
        for (int i = 0; i < Enemies.Count; i++)
        {
            if (Enemies[i] == go)
            {
                Enemies.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// The _isCleared guard makes the body run once, since in a boss room Update keeps calling the
    /// clear check after the list has emptied.
    /// </summary>
    public void RoomCleared()
    {
        if (_isCleared)
        {
            return;
        }

        ToggleRankHandler(false);
        _isCleared = true;
        Singleton<MapUI>.Instance.OnBattleEnd();
        _roomIsClosed = false;

        Singleton<MusicManager>.Instance.ActivateCalmMusic();

        ToggleRoomPaths(true);

        _roomInitializer._roomIsClear = true;

        for (int i = 0; i < _exits.Count; i++)
        {
            _exits[i].GetComponent<Door>().OpenDoor();
        }

        if (_spawnsManager != null)
        {
            _spawnsManager.RoomClear();
        }

        // Only the final room of a level turns on the way onward and switches back to the default
        // music.
        if (IsFinalLevelRoom)
        {
            Singleton<MusicManager>.Instance.SetDefaultMusic();

            HandleOnClearedAchievements();
            
            if (NextLevelPortal != null)
            {
                NextLevelPortal.SetActive(true);
            }

            if (CurrentLevelPortal != null)
            {
                CurrentLevelPortal.GetComponent<Portal>().TogglePortal(true);
            }
        }

        if (_spawnsManager != null)
        {
            _spawnsManager.RoomClear();
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.RoomClear);
        }
    }

    /// <summary>
    /// The level three achievements fire when the player arrives at a boss room; the Initialized
    /// check stops any event when SteamManager is not ready.
    /// </summary>
    private void HandleOnArriveAchievements()
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (!SteamManager.Initialized)
        {
            return;
        }

        if (LevelLoader.CurrentLevel == 3)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CompleteLevelThree);

            if (Singleton<RankHandler>.Instance.OnlyRankS)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.LevelThreeRankS);
            }
        }
    }

    /// <summary>
    /// The level one and two achievements fire when the final room is cleared, and only when
    /// LevelLoader.CheckNormalRoomsRevealed returns true.
    /// </summary>
    private void HandleOnClearedAchievements()
    {
        if (!Singleton<LevelLoader>.Instance.CheckNormalRoomsRevealed())
        {
            return;
        }

        if (LevelLoader.CurrentLevel == 1)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CompleteLevelOne);

            if (Singleton<RankHandler>.Instance.OnlyRankS)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.LevelOneRankS);
            }
        }
        else if (LevelLoader.CurrentLevel == 2)
        {
            Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.CompleteLevelTwo);

            if (Singleton<RankHandler>.Instance.OnlyRankS)
            {
                Singleton<EventsManager>.Instance.TriggerEvent(AchievementType.LevelTwoRankS);
            }
        }
    }

    /// <summary>
    /// Switches every path on every edge attached to any of this room's doors.
    /// </summary>
    public void ToggleRoomPaths(bool state)
    {
        for (int i = 0; i < _exits.Count; i++)
        {
            Door d = _exits[i].GetComponent<Door>();
            for (int j = 0; j < d.ConnectedEdges.Count; j++)
            {
                d.ConnectedEdges[j].Path.TogglePath(state);
            }
        }
    }

    /// <summary>
    /// Calling it again with the current state does nothing, so content is not spawned or returned
    /// twice.
    /// </summary>
    public void ToggleRoom(bool state)
    {
        if (_isActive != state)
        {
            _isActive = state;

            _roomInitializer.Setup(state);
        }
    }
}
