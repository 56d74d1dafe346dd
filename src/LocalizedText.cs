/*
 * Writes the current language's text for Key into a TextMeshProUGUI on the same object, or else
 * into a legacy UI Text, on start, on enable and whenever LocalizationManager reloads its table.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{
    public string Key;

    private void Start()
    {
        ChangeTextIdiom();
    }

    private void OnEnable()
    {
        ChangeTextIdiom();
    }

    public void ChangeTextIdiom()
    {
        // Until the manager exists this leaves the text as it is.
        if (Singleton<LocalizationManager>.Instance == null)
        {
            return;
        }

        TextMeshProUGUI tmpText = GetComponent<TextMeshProUGUI>();

        if (tmpText != null)
        {
            tmpText.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Key);
        }
        else
        {
            Text unityText = GetComponent<Text>();

            if (unityText != null)
            {
                unityText.text = Singleton<LocalizationManager>.Instance.GetLocalizedValue(Key);
            }
        }
    }
}
