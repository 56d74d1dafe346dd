/*
 * Slides a collectibles panel down into view when something is collected, and back up after it has
 * rested on screen for three seconds. Collect calls update the amount text or a key icon and
 * restart that timer, and Update eases the panel toward whichever position is current. Pause and
 * map events pin the panel on screen and suspend Update until the matching unpause or hide event
 * releases it.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CollectiblesUI : MonoBehaviour
{
    public RectTransform UItransform;
    public TextMeshProUGUI UIText;
    public float Yoffset;
    public Image[] KeysImages;
    public Sprite[] KeysDeactivatedSprite;
    public Sprite[] KeysActivatedSprite;

    Vector3 _outScreenPosition;
    Vector3 _onScreenPosition;
    bool _isAppearing;
    float _timeOnScreen;
    bool _forcedAppearing;

    void Awake()
    {
        _outScreenPosition = this.UItransform.localPosition;
        // The on-screen spot is Yoffset local units below the starting spot; for example, Yoffset
        // 50 moves the panel down 50 units.
        _onScreenPosition = this.UItransform.localPosition - Vector3.up * Yoffset;
    }

    void OnEnable()
    {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.PauseGame, PutOnScreen);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.UnpauseGame, RemoveFromScreen);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnShowMap, PutOnScreen);
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.OnHideMap, RemoveFromScreen);
    }

    void OnDisable()
    {
        if (Singleton<EventsManager>.Instance != null)
        {
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.PauseGame, PutOnScreen);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.UnpauseGame, RemoveFromScreen);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnShowMap, PutOnScreen);
            Singleton<EventsManager>.Instance.StopListening(EventsTypes.OnHideMap, RemoveFromScreen);
        }
    }

    void Update()
    {
        if (_forcedAppearing)
        {
            return;
        }

        if (_isAppearing)
        {
            if (LerpToDestiny(_onScreenPosition))
            {
                // The timer only runs once the panel has arrived, so the three seconds count from
                // arrival, not from the collect call.
                _timeOnScreen += Time.deltaTime;
                if (_timeOnScreen > 3)
                {
                    TimeOnScreenPassed();
                }
            }
        }
        else
        {
            LerpToDestiny(_outScreenPosition);
        }

    }

    public void OnCollectByAmount(float currentAmount)
    {
        this.UIText.text = currentAmount.ToString();
        _isAppearing = true;
        _timeOnScreen = 0;
    }
    public void OnCollectByID(int ID)
    {
        // ID indexes the image array and both sprite arrays, so all three must share order and
        // length.
        KeysImages[ID].sprite = KeysActivatedSprite[ID];
        _isAppearing = true;
        _timeOnScreen = 0;
    }

    void TimeOnScreenPassed()
    {
        _isAppearing = false;
    }

    bool LerpToDestiny(Vector3 destinyPosition)
    {
        float dist = Vector3.Distance(this.UItransform.localPosition, destinyPosition);
        // Lerp by deltaTime*5 closes a fraction of the gap each frame (about 8% at 60 fps) and
        // never lands exactly, so the 0.1 threshold is what counts as arrival.
        if (dist > 0.1f)
        {
            Vector3 resultPosition = Vector3.Lerp(this.UItransform.localPosition, destinyPosition, Time.deltaTime * 5);
            this.UItransform.localPosition = resultPosition;
            return false;
        }
        return true;
    }

    void PutOnScreen()
    {
        _forcedAppearing = true;
        this.UItransform.localPosition = _onScreenPosition;
    }
    void RemoveFromScreen()
    {
        _forcedAppearing = false;
        // If a collect popup is still running, the panel stays where it is so that Update can
        // finish the popup.
        if (!_isAppearing)
        {
            this.UItransform.localPosition = _outScreenPosition;
        }
    }
}
