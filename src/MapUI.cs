/*
 * Builds and runs the in-game map. GenerateMapUI scans the scene for rooms, doors and door
 * connections and turns each one into a UI object inside MapContainer, placed at its world x/z. It
 * keeps parallel arrays, so an index into the scene objects is also an index into the UI objects.
 * Rooms, doors and paths start hidden unless ShowAllMap is set, and ActivateUIroom and
 * ActivateUIpaths reveal them later. Each frame, Update switches MapContainer between a small
 * minimap that pans with the player icon and a full map shown while the Map button is held.
 * OnBattleBegin and OnBattleEnd hide and restore the map and block the button in between.
 */
using System.Collections;                      // Required  for coroutines.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapUI : Singleton<MapUI>
{
    /// <summary>
    /// Each icon is a child of its room object, so destroying rooms on a rebuild also removes the
    /// icons. The list is then cleared, and it is read only by ReorderUI.
    /// </summary>
    private List<GameObject> _allRoomIcons = new List<GameObject>();            // Stores the icons on the rooms.

    // Masken
    public GameObject MapContainer;                     // Container with all the other game objects in the map.
    /// <summary>
    /// Cached in Awake. Update moves and rescales it to switch between the minimap and the full
    /// map.
    /// </summary>
    private RectTransform _mapContainerTransform;       // Rect transform of the container.
    public RectTransform MapMask;                       // Mask of the beautiful map.
    public RectTransform MinimapMask;                   // Mask of the shitty minimap.
    /// <summary>
    /// Set by OnBattleBegin and cleared by OnBattleEnd. While it is true, Update ignores the Map
    /// button.
    /// </summary>
    private bool _onBattle;
    /// <summary>
    /// True only while the Map button is held. While true, it stops the minimap pan from pulling
    /// the container off MapMask.
    /// </summary>
    private bool _isShowingMap;
    public GameObject TutorialContainer;                // This is just to close and open the bigMaP
    /// <summary>
    /// When true, GenerateMapUI leaves every room, door and path visible instead of hiding them
    /// until they are revealed.
    /// </summary>
    public bool ShowAllMap;

    // Prefabs para los cuartitos.
    public GameObject RoomPrefab;    // The one you see :|
    public GameObject DoorPrefab;
    public float PathsOffset = 1f;

    // Dat Info
    public float sizeScale;
    /// <summary>
    /// Built from each room's extents and world x/z. Index i matches _allRoomsManagers[i] and
    /// _mapRooms[i].
    /// </summary>
    private MapRoom[] _mapRoomsData;
    private GameObject[] _mapRooms;

    public float pathSizeScale;
    public float pathWidthScale;
    /// <summary>
    /// One entry per door connection. Index i matches _mapPaths[i], which ActivateUIpaths relies
    /// on.
    /// </summary>
    private MapPath[] _mapPathsData;
    private GameObject[] _mapPaths;

    private MapDoor[] _mapDoorsData;
    /// <summary>
    /// Index i matches _allDoors[i], and GetDoorByID uses this to map a door ID to its UI object.
    /// </summary>
    private GameObject[] _mapDoors;

    private TransitionPath[] _allEdgeParts;
    private RoomManager[] _allRoomsManagers;
    private Door[] _allDoors;
    /// <summary>
    /// Set at the end of GenerateMapUI. Once true, each Generate method destroys the previous UI
    /// objects before it rebuilds them.
    /// </summary>
    private bool _isInitialized;

    // Icons
    [Header("Icons")]
    public GameObject PlayerIcon;                     // Player's Icon on Minimap.
    private RectTransform _playerIconTransform;
    private Vector3 _playerIconInitialPosition;

    // UI stuff.
    private Image _fadeScreen;

    private GameObject _background;

    /// <summary>
    /// Starts in minimap mode: the container sits on the minimap mask at scale 0.6, the same scale
    /// Update restores when the Map button is released.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        PlayerIcon.transform.localScale = Vector3.one * 0.7f;
        _playerIconTransform = PlayerIcon.GetComponent<RectTransform>();
        _playerIconInitialPosition = _playerIconTransform.position;

        // Needs a scene object named FadeScreen with an Image. Its alpha is the dimming drawn
        // behind the full map.
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();

        MapContainer.GetComponent<RectTransform>().position = MinimapMask.gameObject.GetComponent<RectTransform>().position;

        _mapContainerTransform = MapContainer.GetComponent<RectTransform>();
        _mapContainerTransform.localScale = Vector3.one * 0.6f;

        TutorialContainer.SetActive(false);
    }

    /// <summary>
    /// Hides the container, clears the dimming and raises OnHideMap without changing either mask.
    /// </summary>
    private void ForceScreenDeactivation()
    {
        MapContainer.SetActive(false);
        _fadeScreen.color = new Color(0, 0, 0, 0.0f);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnHideMap);
    }

    private void Update()
    {
        // Do not update if paused.
        if (PauseUI.IsPaused) return;

        // The icon is tracked only while the container is active, so it does not move during
        // battle. Because a pause returns early, Map presses and releases made while paused are
        // not seen.
        if (MapContainer.activeSelf)
        {
            UpdatePlayerIconPosition();
        }

        // Showing map.
        if (Luminosity.IO.InputManager.GetButtonDown("Map", Luminosity.IO.PlayerID.One) && !_onBattle)
        {
            // The full map stays up only while the button is held: ButtonDown opens it here and
            // ButtonUp below closes it.
            _isShowingMap = true;

            MapMask.gameObject.SetActive(true);
            MinimapMask.gameObject.SetActive(false);

            // In full-map mode the container moves onto MapMask at scale 1 and the screen is
            // dimmed to alpha 0.5.
            _mapContainerTransform.anchoredPosition = MapMask.anchoredPosition;
            _mapContainerTransform.transform.localScale = Vector3.one;
            TutorialContainer.SetActive(true);

            _fadeScreen.color = new Color(0, 0, 0, 0.5f);

            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnShowMap);

        }

        if (Luminosity.IO.InputManager.GetButtonUp("Map", Luminosity.IO.PlayerID.One) && !_onBattle)
        {
            _isShowingMap = false;

            MapMask.gameObject.SetActive(false);
            MinimapMask.gameObject.SetActive(true);

            // Back to minimap mode: scale 0.6 and no dimming.
            _mapContainerTransform.anchoredPosition = MinimapMask.anchoredPosition;
            _mapContainerTransform.transform.localScale = Vector3.one * 0.6f;
            TutorialContainer.SetActive(false);

            _fadeScreen.color = new Color(0, 0, 0, 0f);

            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnHideMap);
        }

        // The minimap pans opposite to the player at half rate. For example, an icon at (40, -20)
        // with the mask at (100, 100) puts the container at (80, 110).
        if (MinimapMask.gameObject.activeSelf && !_isShowingMap)
        {
            _mapContainerTransform.anchoredPosition =
                (-_playerIconTransform.anchoredPosition / 2f) + MinimapMask.anchoredPosition;
        }
    }

    /// <summary>
    /// Constructs every attached UI component on this GameObject.
    /// </summary>
    public void GenerateMapUI()
    {
        // Generate all UI rooms, paths and borders based on Data previously filled.
        GenerateUIrooms();
        // Doors must exist before paths, because GenerateUIpaths reads _allDoors and finds door UI
        // objects through GetDoorByID.
        GenerateUIdoors();
        GenerateUIpaths();
        GenerateUIBackground();
        ReorderUI();

        // Deactivate everything.
        if (!ShowAllMap)
        {
            DeactivateAllUIrooms();
            DeactivateAllUIdoors();

            DeactivateAllUIpaths();
        }

        // The starting room is revealed through its RoomManager right after everything else has
        // been hidden.
        LevelGenerator.InitialRoom.GetComponent<RoomManager>().ActivateThisRoomOnMap();

        // The minimap, container and player icon appear only after a 0.2 s delay.
        StartCoroutine(DelayedActivateMap());

        _isInitialized = true;
    }

    IEnumerator DelayedActivateMap()
    {
        yield return new WaitForSeconds(0.2f);
        MinimapMask.gameObject.SetActive(true);
        MapContainer.SetActive(true);
        PlayerIcon.SetActive(true);
    }

    private void ReorderUI()
    {
        // In a Unity UI hierarchy, later siblings draw on top. This puts paths over rooms, doors
        // over paths and the player icon over everything. Room icons are children of their rooms,
        // so moving them only orders them within their own room.
        for (int i = 0; i < _mapRooms.Length; i++)
        {
            _mapRooms[i].transform.SetAsLastSibling();
        }

        for (int i = 0; i < _mapPaths.Length; i++)
        {
            _mapPaths[i].transform.SetAsLastSibling();
        }

        for (int i = 0; i < _mapDoors.Length; i++)
        {
            _mapDoors[i].transform.SetAsLastSibling();
        }

        for (int i = 0; i < _allRoomIcons.Count; i++)
        {
            _allRoomIcons[i].transform.SetAsLastSibling();
        }

        PlayerIcon.transform.SetAsLastSibling();
    }

    private void GenerateUIBackground()
    {
    }
    
    /// <summary>
    /// Correctly constructs all the paths that connect rooms in the map.
    /// </summary>
    private void GenerateUIpaths()
    {
        if (_isInitialized)
        {
            for (int i = 0; i < _mapPaths.Length; i++)
            {
                Destroy(_mapPaths[i]);
            }
        }

        _allEdgeParts = FindObjectsOfType<TransitionPath>();

        // Two passes are made. The first sums every door's connection count to size the arrays;
        // for example, doors with 2, 1 and 0 connections give 3 paths.
        int pathsCount = 0;

        // Calculamos la cantidad de caminos.
        for (int i = 0; i < _allDoors.Length; i++)
        {
            for (int j = 0; j < _allDoors[i].GetDoorConnections().Count; j++)
            {
                pathsCount++;
            }
        }

        _mapPathsData = new MapPath[pathsCount];
        _mapPaths = new GameObject[pathsCount];

        int pathCounter = 0;

        // Rellenamos la data.
        for (int i = 0; i < _allDoors.Length; i++)
        {
            for (int j = 0; j < _allDoors[i].GetDoorConnections().Count; j++)
            {
                // Endpoints come from the door UI objects, so GenerateUIdoors must have run first.
                // A connected door with no UI object makes GetDoorByID return null, and the
                // GetComponent call on it then throws.
                RectTransform ownDoor = GetDoorByID(_allDoors[i].DoorID).GetComponent<RectTransform>();
                RectTransform targetDoor = GetDoorByID(_allDoors[i].GetDoorConnections()[j].GetComponent<Door>().DoorID).
                    GetComponent<RectTransform>();
                Vector2 position = Vector3.Lerp(ownDoor.anchoredPosition, targetDoor.anchoredPosition, 0.5f);

                float lenght = Vector2.Distance(ownDoor.anchoredPosition, targetDoor.anchoredPosition);

                // The path sits at the midpoint with half the door-to-door distance as its length.
                // Doors at (0,0) and (10,0) give position (5,0) and length 5.
                lenght /= 2;

                // Determinar la rotación.
                bool ownDoorIsInPositiveSide = false;
                // True only when the own door is strictly left of the target. Equal x values give
                // false.
                if (ownDoor.anchoredPosition.x < targetDoor.anchoredPosition.x)
                {
                    ownDoorIsInPositiveSide = true;
                }
                else
                {
                    ownDoorIsInPositiveSide = false;
                }

                // Escribimos la data nomás.
                _mapPathsData[pathCounter] =
                    new MapPath(new Vector2(lenght, 1), new Vector2(position.x, position.y), targetDoor, ownDoorIsInPositiveSide, _allDoors[i].DoorID, _allDoors[i].GetDoorConnections()[j].GetComponent<Door>().DoorID);

                pathCounter++;
            }
        }

        for (int i = 0; i < _mapPathsData.Length; i++)
        {
            // Paths reuse RoomPrefab, stretched by the stored scales times pathWidthScale and
            // pathSizeScale.
            _mapPaths[i] = Instantiate(RoomPrefab, Vector3.zero, Quaternion.identity);
            _mapPaths[i].transform.SetParent(MapContainer.transform, false);

            Vector3 scale = new Vector3(_mapPathsData[i].xScale, _mapPathsData[i].zScale);
            scale.x *= pathWidthScale;
            scale.y *= pathSizeScale;
            _mapPaths[i].transform.localScale = scale;

            RectTransform holderRT = _mapPaths[i].GetComponent<RectTransform>();
            holderRT.anchoredPosition = new Vector3(_mapPathsData[i].xPos, _mapPathsData[i].zPos, 0);

            // LookAt turns the path toward the target door. Only the resulting x angle is kept: it
            // is moved onto z, with y fixed at 180, and the sign comes from the stored goesUP
            // flag, so the path lies flat in the UI plane.
            holderRT.LookAt(_mapPathsData[i].targetDoor);

            Vector3 temp = new Vector3();
            temp.x = 0;
            temp.y = 180;
            temp.z = _mapPathsData[i].goesUP ? Mathf.Abs(holderRT.eulerAngles.x) : -Mathf.Abs(holderRT.eulerAngles.x);

            holderRT.eulerAngles = temp;

            // Colors.
            _mapPaths[i].GetComponentInChildren<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b,
                _mapPaths[i].GetComponentInChildren<Image>().color.a);

            _mapPaths[i].name = "UI Path";
        }
    }

    /// <summary>
    /// Looks for and constructs all the rooms in the map and displayes them properly.
    /// </summary>
    private void GenerateUIrooms()
    {
        // On a rebuild, the old room objects are destroyed and the icon list is emptied.
        if (_isInitialized)
        {
            for (int i = 0; i < _mapRooms.Length; i++)
            {
                Destroy(_mapRooms[i]);
            }
            _allRoomIcons.Clear();
        }

        // The order of this array defines the index match that ActivateUIroom relies on.
        _allRoomsManagers = FindObjectsOfType<RoomManager>();

        _mapRoomsData = new MapRoom[_allRoomsManagers.Length];
        _mapRooms = new GameObject[_allRoomsManagers.Length];

        for (int i = 0; i < _allRoomsManagers.Length; i++)
        {
            _mapRoomsData[i] = new MapRoom(new Vector2(_allRoomsManagers[i].Xextents, _allRoomsManagers[i].Zextents),
                new Vector2(_allRoomsManagers[i].transform.position.x, _allRoomsManagers[i].transform.position.z),
                0,
                _allRoomsManagers[i].UIicon);
        }

        // ---------------------------------------------------------
        for (int i = 0; i < _mapRoomsData.Length; i++)
        {
            // World x/z map straight to anchored x/y. Room size is its extents times sizeScale.
            _mapRooms[i] = Instantiate(RoomPrefab, Vector3.zero, Quaternion.identity);
            _mapRooms[i].transform.SetParent(MapContainer.transform, false);
            _mapRooms[i].transform.localScale = new Vector3(
                _mapRoomsData[i].xScale * sizeScale,
                _mapRoomsData[i].zScale * sizeScale
                );
            _mapRooms[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(_mapRoomsData[i].xPos, _mapRoomsData[i].zPos, 0);
            _mapRooms[i].name = "UI Room";

            //Icons
            if (_mapRoomsData[i].Icon != null)
            {
                // The icon is centred on its room at local scale 1.5 and recorded so ReorderUI can
                // order it.
                GameObject icon = Instantiate(_mapRoomsData[i].Icon, Vector3.zero, Quaternion.identity);
                RectTransform iconRT = icon.GetComponent<RectTransform>();
                RectTransform roomRT = _mapRooms[i].GetComponent<RectTransform>();
                icon.transform.SetParent(roomRT, false);
                icon.transform.localScale = Vector3.one * 1.5f;
                iconRT.anchoredPosition = Vector3.zero;
                _allRoomIcons.Add(icon);
            }

        }
    }

    private void GenerateUIdoors()
    {
        if (_isInitialized)
        {
            for (int i = 0; i < _mapDoors.Length; i++)
            {
                Destroy(_mapDoors[i]);
            }
        }

        // The order of this array is the index match GetDoorByID relies on.
        _allDoors = FindObjectsOfType<Door>();

        _mapDoorsData = new MapDoor[_allDoors.Length];
        _mapDoors = new GameObject[_allDoors.Length];

        for (int i = 0; i < _allDoors.Length; i++)
        {
            _mapDoorsData[i] = new MapDoor(new Vector2(3f, 3f),
                new Vector2(_allDoors[i].transform.position.x, _allDoors[i].transform.position.z)
                );
        }

        // ---------------------------------------------------------

        for (int i = 0; i < _mapDoorsData.Length; i++)
        {
            // Each door has a fixed 3x3 base size scaled by the path scales; for example,
            // pathWidthScale 2 and pathSizeScale 1 give 6 by 3.
            _mapDoors[i] = Instantiate(DoorPrefab, Vector3.zero, Quaternion.identity);
            _mapDoors[i].transform.SetParent(MapContainer.transform, false);


            Vector3 scale = new Vector3(_mapDoorsData[i].xScale, _mapDoorsData[i].zScale);
            scale.x *= pathWidthScale;
            scale.y *= pathSizeScale;
            _mapDoors[i].transform.localScale = scale;

            _mapDoors[i].GetComponent<RectTransform>().anchoredPosition = new Vector3(_mapDoorsData[i].xPos, _mapDoorsData[i].zPos, 0);

            // Colors.
            _mapDoors[i].GetComponent<Image>().color = new Color(Color.blue.r, Color.blue.g, Color.blue.b,
                _mapDoors[i].GetComponentInChildren<Image>().color.a);

            _mapDoors[i].name = "UI Doors";
        }
    }

    /// <summary>
    /// Copies the player's world x/z 1:1 into the anchored position, the same mapping rooms use, so
    /// the icon sits over the player's room. Moving it last each frame keeps it above everything
    /// drawn in the container.
    /// </summary>
    public void UpdatePlayerIconPosition()
    {
        // Player's Icon position on map.
        RectTransform playerIconRT = PlayerIcon.GetComponent<RectTransform>();

        Vector2 playerIconPos = Vector2.one;

        playerIconPos.x = InputHandler.Instance.transform.position.x;
        playerIconPos.y = InputHandler.Instance.transform.position.z;

        _playerIconTransform.anchoredPosition = playerIconPos;

        _playerIconTransform.SetAsLastSibling();
    }

    private void DeactivateAllUIpaths()
    {
        for (int i = 0; i < _mapPaths.Length; i++)
        {
            _mapPaths[i].SetActive(false);
        }
    }
    
    private void DeactivateAllUIrooms()
    {
        for (int i = 0; i < _mapRooms.Length; i++)
        {
            _mapRooms[i].SetActive(false);
        }
    }

    private void DeactivateAllUIdoors()
    {
        for (int i = 0; i < _mapDoors.Length; i++)
        {
            _mapDoors[i].SetActive(false);
        }
    }

    /// <summary>
    /// Reveals every path with either owner door equal to doorID and skips entries without IDs. It
    /// only shows paths and never hides them.
    /// </summary>
    public void ActivateUIpaths(int doorID)
    {
        for (int i = 0; i < _mapPathsData.Length; i++)
        {
            if (_mapPathsData[i].OwnerDoorsIDs == null)
            {
                continue;
            }

            if (_mapPathsData[i].OwnerDoorsIDs[0] == doorID ||
                _mapPathsData[i].OwnerDoorsIDs[1] == doorID)
            {
                _mapPaths[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Matches rooms by GameObject name, so every room with that name is shown along with its
    /// doors. A name with no match does nothing.
    /// </summary>
    public void ActivateUIroom(string roomName)
    {
        for (int i = 0; i < _allRoomsManagers.Length; i++)
        {
            if (_allRoomsManagers[i].name == roomName)
            {
                _mapRooms[i].SetActive(true);
                ActivateUIdoors(_allRoomsManagers[i]);
            }
        }
    }

    /// <summary>
    /// Only exits whose GameObject is active are shown. Door IDs with no UI object are ignored.
    /// </summary>
    private void ActivateUIdoors(RoomManager roomManager)
    {
        for (int i = 0; i < roomManager.Exits.Count; i++)
        {
            if (roomManager.Exits[i].activeSelf)
            {
                int doorID = roomManager.Exits[i].GetComponent<Door>().DoorID;
                GameObject targetDoor = GetDoorByID(doorID);

                if (targetDoor != null)
                {
                    targetDoor.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Linear search that returns the UI object at the index of the first door with this ID, or
    /// null if there is none. It needs GenerateUIdoors to have filled both arrays.
    /// </summary>
    private GameObject GetDoorByID(int doorID)
    {
        for (int i = 0; i < _allDoors.Length; i++)
        {
            if (_allDoors[i].DoorID == doorID)
            {
                return _mapDoors[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Hides every map element and blocks the Map button. It also clears the dimming and raises
    /// OnHideMap, so a full map that is open when battle starts closes.
    /// </summary>
    public void OnBattleBegin()
    {
        _isShowingMap = false;
        _onBattle = true;

        MapMask.gameObject.SetActive(false);
        MinimapMask.gameObject.SetActive(false);
        MapContainer.SetActive(false);

        // Uses the world position of the minimap mask, as Awake does, rather than its anchored
        // position.
        MapContainer.GetComponent<RectTransform>().position = MinimapMask.gameObject.GetComponent<RectTransform>().position;
        TutorialContainer.SetActive(false);

        _fadeScreen.color = new Color(0, 0, 0, 0.0f);

        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.OnHideMap);
    }

    /// <summary>
    /// Restores minimap mode: the container is active at scale 0.6, and the Map button works again.
    /// The minimap pan in Update takes over on the next frame.
    /// </summary>
    public void OnBattleEnd()
    {
        _isShowingMap = false;
        _onBattle = false;

        MapMask.gameObject.SetActive(false);
        MinimapMask.gameObject.SetActive(true);
        MapContainer.SetActive(true);

        MapContainer.GetComponent<RectTransform>().position = MinimapMask.gameObject.GetComponent<RectTransform>().position;
        MapContainer.transform.localScale = Vector3.one * 0.6f;
    }
}
