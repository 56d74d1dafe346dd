/*
 * Drives time-attack pacing while GameplayManager.TimeAttackBegan is set. Each frame it advances
 * the level clock and spawns a weighted random enemy name through TA_SpawnerManager when the delay
 * and the cap allow. After TimeToDoom seconds it switches to the doom level list and raises
 * InitMayhem. Game begin and game over both reset the clocks, the level index and the enemy list.
 */
using System.Collections;
using System.Collections.Generic;
using TimeAttack;
using UnityEngine;

public class LevelManager : Singleton<LevelManager>
{
    public LevelDefinition LevelDefinition;
    public LevelDefinition LevelDefinitionDoom;
    
    /// <summary>
    /// Counted against each level's MaxEnemies; EnemiesOutOfBattle also removes off-screen entries
    /// from this list.
    /// </summary>
    public List<GameObject> Enemies = new List<GameObject>();

    public float TimeToDoom = 60f;
    public float CurrentTimeToDoom;
    bool IsOnDoom;

    private int CurrentLevelIndex;
    public Level _currentLevel;

    private TA_SpawnerManager SpawnerManager;
    private float _currentLevelTime;
    private float _currentSpawnDelayTime;

    private bool _timeAttackBegan;
    
    private bool _canSpawn = true;
    #region Unity Methods

    void Start()
    {
        SpawnerManager = GetComponent<TA_SpawnerManager>();
        _currentLevel = LevelDefinition.Levels[0];
        
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameBegin_TimeAttack, OnRestartGame);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnRestartGame);
    }

    void Update()
    {
        if (TimeAttack.GameplayManager.TimeAttackBegan)
        {
            CountLevelTime();
            VerifySpawnDelay();

            VerifyDoomTime();
        }
    }
    #endregion

    #region LateStart

    /// <summary>
    /// Runs for both GameBegin_TimeAttack and GameOver, so each new run starts at level 0 of the
    /// normal list, outside doom.
    /// </summary>
    private void OnRestartGame()
    {
        Enemies.Clear();
        IsOnDoom = false;
        CurrentLevelIndex = 0;
        _currentLevel = LevelDefinition.Levels[0];
        _currentLevelTime = 0;
        _currentSpawnDelayTime = 0;
        CurrentTimeToDoom = 0;
    }

    #endregion

    void VerifyDoomTime()
    {
        CurrentTimeToDoom += Time.deltaTime;
        // IsOnDoom limits this to one switch per run; the clock keeps counting afterwards.
        if (CurrentTimeToDoom >= TimeToDoom && !IsOnDoom)
        {
            IsOnDoom = true;
            _currentLevelTime = 0;
            CurrentLevelIndex = 0;
            _currentLevel = LevelDefinitionDoom.Levels[CurrentLevelIndex];
            Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.InitMayhem);
        }
    }
    
    private void VerifySpawnDelay()
    {
        // The timer keeps running while the cap is reached or spawning is paused, so once room
        // frees up, a spawn follows at once if the delay has already passed.
        _currentSpawnDelayTime += Time.deltaTime;

        if(Enemies.Count >= _currentLevel.MaxEnemies || !_canSpawn)
            return;

        if (_currentSpawnDelayTime >= _currentLevel.SpawnDelay)
        {
            _currentSpawnDelayTime = 0;

            SpawnerManager.Spawn(GetEnemy());

        }
    }

    public void PauseSpawnForTime(float timeToWait)
    {
        StartCoroutine(PauseSpawnCoroutine(timeToWait));
    }

    /// <summary>
    /// Overlapping pauses don't stack: the first coroutine to finish sets _canSpawn back to true.
    /// WaitForSeconds uses scaled time.
    /// </summary>
    IEnumerator PauseSpawnCoroutine(float timeToWait)
    {
        _canSpawn = false;
        yield return new WaitForSeconds(timeToWait);
        _canSpawn = true;
    }

    private EnemiesRate GetCurrentEnemiesRate()
    {
        // Picks one of the level's rate tables with equal chance; the int overload of Random.Range
        // excludes the upper bound.
        int randomIndex = Random.Range(0, _currentLevel.EnemiesRate.Length);
        return _currentLevel.EnemiesRate[randomIndex];
    }

    private string GetEnemy()
    {
        EnemiesRate currentRate = GetCurrentEnemiesRate();
        // The bands are laid end to end in field order. With Goblin at 10 and Beholder at 10, a
        // roll of 5 gives Goblin and a roll of 15 gives Beholder. A roll past the sum of all
        // weights returns string.Empty.
        float rand = Random.Range(0f, 100f);
        float minRange = 0;

        if (rand < currentRate.Goblin) return "Goblin";
        minRange += currentRate.Goblin;
        if (rand > minRange && rand < minRange + currentRate.Beholder) return "Beholder";
        minRange += currentRate.Beholder;
        if (rand > minRange && rand < minRange + currentRate.Imp) return "Imp";
        minRange += currentRate.Imp;
        if (rand > minRange && rand < minRange + currentRate.Necromancer) return "Necromancer";
        minRange += currentRate.Necromancer;
        if (rand > minRange && rand < minRange + currentRate.Armadillo) return "Armadillo";
        minRange += currentRate.Armadillo;
        if (rand > minRange && rand < minRange + currentRate.RedImp) return "RedImp";
        minRange += currentRate.RedImp;
        if (rand > minRange && rand < minRange + currentRate.RedNecromancer) return "RedNecromancer";
        minRange += currentRate.RedNecromancer;
        if (rand > minRange && rand < minRange + currentRate.Wolf) return "Wolf";
        minRange += currentRate.Wolf;
        if (rand > minRange && rand < minRange + currentRate.Orc) return "Orc";
        minRange += currentRate.Orc;
        if (rand > minRange && rand < minRange + currentRate.SpellCaster) return "SpellCaster";
        minRange += currentRate.SpellCaster;
        if (rand > minRange && rand < minRange + currentRate.Golem) return "Golem";
        minRange += currentRate.Golem;
        if (rand > minRange && rand < minRange + currentRate.Ent) return "Ent";
        minRange += currentRate.Ent;
        if (rand > minRange && rand < minRange + currentRate.RedGoblin) return "RedGoblin";
        minRange += currentRate.RedGoblin;
        if (rand > minRange && rand < minRange + currentRate.BlueGoblin) return "BlueGoblin";

        return string.Empty;
    }


    private void CountLevelTime()
    {
        _currentLevelTime += Time.deltaTime;

        // Past the end of the current list, the index keeps rising but _currentLevel stays on the
        // last level reached, so that level repeats its duration over and over.
        if (_currentLevelTime >= _currentLevel.LevelDuration)
        {
            _currentLevelTime = 0;
            CurrentLevelIndex++;

            if (IsOnDoom == false)
            {
                if (CurrentLevelIndex < LevelDefinition.Levels.Length)
                {
                    _currentLevel = LevelDefinition.Levels[CurrentLevelIndex];
                }
            }
            else
            {
                if (CurrentLevelIndex < LevelDefinitionDoom.Levels.Length)
                {
                    _currentLevel = LevelDefinitionDoom.Levels[CurrentLevelIndex];
                }
            }

        }
    }

}
