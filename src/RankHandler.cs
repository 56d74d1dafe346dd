/*
 * Tracks a letter rank between SetupInitialRank and DisableRank, and it titles the run when the
 * player dies. SetupInitialRank starts at S with a full bar. DecreaseBarValue, fed by
 * MobRankManager, refills the bar and drops one letter each time the bar empties, stopping at D.
 * DisableRank adds the current letter's points to a static total, checks achievements and raises
 * the Steam BestScore stat. On death, a coroutine moves the object under the UI, plays an
 * animation and shows a title chosen from the total.
 */
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pairs a title with a score threshold. RankEvidenceCoroutine shows the first title whose
/// MinimumScore is above the point total.
/// </summary>
public struct ScoreTitle
{
    public string Title;
    public float MinimumScore;

    public ScoreTitle(string title, float minimumScore)
    {
        Title = title;
        MinimumScore = minimumScore;
    }
}

public class RankHandler : Singleton<RankHandler> {
    public GameObject RankEvaluationObjects;
    public TextMeshProUGUI RankText;
    public TextMeshProUGUI RankValue;
    public Image RankBar;
    public TextMeshProUGUI CongratulationsText; 

    /// <summary>
    /// Starts true and is cleared by OnlyRankASAchievement the first time points are paid out below
    /// rank A. Nothing here sets it back.
    /// </summary>
    public bool OnlyRankS = true;

    public List<ScoreTitle> Titles = new List<ScoreTitle>();

    // RankPoints property
    private static int _rankPoints;
    /// <summary>
    /// The backing field is static, so the total is shared by all instances and outlives any single
    /// RankHandler. The setter also writes RankValue, so that label must be assigned before the
    /// first assignment.
    /// </summary>
    public int RankPoints
    {
        get
        {
            return _rankPoints;
        }
        set
        {
            RankValue.text = value.ToString();
            _rankPoints = value;
        }
    }

    private float _barValue;

    private struct RankDefinition
    {
        public string Name;
        public int Value;

        public RankDefinition(string name, int value)
        {
            Name = name;
            Value = value;
        }
    }

    /// <summary>
    /// Keys 0 to 4 map D, C, B, A and S. _currentRanking is a key into this map, and the entry's
    /// Value is the number of points DisableRank awards.
    /// </summary>
    private Dictionary<int, RankDefinition> _rankings;
    private int _currentRanking;
    private GameObject _player;

    /// <summary>
    /// Seconds accumulated in Update while the component is enabled. RankInTimeAchievement compares
    /// it with its time limits.
    /// </summary>
    private float _timer;

    // ---------------------------------------------
    // Description: Awake
    // ---------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        _player = GameObject.FindGameObjectWithTag("Player");

        RankDefinition Dranking = new RankDefinition("D", 20);
        RankDefinition Cranking = new RankDefinition("C", 40);
        RankDefinition Branking = new RankDefinition("B", 60);
        RankDefinition Aranking = new RankDefinition("A", 80);
        RankDefinition Sranking = new RankDefinition("S", 150);

        _rankings = new Dictionary<int, RankDefinition>();
        _rankings.Add(0, Dranking);
        _rankings.Add(1, Cranking);
        _rankings.Add(2, Branking);
        _rankings.Add(3, Aranking);
        _rankings.Add(4, Sranking);

        // Titles must stay in ascending MinimumScore order, because the title search stops at the
        // first threshold above the total.
        Titles.Add(new ScoreTitle("Frog", 500f));
        Titles.Add(new ScoreTitle("Initiate", 1000f));
        Titles.Add(new ScoreTitle("Acolyte", 1500f));
        Titles.Add(new ScoreTitle("Apprentice", 2000f));
        Titles.Add(new ScoreTitle("Sorcerer", 2500f));
        Titles.Add(new ScoreTitle("Wizard", 3000f));
        Titles.Add(new ScoreTitle("Mage", 3500f));
        Titles.Add(new ScoreTitle("True Mage", 4000f));
        Titles.Add(new ScoreTitle("Grand Mage", 4500f));
        Titles.Add(new ScoreTitle("Arkmage", 5000f));
        Titles.Add(new ScoreTitle("Divine", 5001f));

        RankEvaluationObjects.SetActive(false);
        RankValue.text = _rankPoints.ToString();
        RankText.text = string.Empty;

