/*
 * Records the player's position and health every 0.1 seconds into a rolling buffer covering about
 * 3.5 seconds. A rewind restores the oldest buffered snapshot, provided it is at least three
 * seconds old by the play clock. Start schedules StorePositionInTime with InvokeRepeating, and
 * Update advances a separate play clock. GetPositionInTime compares that clock against the stamps
 * the recorder wrote. Setting the static HasToResetTimer empties the buffer on the next frame, and
 * a rewind then finds nothing until three seconds of new samples exist.
 */
using UnityEngine;
using Luminosity.IO;
using System.Collections.Generic;

/// <summary>
/// A struct to save the player information in a time range.
/// </summary>
public struct TimeInformation
{
    public float Time;
    public int HealthPoints;
    public Vector3 Position;
    public bool IsValid;

    public TimeInformation(float time, int healthPoints, Vector3 position, bool isValid)
    {
        Time = time;
        HealthPoints = healthPoints;
        Position = position;
        IsValid = isValid;
    }
}

/// <summary>
/// Class responsible for storing the movement of the object in a list and then apply these movements in a delayed time.
/// </summary>
public class NormedorSpellManager : MonoBehaviour
{
    #region Private Variables
    private float _previousHP;
    private Vector3 _previousPosition;
    private PlayerManager _playerManager;
    private EntityHealthPoints _playerHP;
    private Transform _transform;
    private float _maximumPositionsNumber;
    private float _timer;
    private float _valueToRemove;
    private float _playerTime;
    private bool _goingBackInTime;

    /// <summary>
    /// Oldest snapshot first: entries are appended at the end and trimmed from index 0.
    /// </summary>
    private List<TimeInformation> _timeInformations = new List<TimeInformation>();
    /// <summary>
    /// Reused scratch value; because TimeInformation is a struct, Add stores a copy, so later edits
    /// leave stored entries unchanged.
    /// </summary>
    private TimeInformation _baseTimeInformation = new TimeInformation();
    private float _totalStoreTime = 3.5f;
    private float _storeTick = .1f;
    #endregion

    #region External Variables

    public GameObject TimeIndicator;

    /// <summary>
    /// Static, so one flag is shared by every instance; Update consumes it and clears it.
    /// </summary>
    public static bool HasToResetTimer = false;

    public GameObject ActivationVFX;

    #endregion

    //Setup initial parameters
    protected void Start()
    {
        _playerManager = GetComponent<PlayerManager>();
        _playerHP = _playerManager.EntityHealthPoints;
        _transform = transform;
        // 3.5 / 0.1 caps the buffer at about 35 snapshots.
        _maximumPositionsNumber = _totalStoreTime / _storeTick;
        InvokeRepeating("StorePositionInTime", 0f, _storeTick);
        _valueToRemove = 0;
    }

    //Update Timer
    private void Update()
    {
        _playerTime += Time.deltaTime;
        if (HasToResetTimer)
        {
            HasToResetTimer = false;
            ResetTime();
        }
    }

    public void ToggleTimeIndicator(bool value)
    {
        TimeIndicator.SetActive(value);
    }

    //Acess and stor an player object position and healthpoints in a certain time
    private void StorePositionInTime()
    {
        if (_goingBackInTime)
            return;

        _baseTimeInformation.Time = _timer;
        _baseTimeInformation.HealthPoints = _playerHP._HealthPoints;
        _baseTimeInformation.Position = transform.position;
        _baseTimeInformation.IsValid = true;

        _timeInformations.Add(_baseTimeInformation);

        // The indicator sits on the oldest snapshot, which is where a successful rewind lands.
        TimeIndicator.transform.position = _timeInformations[0].Position;

        _timer += _storeTick;

        if (_timeInformations.Count > _maximumPositionsNumber)
        {
            _timeInformations.RemoveAt(0);
        }
    }

    //Get a position from a certain time desired
    private TimeInformation GetPositionInTime(float time)
    {
        // With a play clock of 10, timeT is 7. Scanning from the oldest entry, the first stamp at
        // or below 7 wins, so with stamps 6.6 to 10.0 stored, the 6.6 snapshot is returned.
        float timeT = time - _totalStoreTime + 0.5f;
        for (int i = 0; i < _timeInformations.Count; i++)
        {
            if (_timeInformations[i].Time <= timeT)
            {
                return _timeInformations[i];
            }
        }

        // An empty buffer, or one whose stamps are all newer than timeT, yields a default entry
        // marked invalid.
        TimeInformation invalidTimeInformation = new TimeInformation();
        invalidTimeInformation.IsValid = false;

        return invalidTimeInformation;
    }

    public void GoBackInTime(GameObject clone)
    {
        // The effect and the event fire before the validity check, so they happen even when no
        // snapshot is found.
        Instantiate(ActivationVFX, transform.position, Quaternion.identity);
        Singleton<EventsManager>.Instance.TriggerEvent(EventsTypes.BasicSpecial);

        TimeInformation info = GetPositionInTime(_playerTime);

        if (!info.IsValid)
            return;

        _playerHP.SetHealthPoints(info.HealthPoints);
        Singleton<UIManager>.Instance.ChangeHp(_playerHP._HealthPoints, 30);
        transform.position = info.Position;
    }

    public void ResetTime()
    {
        _timeInformations.Clear();
        _valueToRemove = 0;
    }
}
