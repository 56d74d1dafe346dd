/*
 * Applies per-level scene settings and switches rooms on or off by distance. Awake fixes the
 * static CurrentLevel and styles the scene for it. LevelGenerator reads that level while building
 * and then calls Initialize. After 0.2 seconds that gathers every RoomManager, turns on the
 * initial room and runs the first distance pass. Later calls to EvaluateRoomsActivation or
 * DeactivateAllRooms rely on the gathered array.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

public class LevelLoader : Singleton<LevelLoader> 
{
    public int InitialLevel;

    /// <summary>
    /// Static, so it survives scene reloads; Awake advances or overrides it on every load.
    /// </summary>
    public static int CurrentLevel = 0;
    public GameObject LevelOneLights;
    public GameObject LevelTwoLights;

    public GameObject LevelThreeLights;

    public PostProcessingProfile LevelOnePP;
    public PostProcessingProfile LevelTwoPP;
    public PostProcessingProfile LevelThreePP;

    public List<Color> LevelOneColors;
    public List<Color> LevelTwoColors;
    public List<Color> LevelThreeColors;
    public Material CloudMaterial;
    public Color LevelOneCloudColor;
    public Color LevelTwoCloudColor;
    public Color LevelThreeCloudColor;

    public GameObject LevelOneFog;
    public GameObject LevelTwoFog;
    public GameObject LevelThreeFog;

    public float DistanceToActivate;
    public bool DrawSphere;

    private RoomManager[] _roomsManagers;
    private Transform _playerTransform;
    public bool UsesExtents;

    protected override void Awake()
    {
        base.Awake();
        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
        // With InitialLevel 1, each scene load advances the level: the first load turns 0 into 1,
        // and later loads give 2, 3 and so on. Any other InitialLevel forces that level directly.
        if (InitialLevel == 1)
        {
            if (CurrentLevel == 0)
                CurrentLevel = 1;
            else
            CurrentLevel++;
        }
        else
        {
            CurrentLevel = InitialLevel;
        }            

        SetupLevelSettings();
    }

    private void Update()
    {

    }

    /// <summary>
    /// Shows the activation radius around the player in the editor when DrawSphere is set.
    /// </summary>
    void OnDrawGizmos()
    {
        if (DrawSphere && _playerTransform != null)
        {
            Gizmos.DrawWireSphere(_playerTransform.position, DistanceToActivate);
        }
    }

    /// <summary>
    /// Each branch enables one set of lights and fog and sets the camera's post-processing profile.
    /// It sets the ambient sky, equator and ground colours from entries 0, 1 and 2 of the level's
    /// colour list, so the list needs at least three. It also tints the cloud material if one is
    /// assigned. Level 1 and unrecognised levels use level-1 settings and reset RankPoints to 0.
    /// </summary>
    public void SetupLevelSettings()
    {
        if (CurrentLevel == 1)
        {
            LevelOneLights.SetActive(true);
            LevelTwoLights.SetActive(false);
            LevelThreeLights.SetActive(false);
			PostProcessingBehaviour pp = Camera.main.GetComponent<PostProcessingBehaviour>();
            pp.profile = LevelOnePP;           
            RenderSettings.ambientSkyColor  = LevelOneColors[0];
            RenderSettings.ambientEquatorColor = LevelOneColors[1];
            RenderSettings.ambientGroundColor = LevelOneColors[2];
            if (CloudMaterial != null)
            {
                CloudMaterial.color = LevelOneCloudColor;
            }               
            
            LevelOneFog.SetActive(true);
            LevelTwoFog.SetActive(false);
            LevelThreeFog.SetActive(false);

            Singleton<RankHandler>.Instance.RankPoints = 0;            
		}		
		else if (CurrentLevel == 2)
        {
            LevelOneLights.SetActive(false);
            LevelThreeLights.SetActive(false);
			LevelTwoLights.SetActive(true);
			PostProcessingBehaviour pp = Camera.main.GetComponent<PostProcessingBehaviour>();
            pp.profile = LevelTwoPP;

			RenderSettings.ambientSkyColor = LevelTwoColors[0];
            RenderSettings.ambientEquatorColor = LevelTwoColors[1];
            RenderSettings.ambientGroundColor = LevelTwoColors[2];
            if (CloudMaterial != null)
            {
                CloudMaterial.color = LevelTwoCloudColor;
            }

            LevelOneFog.SetActive(false);
            LevelThreeFog.SetActive(false);
            LevelTwoFog.SetActive(true);
		}	
		else if (CurrentLevel == 3)
        {
			LevelThreeLights.SetActive(true);
            LevelTwoLights.SetActive(false);
            LevelOneLights.SetActive(false);
			PostProcessingBehaviour pp = Camera.main.GetComponent<PostProcessingBehaviour>();
            pp.profile = LevelThreePP;			

			RenderSettings.ambientSkyColor = LevelThreeColors[0];
            RenderSettings.ambientEquatorColor = LevelThreeColors[1];
            RenderSettings.ambientGroundColor = LevelThreeColors[2];
            if (CloudMaterial != null)
            {
                CloudMaterial.color = LevelThreeCloudColor;
            }

            LevelThreeFog.SetActive(true);
            LevelTwoFog.SetActive(false);
            LevelOneFog.SetActive(false);
        }
		else
        {
            LevelOneLights.SetActive(true);
            LevelTwoLights.SetActive(false);
            LevelThreeLights.SetActive(false);
			PostProcessingBehaviour pp = Camera.main.GetComponent<PostProcessingBehaviour>();
            pp.profile = LevelOnePP;
            RenderSettings.ambientSkyColor = LevelOneColors[0];
            RenderSettings.ambientEquatorColor = LevelOneColors[1];
            RenderSettings.ambientGroundColor = LevelOneColors[2];
            if (CloudMaterial != null)
            {
                CloudMaterial.color = LevelOneCloudColor;
            }

            LevelOneFog.SetActive(true);
            LevelTwoFog.SetActive(false);
            LevelThreeFog.SetActive(false);

            Singleton<RankHandler>.Instance.RankPoints = 0;
        }
	}

    /// <summary>
    /// The 0.2-second delay goes through Invoke, so LateInitialize is called by name on this
    /// component.
    /// </summary>
    public void Initialize()
    {
        Invoke("LateInitialize", 0.2f);
    }

    /// <summary>
    /// Only rooms that exist at this moment are tracked. The initial room is switched on before the
    /// distance pass, which then decides its state like any other room's.
    /// </summary>
    private void LateInitialize()
    {
        _roomsManagers = FindObjectsOfType<RoomManager>();
        LevelGenerator.InitialRoom.GetComponent<RoomManager>().ToggleRoom(true);
        EvaluateRoomsActivation();
    }

    public void DeactivateAllRooms()
    {
        for (int i = 0; i < _roomsManagers.Length; i++)
        {
            _roomsManagers[i].ToggleRoom(false);
        }
    }

    public void EvaluateRoomsActivation()
    {
        Evaluate(_playerTransform.position);
    }

    public void EvaluateRoomsActivation(RoomManager targetRoom)
    {
        Evaluate(targetRoom.transform.position);
    }

    /// <summary>
    /// Does nothing before LateInitialize has run. A room is switched on when its centre is closer
    /// than DistanceToActivate, or, with UsesExtents, when that distance minus its larger
    /// half-extent is. Example: extents 8 and 12, distance 30, DistanceToActivate 20: 30 - 12 = 18
    /// &lt; 20, so it turns on.
    /// </summary>
    private void Evaluate(Vector3 targetPosition)
    {
        if (_roomsManagers == null)
            return;

        for (int i = 0; i < _roomsManagers.Length; i++)
        {
            float size = _roomsManagers[i].Xextents > _roomsManagers[i].Zextents ? _roomsManagers[i].Xextents : _roomsManagers[i].Zextents;
            float distance = Vector3.Distance(_roomsManagers[i].transform.position, targetPosition);

            if (UsesExtents)
                distance -= size;

            if (distance < DistanceToActivate)
            {
                _roomsManagers[i].ToggleRoom(true);
            }
            else
            {
                _roomsManagers[i].ToggleRoom(false);
            }
        }
    }
    /// <summary>
    /// Counts rooms not marked detached, subtracts one, and returns true once at least that many of
    /// them are revealed. Example: 10 such rooms with 9 revealed gives 9 &gt;= 9, so true.
    /// </summary>
    public bool CheckNormalRoomsRevealed()
    {
        RoomManager[] roomList = FindObjectsOfType<RoomManager>();

        int totalRooms = 0;

        for (int i = 0; i < roomList.Length; i++)
        {
            if (!roomList[i].IsDetachedRoom)
            {
                totalRooms++;
            }
        }
        totalRooms--;

        int currentRevealedRooms = 0;
        
        for (int i = 0; i < roomList.Length; i++)
        {
            if (roomList[i].IsDetachedRoom)
                continue;

            if (roomList[i].IsRevealed)
            {
                currentRevealedRooms++;
            }
            else
            {                
            }
        }

        if (currentRevealedRooms >= totalRooms)
        {            
            return true;
        }

        return false;
    }

}
