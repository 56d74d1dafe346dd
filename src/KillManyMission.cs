/*
 * Counts every enemy death reported by EnemyHealthPoints.EnemyDeath toward a kill target and
 * completes the mission when the count reaches KillManyMissionInfo.Amount. Subscriptions are made
 * in OnEnable. When the game-begin event fires, a progress row is requested and its text is kept
 * in ProgressText. Each death runs Progress, which bumps the count, rewrites the text and checks
 * completion. Completion reports to MissionSystem, tints the row and drops both subscriptions;
 * DisableMission drops them the same way.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class KillManyMission : BaseMission
{
    [SerializeField] private KillManyMissionInfo _missionInfo;
    private int _enemiesCount;

    public override MissionInformation MissionInfo
    {
        get => _missionInfo;

        set => _missionInfo = value as KillManyMissionInfo;
    }

    /// <summary>
    /// Unity runs OnEnable inside AddComponent, before MissionSystem assigns MissionInfo, so
    /// _missionInfo may still be null while these handlers are live.
    /// </summary>
    private void OnEnable()
    {
        EnemyHealthPoints.EnemyDeath += OnEnemyDeath;
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnGameBegin);
    }

    private void OnGameBegin()
    {
        if(Singleton<GameplayMissionsProgressManager>.Instance != null)
            ProgressText = Singleton<GameplayMissionsProgressManager>.Instance.CreateNewProggressUI().GetComponentInChildren<TextMeshProUGUI>();
        UpdateProgressUI();
    }

    private void OnEnemyDeath(GameObject deadEnemy)
    {
        Progress();
    }

    protected override void Progress()
    {
        _enemiesCount++;
        UpdateProgressUI();
        VerifyMissionCompletion();
    }

    private void UpdateProgressUI()
    {
        if (ProgressText == null)
            return;

        // For example, three kills with Amount 5 show "Enemies defeated: 3/5".
        ProgressText.text = "Enemies defeated: " + _enemiesCount + "/" + _missionInfo.Amount;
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
        if (_missionInfo == null)
            return;

        // With Amount 5, the fifth death makes the count 5 and completes the mission.
        // Unsubscribing afterwards keeps later deaths from completing it again.
        if (_enemiesCount >= _missionInfo.Amount)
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
