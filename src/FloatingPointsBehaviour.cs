/*
 * Collects point gains through SetFloatText and shows them in batches every half second. Each
 * batch updates this label's running total and shows the summed gain on the first inactive text
 * from Texts. Game over clears the label and idle texts.
 */
using UnityEngine;
using TMPro;


public class FloatingPointsBehaviour : MonoBehaviour {
	public TextMeshProUGUI[] Texts;

    private TextMeshProUGUI _myText;
	private float _timer;
	private int _amount;
	private int _total;
	
	void Start () {
        Singleton<EventsManager>.Instance.StartListening(EventsTypes.GameOver, OnGameOver);
    }

    void OnEnable() {
        // Fetched here, before Start and Update run, because ReleaseFloatText writes to it.
        _myText = GetComponent<TextMeshProUGUI>();
    }
	
	void Update () {
		_timer += Time.deltaTime;
		if (_timer > 0.5f) {
			ReleaseFloatText();
		}
	}

	/// <summary>
	/// Gains are summed between releases: SetFloatText(120, 10) then SetFloatText(130, 10) inside
	/// one half-second window show "130 points" and a single "+20".
	/// </summary>
	void ReleaseFloatText() {
		_timer = 0;
		_myText.text = _total + " points";
		
		if (_amount == 0) {
			return;
		}
		// If every text in Texts is already active, this batch's gain is not shown but is still
		// cleared below.
		foreach (var text in Texts) {
			if (!text.gameObject.activeSelf) {
				text.text = "+" + _amount;
				text.gameObject.SetActive(true);
				break;
			}
		}
		_amount = 0;
	}

	void OnGameOver() {
		_timer = 0;
		_amount = 0;
		_myText.text = string.Empty;
		foreach (var text in Texts) {
			if (!text.gameObject.activeSelf) {
				text.text = string.Empty;
			}
		}
	}

	public void SetFloatText(int total, int amount) {
		_total = total;
		_amount += amount;
	}
}
