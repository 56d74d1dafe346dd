using UnityEngine;

/// <summary>
/// Shakes the local position for shakeDuration seconds of real time after each OnHit, by up to
/// shakeAmount on each axis. Only the shake's own offset is added and taken back, so other scripts
/// may still move the object meanwhile, and it ends where it would be without the shake.
/// </summary>
public class ObjectShake : MonoBehaviour
{
    public float shakeDuration = 0.2f;
    public float shakeAmount = 0.3f;

    private float _timeLeft;
    private Vector3 _offset = Vector3.zero;

    public void OnHit()
    {
        _timeLeft = shakeDuration;
    }

    void LateUpdate()
    {
        transform.localPosition -= _offset;

        if (_timeLeft > 0)
        {
            _timeLeft -= Time.unscaledDeltaTime;
            _offset = new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount));
        }
        else
        {
            _offset = Vector3.zero;
        }

        transform.localPosition += _offset;
    }

    private void OnDisable()
    {
        transform.localPosition -= _offset;
        _offset = Vector3.zero;
        _timeLeft = 0;
    }
}
