/*
 * Each frame, swings a material's _DissolveAmount between about 0.3 and 0.5 and this object's
 * scale between about 0.7 and 2. Each value reverses direction once it passes a bound.
 */
using UnityEngine;

public class LineTests : MonoBehaviour
{
    public Material _m;
    public Transform outro;
    private float _dissolveAmount = 0.35f;
    private int _increaseRate = 1;
    private int _increaseRateAux = 1;

    void Update()
    {
        if(_dissolveAmount > 0.5f)
        {
            _increaseRate = -1;
        }
        if (_dissolveAmount < 0.3f)
        {
            _increaseRate = 1;
        }
        // Moves at 0.5 per second, so one sweep across the 0.3 to 0.5 band takes about 0.4
        // seconds.
        _dissolveAmount += Time.deltaTime * _increaseRate * 0.5f;
        _m.SetFloat("_DissolveAmount", _dissolveAmount);
        if(transform.localScale.x > 2)
        {
            _increaseRateAux = -1;
        }
        if (transform.localScale.x < 0.7f)
        {
            _increaseRateAux = 1;
        }
        transform.localScale += Vector3.one * Time.deltaTime * 3 * _increaseRateAux;
    }
}
