/*
 * Bobs the object up and down around its starting height, between the start height minus Amplitude
 * and plus Amplitude, at Speed units per second.
 */
using UnityEngine;

public class SimpleFloating : MonoBehaviour
{
    public float Amplitude;
    public float Speed;

    private float _initialY;
    private bool _ascending;

    private void Awake()
    {
        _initialY = transform.position.y;
    }

    private void Update()
    {
        // It starts by descending: with the start at 2 and Amplitude 0.5, it moves down until y is
        // at or below 1.5, then up until y reaches 2.5, and repeats.
        if (_ascending == false)
        {
            if (transform.position.y > _initialY - Amplitude)
            {
                transform.Translate(-transform.up * Time.deltaTime * Speed);
            }
            else
            {
                _ascending = true;
            }
        }
        else
        {
            if (transform.position.y < _initialY + Amplitude)
            {
                transform.Translate(transform.up * Time.deltaTime * Speed);
            }
            else
            {
                _ascending = false;
            }
        }
    }
}
