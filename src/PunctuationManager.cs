/*
 * Keeps the score. Enemy names map to point values read from an EnemiesRate instance, and each
 * increment adds that value times the current combo modifier. The score resets on start and
 * whenever the initial screen shows. On game over, it is written to both end screens and, with
 * Steam running, to a stat for the current map and that map's leaderboard.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Reflection;

public class PunctuationManager : MonoBehaviour
{

    public EnemiesRate EnemiesRatePoints;

    private float _points;
    public float Points { get { return _points; } }

    public TextMeshProUGUI WinScreenPoints;
    public TextMeshProUGUI LoseScreenPoints;

    private Dictionary<string, float> _enemiesPoints = new Dictionary<string, float>();

    private void Start()
    {
        // Reflection turns each public field of EnemiesRate into a name-to-points entry; every
        // field must hold a float, since the boxed value is cast directly.
        FieldInfo[] enemiesName = typeof(EnemiesRate).GetFields();
        foreach (FieldInfo info in enemiesName)
        {
            _enemiesPoints.Add(info.Name, (float)info.GetValue(EnemiesRatePoints));
        }

        ResetPoints();
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, SetGameOverPunctuation);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ActiveInitialScreen, ResetPoints);
    }

    public void ResetPoints()
    {
        _points = 0;
        Singleton<UIManager>.Instance.IncrementPoits((int)_points, 0);
    }

    public void IncrementPoints(string enemy)
    {
        float value = 0;
        // An unknown name leaves value at 0, so it adds nothing but still fires the points event.
        _enemiesPoints.TryGetValue(enemy, out value);
        _points += value * ComboManager.ComboModifier;
        // For example, 10 points with modifier 1.5 adds 15 and shows 15 as the gain; both the
        // total and the gain are truncated to int for display.
        Singleton<UIManager>.Instance.IncrementPoits((int)_points, (int)(value * ComboManager.ComboModifier));
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.PointsIncreased);
    }

    private void SetGameOverPunctuation()
    {
        WinScreenPoints.text = ((int)_points).ToString();
        LoseScreenPoints.text = ((int)_points).ToString();

        // Without Steam, only the screen texts are updated.
        if (!SteamManager.Initialized) return;

        // The stat name is the prefix plus the map index, so map 1 writes BestScore1.
        Steamworks.SteamUserStats.SetStat("BestScore" + Singleton<TimeAttack.GameplayManager>.Instance.CurrentMap, (int)_points);

        // Only maps 0, 1 and 2 have a leaderboard; other indices update none.
        if(Singleton<TimeAttack.GameplayManager>.Instance.CurrentMap == 0)
            SteamLeaderboards.UpdateScore((int)_points);
        else if(Singleton<TimeAttack.GameplayManager>.Instance.CurrentMap == 1)
            SteamLeaderboards2.UpdateScore((int)_points);
        else if (Singleton<TimeAttack.GameplayManager>.Instance.CurrentMap == 2)
            SteamLeaderboards3.UpdateScore((int)_points);
    }
}