        if(SteamManager.Initialized)
        {
            int x = 0;
            SteamUserStats.GetStat("BestScore", out x);
        }
    }

    private void Update()
	{
        _timer += Time.deltaTime;
	}

	// ---------------------------------------------
	// Description: OnEnable
	// ---------------------------------------------
	private void OnEnable()
    {
        if (EventsManager.Instance != null)
        {
            EventsManager.Instance.StartListening(EventsTypes.OnPlayerDie, OnPlayerDeath);
        }
    }

    // ---------------------------------------------
    // Description: OnDisable
    // ---------------------------------------------
    private void OnDisable()
    {
        if (EventsManager.Instance != null)
        {
            EventsManager.Instance.StopListening(EventsTypes.OnPlayerDie, OnPlayerDeath);
        }

		if(SteamManager.Initialized)
		{
        }
	}

    // ---------------------------------------------
    // Description: SetupInitialRank
    // ---------------------------------------------
    public void SetupInitialRank()
    {
        // In the boss room the whole rank object is switched off and no rank is set up.
        if(Portal.OnBossRoom)
        {
            gameObject.SetActive(false);
            enabled = false;
            return;
        }

        _barValue = 1f;
        RankBar.fillAmount = _barValue;
        // Starts at the highest key, 4, so every phase begins at S with 150 points at stake.
        _currentRanking = _rankings.Count - 1;
        RankText.text = _rankings[_currentRanking].Name;

        RankEvaluationObjects.SetActive(true);
        RankBar.gameObject.SetActive(true);
    }

    // ---------------------------------------------
    // Description: DisableRank
    // ---------------------------------------------
    public void DisableRank()
    {
        IncreaseRankPoints();
        RankEvaluationObjects.SetActive(false);
    }

    private void IncreaseRankPoints()
    {
        // Adds the current letter's Value through the property, so the label updates too. For
        // example, ending at A adds 80.
        RankPoints += _rankings[_currentRanking].Value;

        if (FloatingCombatText.Instance != null)
        {
            FloatingCombatText.Instance.OnEntityRankPoints(_player.gameObject, _rankings[_currentRanking].Value);
        }

        HandleAchievements();

        // BestScore is only written when the new total beats the stored value.
        if(SteamManager.Initialized)
        {
            int x = 0;
            SteamUserStats.GetStat("BestScore", out x);
            if(RankPoints > x)
            {
                SteamUserStats.SetStat("BestScore", RankPoints);
            }
        }
    }

    // ---------------------------------------------
    // Description: DecreaseBarValue
    // ---------------------------------------------
    public void DecreaseBarValue(float amount)
    {
        // Once the bar is hidden, which happens on reaching D, any further drain is ignored.
        if (!RankBar.gameObject.activeSelf)
        {
            return;
        }

        _barValue -= amount;

        // An empty bar refills and drops one letter. For example, at S with 0.03 left, a 0.05 hit
        // gives -0.02, so the rank becomes A with a full bar. Reaching D hides the bar, so the key
        // never goes below 0.
        if (_barValue <= 0)
        {
            _barValue = 1f;
            _currentRanking--;
            RankText.text = _rankings[_currentRanking].Name;

            if (_currentRanking <= 0)
            {
                RankBar.gameObject.SetActive(false);
                return;
            }
        }

        RankBar.fillAmount = _barValue;
    }

    private void OnPlayerDeath()
    {
        StartCoroutine(RankEvidenceCoroutine());
    }

    /// <summary>
    /// Hides the rank labels, waits two seconds, then reparents under UIManager and fires the
    /// Evidence trigger. After one more second it shows the title.
    /// </summary>
    private IEnumerator RankEvidenceCoroutine()
    {
        RankEvaluationObjects.SetActive(false);
        RankText.gameObject.SetActive(false);

        yield return new WaitForSeconds(2f);
        transform.parent = UIManager.Instance.transform;
        GetComponent<Animator>().SetTrigger("Evidence");

        yield return new WaitForSeconds(1f);
        CongratulationsText.gameObject.SetActive(true);
        // Defaults to the last title, then takes the first one whose MinimumScore exceeds the
        // total. For example, 1200 points passes Frog (500) and Initiate (1000) and picks Acolyte
        // (1500), while 5001 or more keeps Divine.
        CongratulationsText.text = Titles[Titles.Count - 1].Title;
        for (int i = 0; i < Titles.Count; ++i)
        {
            if (_rankPoints < Titles[i].MinimumScore)
            {
                CongratulationsText.text = Titles[i].Title;
                break;
            }
        }
    }

    #region Achievements
    private void HandleAchievements()
    {
        OnlyRankASAchievement();
        RankInTimeAchievement();
    }

    private void OnlyRankASAchievement()
    {
        // Any payout below A clears OnlyRankS. A payout at A or S on level 2 or 3 triggers that
        // level's event, but only when Steam is up.
        if (_rankings[_currentRanking].Name != "A" && _rankings[_currentRanking].Name != "S")
        {
            OnlyRankS = false;
            return;
        }

        if(!SteamManager.Initialized)
		{
            return;
		}

        if (LevelLoader.CurrentLevel == 2)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.LevelTwoManyRankS);
        }
        if (LevelLoader.CurrentLevel == 3)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.LevelThreeManyRankS);
        }
    }

    /// <summary>
    /// Each tier is checked separately. For example, 2500 points at 500 seconds misses A's
    /// 300-second limit, meets B (2000 within 600) and falls short of C's 3000.
    /// </summary>
    private void RankInTimeAchievement()
    {
        int scoreA = 1000;
        int scoreB = 2000;
        int scoreC = 3000;

        float timeA = 300;
        float timeB = 600;
        float timeC = 900;

        if (_rankPoints >= scoreA && _timer <= timeA)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.ScoreInTimeA);
        }
        if (_rankPoints >= scoreB && _timer <= timeB)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.ScoreInTimeB);
        }
        if (_rankPoints >= scoreC && _timer <= timeC)
        {
            EventsManager.Instance.TriggerEvent(AchievementType.ScoreInTimeC);
        }
    }
    #endregion Achievements
}
