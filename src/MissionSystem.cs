using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Chooses the uncompleted missions to offer, builds their title screen rows and tracking
/// components, and records completion, money and achievements in Steam stats.
/// </summary>
public class MissionSystem : Singleton<MissionSystem>
{
    public List<MissionInformation> ActiveMissions;
    public List<BaseMission> CurrentMissionsComponents;
    public int MissionsPerTime;

    /// <summary>
    /// Initialised with an empty delegate so raising it never needs a null check.
    /// </summary>
    public static event Action<MissionInformation> MissionComplete = delegate { };

    // All 60 missions are saved in several bytes.
    // Variables bellow must have a size of 31
    // the 0number represent the index of the bool in the bit-array, not the missionID
    [SerializeField] private int _completedMissionsInteger_1to30;
    /// <summary>
    /// Each integer is the Steam stat for one group; bit n holds the mission whose ID within the
    /// group is n, so bit 0 is never set.
    /// </summary>
    [SerializeField] private int _completedMissionsInteger_31to60;
    /// <summary>
    /// Length 31 so that indexes 1 to 30 can be used directly; index 0 stays unused.
    /// </summary>
    [SerializeField] private bool[] _completedMissionsBooleans_1to30 = new bool[31] { false, false, false, false, false, 
                                                                                     false, false, false, false, false, 
                                                                                     false, false, false, false, false, 
                                                                                     false, false, false, false, false,
                                                                                     false, false, false, false, false,
                                                                                     false, false, false, false, false,
                                                                                     false};

    [SerializeField] private bool[] _completedMissionsBooleans_31to60 = new bool[31] { false, false, false, false, false,
                                                                                       false, false, false, false, false,
                                                                                       false, false, false, false, false,
                                                                                       false, false, false, false, false,
                                                                                       false, false, false, false, false,
                                                                                       false, false, false, false, false,
                                                                                       false};

    private MissionInformation[] _allMissions;

    public GameObject MissionInfoContainer;
    public GameObject MissionInfoUIprefab;

    /// <summary>
    /// Scratch arrays holding the completion flags in reverse order, most significant bit first,
    /// for building the integers.
    /// </summary>
    private bool[] _booleansAsBinary_1to30 = new bool[31];
    private bool[] _booleansAsBinary_31to60 = new bool[31];

