/*
 * Counts only deaths of enemies whose GameObject name, up to the first '-', equals TargetName, and
 * completes the mission once that count reaches Amount. It subscribes in Awake and builds its
 * progress row on the game-begin event. Progress increments the count and refreshes the text, then
 * VerifyMissionCompletion reports to MissionSystem, tints the row and unsubscribes both handlers.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KillManyTargetMission : BaseMission
{
    [SerializeField] private KillManyTargetMissionInfo _missionInfo;
    private int _counter;

    public override MissionInformation MissionInfo
    {
        get => _missionInfo;

        set => _missionInfo = value as KillManyTargetMissionInfo;
    }

    private void Awake()
    {
        EnemyHealthPoints.EnemyDeath += OnEnemyDeath;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    private void OnGameBegin()
    {
        if (Singleton<GameplayMissionsProgressManager>.Instance != null)
            ProgressText = Singleton<GameplayMissionsProgressManager>.Instance.CreateNewProggressUI().GetComponentInChildren<TextMeshProUGUI>();
        UpdateProgressUI();
    }

    private void OnEnemyDeath(GameObject deadEnemy)
    {
        // Split on '-' leaves the text before the first dash in element 0, so "Knight-2" matches
        // TargetName "Knight". A name with no dash is compared whole.
        string[] deadEntityName = deadEnemy.name.Split('-');
        // Awake runs during AddComponent, before MissionInfo is assigned, so _missionInfo may
        // still be null when this handler runs.
        if (_missionInfo == null)
            return;
        if (deadEntityName[0] == _missionInfo.TargetName)
        {
            Progress();
        }
    }

    protected override void Progress()
    {
        _counter++;
        UpdateProgressUI();
        VerifyMissionCompletion();
    }

    private void UpdateProgressUI()
    {
        if (ProgressText == null)
            return;

        string targetName = _missionInfo.TargetName;
        // The target name SpellCaster is displayed as Fox; every other name appears as stored.
        if (targetName == "SpellCaster")
            targetName = "Fox";

        ProgressText.text = targetName + " defeated: " + _counter + "/" + _missionInfo.Amount;
    }

    private void ProgressUIComplete()
    {
        if (ProgressText == null)
            return;

        Color completedColor = new Color(0f, 1f, 0.3f, 0.3f);
        for (int i = 0; i < ProgressText.transform.parent.childCount; i++)
        {
            Debug.Log(ProgressText.transform.parent.GetChild(i).name);
            if (ProgressText.transform.parent.GetChild(i).name.Contains("BackGround"))
            {
                ProgressText.transform.parent.GetChild(i).GetComponent<Image>().color = completedColor;
            }
        }
    }

    protected override void VerifyMissionCompletion()
    {
        // With Amount 4, the fourth matching death brings _counter to 4 and completes the mission.
        if (_counter >= _missionInfo.Amount)
        {
            Singleton<MissionSystem>.Instance.OnMissionComplete(MissionInfo);
            ProgressUIComplete();
            EnemyHealthPoints.EnemyDeath -= OnEnemyDeath;
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
        }
    }

    public override void DisableMission()
    {
        EnemyHealthPoints.EnemyDeath -= OnEnemyDeath;
        Singleton<EventsManager>.Instance.StopListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }
}
