/*
 * Per-enemy blackboard shared by states, actions and decisions. It holds the current target, the
 * pending-exit fields `State` uses for exit delays, and four timers. The attack, special and
 * Timer3 timers accumulate in `Update` while running and raise a Passed flag once they reach their
 * limit. The fourth timer is a coroutine that sets `_timerPassed`. The target starts as the
 * Player-tagged object and is replaced from `TargetManager` on enable and on each `ChangeTarget`
 * event. It also offers sphere-cast vision checks and a coroutine that lifts the enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RuntimeAIInformation : MonoBehaviour
{
    public Transform _target;
    Transform _firstTarget;
    bool _provoked;
    [HideInInspector]
    public bool _timerPassed=false;
    [HideInInspector]
    public bool _attackTimerPassed = false;
    [HideInInspector]
    public bool _onAttackTimerPassed = false;
    [HideInInspector]
    public bool _specialTimerPassed = false;
    [HideInInspector]
    public bool _onSpecialTimerPassed = false;
    [HideInInspector]
    public bool _Timer3Passed = false;
    /// <summary>
    /// Exit bookkeeping written by `State`: the state waiting to be entered, whether the exit delay
    /// is counting, its remaining seconds, and whether actions have run since entry.
    /// </summary>
    public State _nextState;
    public bool _isExitingState = false;
    public float _exitTimer;
    public bool _performedOneAction;

    public LayerMask _obstacleMask;
    public LayerMask _targetMask;

    Coroutine timeCoroutine;
    float _attackTimerCounter;
    float _maxAttackTime;
    float _specialTimerCounter;
    float _maxSpecialTime;
    /// <summary>
    /// Starting at 1000 means a Timer3 started before any `ResetTimer3` passes on its first counted
    /// frame for any limit under 1000.
    /// </summary>
    float _Timer3Counter=1000;
    float _maxTime3;
    bool _onTimer3Count;

    HeightAdjust _heightAdjust;
    EnemyManager _enemyManager;

    public bool Provoked { get => _provoked; set => _provoked = value; }

    private void Awake()
    {
        // An object tagged "Player" must exist when this wakes, or this line throws.
        _target = GameObject.FindGameObjectWithTag("Player").transform;
        _firstTarget = _target;
        _enemyManager = GetComponent<EnemyManager>();
        _obstacleMask = 1 << LayerMask.NameToLayer("Collider");
        _targetMask = 1 << LayerMask.NameToLayer("Player");

        _heightAdjust = GetComponent<HeightAdjust>();
    }

    private void OnEnable()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.ChangeTarget, OnTargetChange);
        // Pulls the current target right away, so a target change made while disabled is picked
        // up.
        OnTargetChange();
    }

    private void OnDisable()
    {
        StopAllCoroutines();

        // The null check lets disabling complete when no `EventsManager` instance is available.
        if (Singleton<EventsManager>.Instance != null)
        {
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.ChangeTarget, OnTargetChange);
        }
    }

    private void Update()
    {
        CountAttackTime();
        CountTime3();
        CountSpecialTime();
    }

    /// <summary>
    /// The counter keeps growing past the limit, so the Passed flag stays true until reset.
    /// Example: with a 2 s limit, it turns true on the frame the counter reaches 2.
    /// </summary>
    public void CountAttackTime()
    {
        if (_onAttackTimerPassed)
        {
            _attackTimerCounter += Time.deltaTime;

            if (_attackTimerCounter >= _maxAttackTime)
            {
                _attackTimerPassed = true;
            }
        }
        else
        {
            _attackTimerPassed = false;
        }
    }

    /// <summary>
    /// Timer3 counts like the attack timer but has its own counter and limit.
    /// </summary>
    public void CountTime3()
    {
        if (_onTimer3Count)
        {
            _Timer3Counter += Time.deltaTime;

            if (_Timer3Counter >= _maxTime3)
            {
                _Timer3Passed = true;
            }
        }
        else
        {
            _Timer3Passed = false;
        }
    }

    public void CountSpecialTime()
    {
        if (_onSpecialTimerPassed)
        {
            _specialTimerCounter += Time.deltaTime;

            if (_specialTimerCounter >= _maxSpecialTime)
            {
                _specialTimerPassed = true;
            }
        }
        else
        {
            _specialTimerPassed = false;
        }
    }

    public void ResetAttackTimer()
    {
        _attackTimerPassed = false;
        _attackTimerCounter = 0;
        _onAttackTimerPassed = false;
    }

    public void ResetTimer3()
    {
        _Timer3Passed = false;
        _Timer3Counter = 0;
        _onTimer3Count = false;
    }

    public void ResetSpecialTimer()
    {
        _specialTimerPassed = false;
        _specialTimerCounter = 0;
        _onSpecialTimerPassed = false;
    }

    /// <summary>
    /// The counter is not zeroed here. Example: if 2.5 s have already accumulated, a new 3 s start
    /// passes after only 0.5 more seconds unless `ResetAttackTimer` is called first.
    /// </summary>
    public void StartAttackTimer(float timeToWait)
    {
        _maxAttackTime = timeToWait;
        _onAttackTimerPassed = true;
    }

    public void StartTimer3(float timeToWait)
    {
        // Calls while Timer3 is running are ignored, so the first limit set stays in force until
        // `ResetTimer3`.
        if (_onTimer3Count) return;
        _maxTime3 = timeToWait;
        _onTimer3Count = true;
    }

    public void StartSpecialTimer(float timeToWait)
    {
        _maxSpecialTime = timeToWait;
        _onSpecialTimerPassed = true;
    }

    /// <summary>
    /// Restarts the wait from zero. On an inactive object it returns without effect, since Unity
    /// cannot start a coroutine there.
    /// </summary>
    public void StartTimer(float timeToWait)
    {
        if (!gameObject.activeSelf) return;

        if(timeCoroutine != null)
        {
            StopCoroutine(timeCoroutine);
        }
        timeCoroutine = StartCoroutine(TimerCoroutine(timeToWait));
    }

    IEnumerator TimerCoroutine(float timeToWait)
    {
        _timerPassed = false;
        yield return new WaitForSeconds(timeToWait);
        _timerPassed = true;
    }

    /// <summary>
    /// Read-and-clear: returns true once for each time `Provoked` was set.
    /// </summary>
    public bool GetProvoked()
    {
        if (_provoked)
        {
            _provoked = false;
            return true;
        }else
        {
            return false;
        }
    }

    public void StartJumpFlyCoroutine(float climbVelocity)
    {
        // The lift target is 25 units straight above the current position.
        Vector3 position = new Vector3(transform.position.x, transform.position.y + 25, transform.position.z);
        StartCoroutine(FlyTime(position, climbVelocity));
        
    }

    /// <summary>
    /// After 0.5 s, each frame moves a `climbVelocity * deltaTime` fraction of the remaining
    /// distance. It stops within 1 unit or once `timer` exceeds 1; since `timer` adds
    /// `fixedDeltaTime` per frame, with a 0.02 step that cap is about 50 frames.
    /// </summary>
    IEnumerator FlyTime(Vector3 position, float climbVelocity)
    {
        yield return new WaitForSeconds(0.5f);
        
        float timer = 0;
        while (Vector3.Distance(transform.position, position) > 1)
        {

            if (timer > 1)
            {
                break;
            }

            timer += Time.fixedDeltaTime;
            transform.position = Vector3.Lerp(transform.position, position, climbVelocity * Time.deltaTime);

            yield return null;
        }
    }

    public bool SimulateVision()
    {
        // Sphere cast of radius 1 along the facing direction, up to the enemy's vision distance,
        // blocked by the Collider layer and detecting the Player layer with the "Player" tag.
        var detectedTarget = Singleton<RaycastUtility>.Instance.SphereCastCheckBox(transform.position, transform.forward, 1.0f, _enemyManager.EnemyStats.VisionDistance, _obstacleMask, _targetMask, "Player");
        return detectedTarget;
    }

    public bool SimulateVision(Vector3 direction)
    {
        var detectedTarget = Singleton<RaycastUtility>.Instance.SphereCastCheckBox(transform.position, direction, 1.0f, _enemyManager.EnemyStats.VisionDistance, _obstacleMask, _targetMask, "Player");

        return detectedTarget;
    }

    public void ToggleHeightAdjust(bool state)
    {
    }
    void OnTargetChange()
    {
        _target = Singleton<TargetManager>.Instance.GetTarget();
    }
}