    protected override void Awake()
    {     
        base.Awake();

        // Subscribes to its own static event; OnMissionComplete is also called directly by the
        // mission components.
        MissionComplete += OnMissionComplete;
        // Missions are rebuilt each time the initial screen is shown, picking up missions
        // completed during the last game.
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, UpdateMissions);
        UpdateMissions();
    }
       
    private void UpdateMissions()
    {
        // Completion state comes only from Steam, so without it the previous missions and rows are
        // left untouched.
        if (!SteamManager.Initialized)
            return;

        // Clear all missions
        ActiveMissions.Clear();
        for (int i = 0; i < CurrentMissionsComponents.Count; i++)
        {
            // Unsubscribes before destroying, so destroyed components stop receiving enemy and
            // score events.
            CurrentMissionsComponents[i].DisableMission();
            Destroy(CurrentMissionsComponents[i]);
        }
        CurrentMissionsComponents.Clear();
        for (int i = 0; i < MissionInfoContainer.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so iterating childCount while
            // destroying does not skip children.
            Destroy(MissionInfoContainer.transform.GetChild(i).gameObject);
        }

        // Update completed missions bools
        PopulateMissionsArrays();

        // Get a new list with the needed amount of missions
        _allMissions = Resources.LoadAll<MissionInformation>("MissionsInformations");
        int activeMissionsCount = 0;
        int missionID = 1;
        // Walks IDs in ascending order: for each ID it scans the assets from the start, and after
        // a match resets i to -1 so the next ID also starts from index 0.
        for (int i = 0; i < _allMissions.Length; i++)
        {
            if (activeMissionsCount >= MissionsPerTime)
            {
                break;
            }

            // Selection stops at ID 40 even though storage covers 60.
            if (missionID > 40)
            {
                break;
            }
            
            if (_allMissions[i].MissionID == missionID)
            {
                bool missionComplete = CheckMissionCompletion(_allMissions[i].MissionID);
                if (!missionComplete)
                {
                    ActiveMissions.Add(_allMissions[i]);
                    activeMissionsCount++;
                }
                // If no asset carries the current ID, the scan ends without advancing, so a gap in
                // IDs stops selection at that point.
                missionID++;
                i = -1;
            }
        }

        // Create the missions UIs
        float missioMenuYoffset = 0;
        float missionCounter = 0;
        for (int i = 0; i < ActiveMissions.Count; i++)
        {
            // Rows are stacked 80 units apart below the container position; the third row, for
            // example, sits 160 units down.
            missioMenuYoffset = 80 * missionCounter;
            missionCounter++;

            TextMeshProUGUI missionText = Instantiate(MissionInfoUIprefab, MissionInfoContainer.transform).GetComponentInChildren<TextMeshProUGUI>();
            missionText.transform.parent.GetComponent<RectTransform>().anchoredPosition = MissionInfoContainer.GetComponent<RectTransform>().anchoredPosition;
            missionText.transform.parent.GetComponent<RectTransform>().anchoredPosition += Vector2.down * missioMenuYoffset;
            missionText.text = ActiveMissions[i].Description;

            // The parent of the text is the row root, which portal missions search for their own
            // progress text.
            CreateMissionComponent(ActiveMissions[i], missionText.transform.parent.gameObject);
        }
    }

    private void CreateMissionComponent(MissionInformation newMission, GameObject titleScreenMissionUI)
    {
        // Exact type comparison, so a subclass of a mission info type gets no component.
        if (newMission.GetType() == typeof(KillManyMissionInfo))
        {
            KillManyMission missionComponent = gameObject.AddComponent<KillManyMission>();
            missionComponent.MissionInfo = newMission;
            CurrentMissionsComponents.Add(missionComponent);
        }
        if (newMission.GetType() == typeof(KillManyTargetMissionInfo))
        {
            KillManyTargetMission missionComponent = gameObject.AddComponent<KillManyTargetMission>();
            missionComponent.MissionInfo = newMission;
            CurrentMissionsComponents.Add(missionComponent);
        }
        if (newMission.GetType() == typeof(ManyPointsMissionInfo))
        {
            ManyPointsMission missionComponent = gameObject.AddComponent<ManyPointsMission>();
            missionComponent.MissionInfo = newMission;
            CurrentMissionsComponents.Add(missionComponent);
        }
        if (newMission.GetType() == typeof(ManyPortalsMissionInfo))
        {
            ManyPortalsMission missionComponent = gameObject.AddComponent<ManyPortalsMission>();
            missionComponent.MissionInfo = newMission;
            // Only portal missions show progress on the title screen, since their count persists
            // in Steam between games.
            missionComponent.SetupProgressUI(titleScreenMissionUI);
            CurrentMissionsComponents.Add(missionComponent);
        }
        if (newMission.GetType() == typeof(KillTargetWithComboMissionInfo))
        {
            KillTargetWithComboMission missionComponent = gameObject.AddComponent<KillTargetWithComboMission>();
            missionComponent.MissionInfo = newMission;
            CurrentMissionsComponents.Add(missionComponent);
        }
    }

    public void Update()
    {
        
    }

    private bool CheckMissionCompletion(int missionID)
    {
        if (!SteamManager.Initialized)
            return false;

        // Get arrays that are storing the current missionID (1-30 or 31-60)
        bool[] targetArray;
        // IDs up to 30 use the first group and IDs from 31 use the second; for example ID 35
        // becomes index 5 of the second array.
        targetArray = missionID < 31 ? _completedMissionsBooleans_1to30 : _completedMissionsBooleans_31to60;

        // Convert the missionID between 1 and 60 to 1 and 30
        int convertedMissionID = missionID < 31 ? missionID : missionID - 30;

        // If the mission ID is 0, that means an error occurred - the returned value will always be false - a warning won't be shown
        if (convertedMissionID == 0)
            return false;

        // An ID above 60 indexes past the 31 slots and throws.
        return targetArray[convertedMissionID];
    }

    public void OnMissionComplete(MissionInformation missionInfo)
    {
        // Order matters: the completion bit is saved before the money and achievement, and
        // StoreStats in UnlockAchievement commits all of the stats changed.
        Debug.Log("Mission complete: " + missionInfo.Name + "   Earned money: " + missionInfo.PrizeMoney);
        CompleteMissionByID(missionInfo.MissionID);
        EarnMissionMoney(missionInfo.PrizeMoney);
        UnlockAchievement(missionInfo.Name);
    }

    /// <summary>
    /// Change the boolean value in missions arrays by the missionID
    /// </summary>
    private void CompleteMissionByID(int missionID)
    {
        if (!SteamManager.Initialized)
            return;

        // Get arrays that are storing the current missionID (1-30 or 31-60)
        bool[] targetArray;
        // Uses the same ID to group and index mapping as CheckMissionCompletion, so the two must
        // change together.
        targetArray = missionID < 31 ? _completedMissionsBooleans_1to30 : _completedMissionsBooleans_31to60;

        // Convert the missionID between 1 and 60 to 1 and 30
        int convertedMissionID = missionID < 31 ? missionID : missionID - 30;

        // If the mission ID is 0, that means an error occurred - the value won't be changed - a warning won't be shown
        if (convertedMissionID == 0)
            return;

        // Change bool value
        targetArray[convertedMissionID] = true;

        // Update steam byte integer that stores the missions arrays as bits form the missions arrays
        PopulateMissionsIntegers();

        // Save to steam
        string missionGroupIDname = missionID < 31 ? "Missions_1to30" : "Missions_31to60";
        int missionIDasInteger = missionID < 31 ? _completedMissionsInteger_1to30 : _completedMissionsInteger_31to60;
        bool missionStatSet = Steamworks.SteamUserStats.SetStat(missionGroupIDname, missionIDasInteger);
    }

    private void UnlockAchievement(string achievementName)
    {
        if (!SteamManager.Initialized)
            return;

        bool setAchievement = Steamworks.SteamUserStats.SetAchievement(achievementName);
        // SetStat and SetAchievement only change local values; this call uploads them, including
        // money and mission bits set earlier.
        Steamworks.SteamUserStats.StoreStats();
    }

    /// <summary>
    /// Add the mission prize money to the player's money
    /// </summary>
    private void EarnMissionMoney(int earnedMoney)
    {
        if (!SteamManager.Initialized)
            return;

        MoneyManager.IncrementMoney(earnedMoney);
    }


    private void GenerateAllData()
    {
        PopulateMissionsArrays();
        PopulateMissionsIntegers();
    }

    private void PopulateMissionsArrays()
    {
        if (!SteamManager.Initialized)
            return;

        // Get 30 missions block as 32 bit integer
        bool stat_1to30_set = Steamworks.SteamUserStats.GetStat("Missions_1to30", out _completedMissionsInteger_1to30);
        Steamworks.SteamUserStats.GetStat("Missions_31to60", out _completedMissionsInteger_31to60);

        // Convert the missions integer as bits for each mission (to be read as bools)

        // 1 to 30
        string BinaryConvertedString = Convert.ToString(_completedMissionsInteger_1to30, 2);
        // Insert zeroes (0) to complete the 32 bits value
        do
        {
            // A do-while always adds at least one zero; for example 6 gives "110", padded to 31
            // characters, so bit i sits at position Length-1-i.
            BinaryConvertedString = "0" + BinaryConvertedString;
        }
        while (BinaryConvertedString.Length < _completedMissionsBooleans_1to30.Length);

        // Populate the bits value into the booleans array
        for (int i = 0; i < _completedMissionsBooleans_1to30.Length; i++)
        {
            // Reads from the right, so index i gets bit i: 6 marks indexes 1 and 2 as completed.
            _completedMissionsBooleans_1to30[i] = BinaryConvertedString[BinaryConvertedString.Length - 1 - i] == '1';
        }

        // 31 to 60
        BinaryConvertedString = Convert.ToString(_completedMissionsInteger_31to60, 2);
        // Insert zeroes (0) to complete the 32 bits value
        do
        {
            BinaryConvertedString = "0" + BinaryConvertedString;
        }
        while (BinaryConvertedString.Length < _completedMissionsBooleans_31to60.Length);

        // Populate the bits value into the booleans array
        for (int i = 0; i < _completedMissionsBooleans_31to60.Length; i++)
        {
            _completedMissionsBooleans_31to60[i] = BinaryConvertedString[BinaryConvertedString.Length - 1 - i] == '1';
        }
    }

    private void PopulateMissionsIntegers()
    {
        // First, make the bool arrays to bits, invert them to follow the right weight - they are going to merge: 100 010 0001 ... 2^31 2^30 ... 2^0
        PopulateArrayAsBinary();

        // 1 to 30
        // Convert the bits into a unique string - like: 00000001000001100000000000000000
        string bitsCreatedntegerString = string.Empty;
        for (int i = 0; i < _booleansAsBinary_1to30.Length; i++)
        {
            // The reversed array puts index 30 first, so the string reads most significant bit
            // first, as Convert.ToInt32 with base 2 expects.
            bitsCreatedntegerString += _booleansAsBinary_1to30[i] == true ? 1 : 0;
        }

        //Convert the integer string (stores a single integer in bits) into a integer binary value - the equivalant of 00000001000001100000000000000000
        _completedMissionsInteger_1to30 = Convert.ToInt32(bitsCreatedntegerString, 2);

        // 31 to 60
        bitsCreatedntegerString = string.Empty;
        for (int i = 0; i < _booleansAsBinary_31to60.Length; i++)
        {
            bitsCreatedntegerString += _booleansAsBinary_31to60[i] == true ? 1 : 0;
        }

        _completedMissionsInteger_31to60 = Convert.ToInt32(bitsCreatedntegerString, 2);
    }

    private void PopulateArrayAsBinary()
    {
        for (int i = 0; i < _completedMissionsBooleans_1to30.Length; i++)
        {
            _booleansAsBinary_1to30[i] = _completedMissionsBooleans_1to30[_completedMissionsBooleans_1to30.Length - 1 - i];
        }
        for (int i = 0; i < _completedMissionsBooleans_31to60.Length; i++)
        {
            _booleansAsBinary_31to60[i] = _completedMissionsBooleans_31to60[_completedMissionsBooleans_31to60.Length - 1 - i];
        }
    }
}
