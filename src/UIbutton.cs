/*
 * Animates the image's fill from 0 toward 1 while the pointer is over it, and back toward 0 after
 * it leaves, at 10 units per second. Elapsed time comes from real time since startup rather than
 * `Time.deltaTime`, so the animation also runs when the time scale is 0.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIbutton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private Image _buttonImage;
    private float _fillAmount;
    private float _appearSpeed = 10f;
    private bool _isAppearing;
    private float _lastRealtime;

    private void Awake()
    {
        _buttonImage = GetComponent<Image>();
        _fillAmount = 0f;
        _buttonImage.fillAmount = 0f;
    }

    //Resetar configurações ao desabilitar botão
    private void OnDisable()
    {
        _isAppearing = false;
        _fillAmount = 0f;
        _buttonImage.fillAmount = 0f;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Resetting the timestamp on enter and exit makes the first step measure only the time
        // since this event.
        _lastRealtime = Time.realtimeSinceStartup;
        _isAppearing = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _lastRealtime = Time.realtimeSinceStartup;
        _isAppearing = false;
    }

    private void Update()
    {
        if (_isAppearing && _fillAmount < 1f)
        {
            // A 0.05-second frame adds 0.5, so a full fill takes about 0.1 seconds. The last step
            // can push the value slightly past 1, or below 0 on the way out.
            _fillAmount += (Time.realtimeSinceStartup - _lastRealtime) * _appearSpeed;
            _lastRealtime = Time.realtimeSinceStartup;

            _buttonImage.fillAmount = _fillAmount;
        }
        else if (!_isAppearing && _fillAmount > 0f)
        {
            _fillAmount -= (Time.realtimeSinceStartup - _lastRealtime) * _appearSpeed;
            _lastRealtime = Time.realtimeSinceStartup;

            _buttonImage.fillAmount = _fillAmount;
        }
    }
}
