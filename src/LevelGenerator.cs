/*
 * Builds each level as a graph of rooms. Start launches the Generate coroutine, which places rooms
 * at random non-overlapping spots, triangulates them, reduces the edges to a minimum spanning
 * tree, adds a few extra loop edges and then checks the layout. Each check (connectivity, doors
 * with more than two connections, corridors crossing other geometry) calls ReloadLevel when it
 * fails, and that restarts Generate from scratch. The room lists, edge lists and placement limits
 * are shared state that each pass clears or resets. When every check passes, a path ornament is
 * built for each edge, gameplay and the level loader start, and the black screen fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Steamworks;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// When true, the per-level and special room lists are replaced by 15 rooms drawn from
    /// SpecificLevels with a very high repetition cap.
    /// </summary>
    public bool ForceSpecificLevels;
    public List<NodeStaticData> SpecificLevels;
    public List<NodeStaticData> InitialRoomData;
    public List<NodeStaticData> ItemCraftRoom;    
    public List<NodeStaticData> KeyZRoom;  
    public List<NodeStaticData> KeyDRoom;   
    public List<NodeStaticData> KeyRRoom;

    [Header("Level One")]
    public List<NodeStaticData> LevelOne_EasyRooms;
    public List<NodeStaticData> LevelOne_MediumRooms;
    public List<NodeStaticData> LevelOne_HardRooms;    
    public List<NodeStaticData> LevelOne_FinalLevelRoom;

    [Header("Level Two")]
    public List<NodeStaticData> LevelTwo_EasyRooms;
    public List<NodeStaticData> LevelTwo_MediumRooms;
    public List<NodeStaticData> LevelTwo_HardRooms;
    public List<NodeStaticData> LevelTwo_FinalLevelRoom;

    [Header("Level Three")]
    public List<NodeStaticData> LevelThree_EasyRooms;
    public List<NodeStaticData> LevelThree_MediumRooms;
    public List<NodeStaticData> LevelThree_HardRooms;

    [Header("Boss Rooms")]
    public List<NodeStaticData> BossRooms;

    [Header("Other Rooms")]
    public List<NodeStaticData> PortalRoom;
    public List<NodeStaticData> NormedorPortalRoom;
    public List<NodeStaticData> NormedorCauldronRoom;

    /// <summary>
    /// Room placed far from the graph at (-1000, 0, 1000) as the level's ending. It is kept in
    /// _specificRooms, so it takes no part in triangulation or overlap checks.
    /// </summary>
    public static RoomManager FinalRoomManager;

    /// <summary>
    /// Offset is extra clearance required between padded room bounds in CheckIfOverlaps. Xlimit and
    /// Zlimit are the half-widths of the random placement area. They are reset to 0 for each
    /// GenerateRooms call and widened when placement keeps failing.
    /// </summary>
    public float Offset;
    public float Xlimit;
    public float Zlimit;

    /// <summary>
    /// _allRooms holds every room that joins the graph, in creation order. _specificRooms holds
    /// rooms placed at fixed positions outside it. Both are destroyed and cleared at the start of
    /// every generation pass.
    /// </summary>
    private List<RoomManager> _allRooms = new List<RoomManager>();   
    private List<RoomManager> _specificRooms = new List<RoomManager>();
    private List<GameObject> _allRoomsObjects = new List<GameObject>();
    
    [Range(3, 50)]
    public int NumberOfNormalRooms;
    [Range(0, 50)]
    public int NumberOfSpecialRooms;

    /// <summary>
    /// _finalMSTedges first holds the full triangulated graph, then the spanning tree, then the
    /// tree plus loop edges. _loopEdges are the candidates supplied by KruskalMST for those extra
    /// loops.
    /// </summary>
    private List<Edge> _initialEdges = new List<Edge>();
    private List<Edge> _finalMSTedges = new List<Edge>();
    private List<Edge> _loopEdges = new List<Edge>();

    bool _drawInitialEdges;

    [Range(0, 50)]
    public int LoopsCount;

    Coroutine _generateCoroutine;

    public static GameObject InitialRoom { get { return _initialRoom; } }

    private static GameObject _initialRoom;

    public static RoomManager CurrentRoom;
    Image _fadeScreen;

    private bool _alreadySetupEdges = false;
    private bool _alreadyGeneratedMST = false;

    

    /// <summary>
    /// Clears the static ornament list, which survives scene reloads, and starts generation.
    /// Generate runs synchronously up to its first yield, so _generateCoroutine is assigned before
    /// any check can call ReloadLevel. The screen is set to opaque black here, and FadeIn uncovers
    /// it only after generation succeeds.
    /// </summary>
    void Start()
    {
        _allPathOrnaments.Clear();
        _generateCoroutine = StartCoroutine(Generate());
        _fadeScreen = GameObject.Find("FadeScreen").GetComponent<Image>();
        _fadeScreen.color = Color.black;
        InventoryManager.Instance.gameObject.SetActive(false);

    }

    /// <summary>
    /// After a one-second pause, alpha drops by 10 per second, so a fully black screen clears in
    /// about a tenth of a second. The inventory is re-enabled only once the fade ends.
    /// </summary>
    private IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(1f);
        float alpha = _fadeScreen.color.a;
        while (alpha > 0)
        {
            alpha -= Time.deltaTime * 10;
            _fadeScreen.color = new Color(0, 0, 0, alpha);
            yield return null;
        }
        
            InventoryManager.Instance.gameObject.SetActive(true);
        
    }

    /// <summary>
    /// Passes the edge lists to the triangulation helper every frame so it can draw them.
    /// </summary>
    void Update()
    {
        SimpleTriangulation.Instance.DrawEdges(_finalMSTedges, _initialEdges, _drawInitialEdges);
    }

    /// <summary>
    /// A failing check has already started a new Generate through ReloadLevel, so yield break only
    /// ends this run. The yield after triangulation lets a frame pass, by which time Unity has
    /// carried out the deferred Destroy calls on the previous attempt's rooms.
    /// </summary>
    IEnumerator Generate()
    {
        GenerateTriangulatedGraph();
        yield return null;
        UIManager.Instance.SetLoadingText(true);
        GenerateMST();
        if (!CheckDisconnectedRooms())
            yield break;

        GenerateRandomLoop(LoopsCount);
        SimpleTriangulation.Instance.SetupEdges(_finalMSTedges, _initialEdges, _drawInitialEdges);

        // The triple-edge and corridor checks run after loops are added, so they cover the extra
        // edges too.
        if (CheckTripleEdge())
        {
            yield break;
        }

        if (CheckPathCollider())
        {
            yield break;
        }

        // Ornaments are created only for a layout that passed every check.
        GenerateOrnaments();

        yield return null;        
        GameplayManager.Instance.OnGameBegin();
        LevelLoader.Instance.Initialize();
        StartCoroutine(FadeIn());
        UIManager.Instance.SetLoadingText(false);
    }

    /// <summary>
    /// A door connected to more than two others rejects the whole layout and restarts generation.
    /// </summary>
    private bool CheckTripleEdge()
    {
        foreach (Edge e in _finalMSTedges)
        {
            if (e.DestinyDoor.GetComponent<Door>().DoorsConnected.Count > 2 || e.OriginDoor.GetComponent<Door>().DoorsConnected.Count > 2)
            {
                Debug.Log("Regera por triple edge");
                ReloadLevel();
                return true;
            }
        }
        return false;        
    }

    /// <summary>
    /// Stops the running generation and starts a fresh one. The new run begins by destroying every
    /// room of the previous attempt and clearing the edge lists.
    /// </summary>
    public void ReloadLevel()
    {
        StopCoroutine(_generateCoroutine);        
        _generateCoroutine = StartCoroutine(Generate());
    }

    private bool CheckDisconnectedRooms()
    {
        // A spanning tree over n rooms has n - 1 edges. Example: 15 rooms and 13 edges give 15 -
        // 13 = 2 > 1, so some room is unreachable and the level is regenerated; 14 edges give 1
        // and pass.
        if (_allRooms.Count - _finalMSTedges.Count > 1)
        {
            ReloadLevel();
            return false;
        }
        return true;
    }

    /// <summary>
    /// Adds up to loopsCount distinct edges from _loopEdges to the final edge set. A repeated draw
    /// still uses up an attempt, and the loop stops after NumberOfNormalRooms + 1 attempts, so
    /// fewer loops may be added. Example: loopsCount 3, NumberOfNormalRooms 3, draws A, A, B, A
    /// yield only A and B. With no candidates nothing changes.
    /// </summary>
    private void GenerateRandomLoop(int loopsCount)
    {
        List<Edge> newEdges = new List<Edge>();

        if (_loopEdges.Count == 0)
            return;

        int whileCount = 0;
        int realLoopsCount = 0;
        
        while (realLoopsCount < loopsCount)
        {            
            if (whileCount > NumberOfNormalRooms)
                break;
            
            whileCount++;
            int randomIndex = Random.Range(0, _loopEdges.Count);
            if (!newEdges.Contains(_loopEdges[randomIndex]))
            {
                newEdges.Add(_loopEdges[randomIndex]);                
                realLoopsCount++;
            }            
        }

        foreach (Edge e in newEdges)
        {
            _finalMSTedges.Add(e);
        }
    }

    private bool CheckPathCollider()
    {
        foreach (Edge e in _finalMSTedges)
        {
            if (CheckEdgeCollision(e))
            {
                ReloadLevel();
                return true;
            }
        }
        return false;
    }       

    /// <summary>
    /// Casts a ray toward the destination door, starting one unit above the origin door and
    /// covering the gap between them, against the RoomBorder and Environment layers. Hits whose
    /// parent has the name of either end room are ignored. Anything else, such as another room's
    /// border or environment geometry, blocks the edge.
    /// </summary>
    private bool CheckEdgeCollision(Edge e)
    {
        float distance = Vector3.Distance(e.OriginDoor.transform.position, e.DestinyDoor.transform.position);
        Vector3 direction = e.DestinyDoor.transform.position - e.OriginDoor.transform.position;
        RaycastHit[] hits = Physics.RaycastAll(e.OriginDoor.transform.position + Vector3.up, direction, distance, 1 << LayerMask.NameToLayer("RoomBorder") | 1 << LayerMask.NameToLayer("Environment"));

        foreach (RaycastHit hit in hits)
        {            
            if (hit.transform.parent.name != e.Origin.name && hit.transform.parent.name != e.Destiny.name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each pass starts by destroying and forgetting every room of the previous attempt. The
    /// initial room is placed first, with a 20-unit margin and at most one copy. Because _allRooms
    /// was just cleared, element 0 of the returned list is that room.
    /// </summary>
    private void GenerateTriangulatedGraph()
    {
        for (int i = 0; i < _allRooms.Count; i++)
        {
            _allRooms[i].ToggleRoom(false);
            Destroy(_allRooms[i].gameObject);
        }

        for (int i = 0; i < _specificRooms.Count; i++)
        {
            _specificRooms[i].ToggleRoom(false);
            Destroy(_specificRooms[i].gameObject);
        }

        _allRooms.Clear();
        _specificRooms.Clear();
        _allRoomsObjects.Clear();
        _finalMSTedges.Clear();
        _initialEdges.Clear();
        _initialRoom = null;        
        _initialRoom = GenerateRooms(1, InitialRoomData, 20, 1)[0].gameObject;

        _initialRoom.GetComponent<RoomManager>().IsInitialRoom = true;

        // Level 1 and any unrecognised level place nine rooms in three rounds of easy, medium and
        // hard, with at most two copies of any room. Levels 2 and 3 place four rooms of each tier,
        // the hard ones with a one-unit margin. The craft, key and portal rooms follow, the key
        // rooms with a 10-unit margin.
        if (!ForceSpecificLevels)
        {
            if (LevelLoader.CurrentLevel == 1)
            {
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
            }
            else if (LevelLoader.CurrentLevel == 2)
            {
                GenerateRooms((int)(4 * 1), LevelTwo_EasyRooms, 0, 2);
                GenerateRooms((int)(4 * 1), LevelTwo_MediumRooms, 0, 2);
                GenerateRooms((int)(4 * 1), LevelTwo_HardRooms, 1, 2);
            }
            else if (LevelLoader.CurrentLevel == 3)
            {
                GenerateRooms((int)(4 * 1), LevelThree_EasyRooms, 0, 2);
                GenerateRooms((int)(4 * 1), LevelThree_MediumRooms, 0, 2);
                GenerateRooms((int)(4 * 1), LevelThree_HardRooms, 1, 2);
            }
            else
            {
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
                GenerateRooms(1, LevelOne_EasyRooms, 0, 2);
                GenerateRooms(1, LevelOne_MediumRooms, 0, 2);
                GenerateRooms(1, LevelOne_HardRooms, 0, 2);
            }

            GenerateRooms(1, ItemCraftRoom, 0, 2);
            GenerateRooms(1, KeyZRoom, 10, 2);
            GenerateRooms(1, KeyDRoom, 10, 2);
            GenerateRooms(1, KeyRRoom, 10, 2);
            GenerateRooms(1, PortalRoom, 0, 2);
        }
        else
        {
            GenerateRooms(15, SpecificLevels, 0, 999);
        }

        // Final rooms are placed at a fixed far position, outside the random placement area and
        // outside _allRooms, so they are never linked into the graph.
        if (LevelLoader.CurrentLevel == 1)
        {
            FinalRoomManager = GenerateRoomOnPosition(LevelOne_FinalLevelRoom[0], new Vector3(-1000, 0, 1000));
        }
        else if (LevelLoader.CurrentLevel == 2)
        {
            FinalRoomManager = GenerateRoomOnPosition(LevelTwo_FinalLevelRoom[0], new Vector3(-1000, 0, 1000));
        }
        else if (LevelLoader.CurrentLevel == 3)
        {
            int random = Random.Range(0, BossRooms.Count);
            FinalRoomManager = GenerateRoomOnPosition(BossRooms[random], new Vector3(-1000, 0, 1000));

            // On level 3 the extra portal and cauldron rooms appear only when Steam reports the
            // game finished once and the easter egg not yet done. Without Steam they are never
            // added. The portal room joins the graph, while the cauldron room sits at (-1000, 0,
            // -1000) outside it.
            if (SteamManager.Initialized)
            {
                SteamUserStats.GetAchievement(AchievementType.FinishedGameOnce.ToString(), out bool beatGameOnce);
                SteamUserStats.GetAchievement(AchievementType.EasterEggCompleted.ToString(), out bool didEasterEgg);
                if (beatGameOnce && didEasterEgg == false)
                {
                    GenerateRooms(1, NormedorPortalRoom, 0, 2);
                    GenerateRoomOnPosition(NormedorCauldronRoom[0], new Vector3(-1000, 0, -1000));
                }                  
            }
                                     
        }
        else
        {
            FinalRoomManager = GenerateRoomOnPosition(LevelOne_FinalLevelRoom[0], new Vector3(-1000, 0, 1000));
        }


        // Only graph rooms are triangulated. The resulting edge set, stored in _finalMSTedges, is
        // the input that GenerateMST reduces.
        for (int i = 0; i < _allRooms.Count; i++)
            _allRoomsObjects.Add(_allRooms[i].gameObject);

        SimpleTriangulation.Instance.Triangulate(_allRoomsObjects);
        _finalMSTedges = SimpleTriangulation.Instance.GenerateUnduplicatedGraph(_allRooms);
    }

    /// <summary>
    /// Places generateCount rooms from roomsStaticData and appends them to _allRooms, returning the
    /// whole list rather than only the new rooms. The limits are reset to zero, so the placement
    /// area starts as a single point at the origin. It grows only when placement keeps failing,
    /// which keeps rooms packed near the centre.
    /// </summary>
    private List<RoomManager> GenerateRooms(int generateCount, List<NodeStaticData> roomsStaticData, float extraSize, int maxRep)
    {    
        Xlimit = 0;
        Zlimit = 0;

        // aux makes names and vertex IDs continue after the rooms placed by earlier calls.
        int aux = _allRooms.Count;
        for (int i = 0; i < generateCount; i++)
        {            
            int random = GetRandomRoom(roomsStaticData, maxRep);

            GameObject go = GetScenarioPrefab(roomsStaticData[random].name);
            // A data entry without a matching prefab under Resources/Rooms is skipped and produces
            // no room.
            if (go == null)
                continue;
            
            RoomManager rm = Instantiate(go, Vector3.zero, Quaternion.identity).GetComponent<RoomManager>();
            rm.RotateRoom();
            
            Vector3 vec = CalculatePosition();
            rm.transform.position = vec;
            rm.name = "Room " + (i + aux).ToString();
            rm.vertexID = i + aux;

            int whileCount = 0;
            // On any overlap the room is rotated, and moved to a new random spot if it still
            // overlaps. j is then set to -1, so after the break the for loop rescans all rooms
            // from index 0. After every 301 retries both limits grow by 10; for example, after 602
            // failed tries positions span -20 to 20 on each axis.
            for (int j = 0; j < _allRooms.Count; j++)
            {                
                while (CheckIfOverlaps(rm, _allRooms[j], extraSize))
                {
                    rm.RotateRoom();

                    if (CheckIfOverlaps(rm, _allRooms[j], extraSize))
                        vec = CalculatePosition();
                    
                    rm.transform.position = vec;
                    rm.name = "Room " + (i + aux).ToString();
                    rm.vertexID = i + aux;
                    j = -1;                                        
                    whileCount++;
                    if (whileCount > 300)
                    {
                        whileCount = 0;
                        Xlimit += 10;
                        Zlimit += 10;
                    }

                    if (j < 0)
                        break;
                }
            }

            _allRooms.Add(rm);
        }
        
        return _allRooms;
    }

    /// <summary>
    /// Draws random indices until it finds an entry used fewer than maxRep times in _allRooms, so
    /// the loop only ends if such an entry exists. Example: with maxRep 2 and an easy room already
    /// placed twice, that room is redrawn until another one comes up.
    /// </summary>
    private int GetRandomRoom(List<NodeStaticData> roomsStaticData, int maxRep)
    {
        int i = 0;
        do
        {
            i = Random.Range(0, roomsStaticData.Count);
        } while (CountRepetition(roomsStaticData[i]) >= maxRep);

        return i;        
    }

    /// <summary>
    /// Counts placed rooms whose RoomInformation refers to this exact data asset, compared by
    /// reference.
    /// </summary>
    private int CountRepetition(NodeStaticData room)
    {
        int count = 0;
        for (int i = 0; i < _allRooms.Count; i++)
        {
            if (_allRooms[i].GetComponent<RoomInformation>().RoomData == room)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// Loads every GameObject under Resources/Rooms on each call and returns the first whose name
    /// equals roomName, or null when none matches.
    /// </summary>
    private GameObject GetScenarioPrefab(string roomName)
    {
        GameObject[] prefabs = Resources.LoadAll<GameObject>("Rooms");        

        for (int i = 0; i < prefabs.Length; i++)
        {
            if (roomName == prefabs[i].name)
            {
                return prefabs[i];
            }                
        }
        return null;
    }

    /// <summary>
    /// Places a room at an exact position with no rotation or overlap check. It goes into
    /// _specificRooms, so it is destroyed on the next pass but never triangulated.
    /// </summary>
    private RoomManager GenerateRoomOnPosition(NodeStaticData roomsStaticData, Vector3 position)
    {
        GameObject go = GetScenarioPrefab(roomsStaticData.name);

        RoomManager rm = Instantiate(go, Vector3.zero, Quaternion.identity).GetComponent<RoomManager>();
        rm.transform.position = position;
        _specificRooms.Add(rm);
        return rm;
    }

    /// <summary>
    /// Tests whether an axis-aligned segment from initialPosition to finalPosition runs through any
    /// graph room other than the rooms that own the two given doors. A null door excludes nothing.
    /// Returns true on the first blocking room and false otherwise.
    /// </summary>
    public bool CheckEdgePosition(Vector3 initialPosition, Vector3 finalPosition, GameObject pathDoor, GameObject origin)
    {        
        bool isColliding = false;
        Door cachedDoor = null;
        Door cachedDoor2 = null;
        if (pathDoor != null)
        {
            cachedDoor = pathDoor.GetComponent<Door>();            
        }
        if (origin != null)
        {
            cachedDoor2 = origin.GetComponent<Door>();            
        }

        foreach (RoomManager rm in _allRooms)
        {
            if (pathDoor != null)
            {
                if (rm == cachedDoor.OwnerRoom)
                    continue;
            }

            if (origin != null)
            {
                if (rm == cachedDoor2.OwnerRoom)
                    continue;                
            }


            // A segment whose ends differ in x is treated as running along x at initialPosition.z.
            // Rooms whose x span misses [a, b] are skipped, and a remaining room blocks if its z
            // extent reaches that line. Example: a room at x 10, z 5 with Xextents 3 and Zextents
            // 2, against a segment from x 0 to 20 at z 4: the x span 7..13 overlaps, and 5 - 2 = 3
            // < 4, so it blocks.
            if (initialPosition.x != finalPosition.x)
            {
                float a;
                float b;
                if (initialPosition.x < finalPosition.x)
                {
                    a = initialPosition.x;
                    b = finalPosition.x;
                }
                else
                {
                    a = finalPosition.x;
                    b = initialPosition.x;
                }

                if (rm.transform.position.x - rm.Xextents > b || rm.transform.position.x + rm.Xextents < a)
                {                    
                    continue;
                }

                if (rm.transform.position.z > initialPosition.z)
                {
                    if (rm.transform.position.z - rm.Zextents < initialPosition.z)
                    {                        
                        return true;
                    }
                    else
                    {                        
                        isColliding = false;
                    }
                }
                else
                {
                    if (rm.transform.position.z + rm.Zextents > initialPosition.z)
                    {                        
                        return true;
                    }
                    else
                    {                        
                        isColliding = false;
                    }
                }                
            }
            else
            {
                // Otherwise the segment runs along z at initialPosition.x, and the same test is
                // made with the axes swapped.
                float a;
                float b;
                if (initialPosition.z < finalPosition.z)
                {
                    a = initialPosition.z;
                    b = finalPosition.z;
                }
                else
                {
                    a = finalPosition.z;
                    b = initialPosition.z;
                }

                if (rm.transform.position.z - rm.Zextents > b || rm.transform.position.z + rm.Zextents < a)
                {
                    continue;
                }

                if (rm.transform.position.x > initialPosition.x)
                {
                    if (rm.transform.position.x - rm.Xextents < initialPosition.x)
                    {                        
                        return true;
                    }
                    else
                    {                        
                        isColliding = false;
                    }
                }
                else
                {
                    if (rm.transform.position.x + rm.Xextents > initialPosition.x)
                    {                        
                        return true;
                    }
                    else
                    {                        
                        isColliding = false;
                    }
                }
            }
        }
        return isColliding;

    }

    /// <summary>
    /// Lets the triangulation helper drop overlapping edges from _finalMSTedges, then appends the
    /// remaining edges to _initialEdges.
    /// </summary>
    private void DeleteOverlapingEdges()
    {
        SimpleTriangulation.Instance.DeleteOverlapingEdges(_finalMSTedges);

        foreach (Edge e in _finalMSTedges)
        {
            _initialEdges.Add(e);
        }
    }

    /// <summary>
    /// Sorts the triangulated edges and replaces them with the spanning tree KruskalMST builds from
    /// them. Its LoopGraph is kept as the pool that GenerateRandomLoop draws from.
    /// </summary>
    private void GenerateMST()
    {
        _finalMSTedges = KruskalMST.Instance.OrderEdges(_finalMSTedges);
        _finalMSTedges = KruskalMST.Instance.GenerateMST(_finalMSTedges);
        _loopEdges = KruskalMST.Instance.LoopGraph;
        _alreadyGeneratedMST = true;
    }

    /// <summary>
    /// Treats both rooms as boxes padded by extraSize on each side. For each axis it takes the far
    /// edge of the room with the smaller coordinate and the near edge of the other; that axis is
    /// clear when the gap exceeds Offset. The rooms overlap only when neither axis is clear.
    /// Example: x 0 and 20, Xextents 5 each, extraSize 2, Offset 1: 7 &lt; 13 - 1, so x is clear
    /// and no overlap is reported whatever z is.
    /// </summary>
    private bool CheckIfOverlaps(RoomManager newRoom, RoomManager otherRoom, float extraSize)
    {
        float aux1 = newRoom.transform.position.x < otherRoom.transform.position.x ? newRoom.transform.position.x + newRoom.Xextents + extraSize : otherRoom.transform.position.x + otherRoom.Xextents + extraSize;
        float aux2 = newRoom.transform.position.x < otherRoom.transform.position.x ? otherRoom.transform.position.x - otherRoom.Xextents - extraSize : newRoom.transform.position.x - newRoom.Xextents - extraSize;

        float aux3 = newRoom.transform.position.z < otherRoom.transform.position.z ? newRoom.transform.position.z + newRoom.Zextents + extraSize : otherRoom.transform.position.z + otherRoom.Zextents + extraSize;
        float aux4 = newRoom.transform.position.z < otherRoom.transform.position.z ? otherRoom.transform.position.z - otherRoom.Zextents - extraSize : newRoom.transform.position.z - newRoom.Zextents - extraSize;


        bool isXNegative = false;
        bool isZNegative = false;

        if (aux1 < aux2 - Offset)
        {
            isXNegative = false;
        }
        else
        {
            isXNegative = true;
        }

        if (aux3 < aux4 - Offset)
        {
            isZNegative = false;
        }
        else
        {
            isZNegative = true;
        }

        return isXNegative && isZNegative;
    }

    /// <summary>
    /// Static, so it persists across scene loads; Start clears it before each level.
    /// </summary>
    private static List<GameObject> _allPathOrnaments = new List<GameObject>();
    public GameObject PathPrefab;

    /// <summary>
    /// Returns a uniform random point on the ground plane within ±Xlimit and ±Zlimit. With both at
    /// 0 it is always the origin.
    /// </summary>
    Vector3 CalculatePosition()
    {
        Vector3 vec3;

        vec3.x = Random.Range(-Xlimit, Xlimit);
        vec3.y = 0;
        vec3.z = Random.Range(-Zlimit, Zlimit);

        return vec3;
    }

    /// <summary>
    /// Creates one PathPrefab instance per final edge, binds its TransitionPath to the edge's two
    /// doors, hides it and stores it on the edge. An instance without a TransitionPath gets no link
    /// to its edge.
    /// </summary>
    void GenerateOrnaments()
    {
        for (int i = 0; i < _finalMSTedges.Count; i++)
        {
            GameObject go = Instantiate(PathPrefab, Vector3.zero, Quaternion.identity);
            go.name = "Path " + i;
            _allPathOrnaments.Add(go);
            TransitionPath tPath = go.GetComponentInChildren<TransitionPath>();
            if (tPath != null)
            {
                tPath.Setup(_finalMSTedges[i].OriginDoor, _finalMSTedges[i].DestinyDoor);
                _finalMSTedges[i].Path = tPath;
                tPath.TogglePath(false);                
                _finalMSTedges[i].Path = tPath;
            }
        }
    }
}
