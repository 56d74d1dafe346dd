/*
 * Culls this object's children by distance to the player: each frame every child is enabled when
 * its distance to the player, less AdditionalOffset, is within range, and disabled otherwise.
 * Children at a lower z than the main camera use BottomCloudsActivationDistance, the rest
 * TopCloudsActivationDistance. StopEvaluationByTime pauses this for a number of seconds, leaving
 * children as they were.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudsManager : MonoBehaviour {

    public float TopCloudsActivationDistance;
    public float BottomCloudsActivationDistance;

    public float AdditionalOffset;

    private Transform[] _clouds;
    private Transform _playerTransform;
    private int _activeCloudsNumber;
    private bool _isEvaluating = true;

    // Use this for initialization
    void Start () {
        // Children are captured once at Start; any added later are never culled.
        _clouds = new Transform[transform.childCount];

        for (int i = 0; i < transform.childCount; i++)
        {
            _clouds[i] = transform.GetChild(i);
        }

        _playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update () {

        if (!_isEvaluating)
        {
            return;
        }

        if (_playerTransform == null)
        {
            return;
        }

        _activeCloudsNumber = 0;

        for (int i = 0; i < _clouds.Length; i++)
        {
            float distanceParameter = 0f;

            if (_clouds[i].position.z < Camera.main.transform.position.z)
            {
                distanceParameter = BottomCloudsActivationDistance;
            }
            else
            {
                distanceParameter = TopCloudsActivationDistance;
            }

            float distance = Vector3.Distance(_clouds[i].position, _playerTransform.position);

            // Example: a child 50 units away with AdditionalOffset 10 is tested as 40 against its
            // range.
            distance -= AdditionalOffset;

            if (distance <= distanceParameter)
            {
                _clouds[i].gameObject.SetActive(true);
                _activeCloudsNumber++;
            }
            else
            {
                _clouds[i].gameObject.SetActive(false);
            }
        }
	}

    public void StopEvaluationByTime(float time)
    {
        StartCoroutine(StopEvaluationCoroutine(time));
    }

    /// <summary>
    /// Overlapping calls each restore evaluation when their own wait ends, so a shorter pause
    /// started earlier can resume evaluation before a longer one finishes.
    /// </summary>
    private IEnumerator StopEvaluationCoroutine(float timeToWait)
    {
        _isEvaluating = false;
        
        yield return new WaitForSeconds(timeToWait);

        _isEvaluating = true;
    }
}
