/*
 * Sets the language code from the folder name's prefix, defaulting to EN, then loads that folder's
 * localized text.
 */
using UnityEngine;

public class ChangeIdiomUI : MonoBehaviour
{
    public void ChangeIdiom(string folder)
    {
        LocalizationManager.ChosenLanguage = folder.StartsWith("Portuguese") ? "PT" : folder.StartsWith("Spanish") ? "SPA" : "EN";
        Singleton<LocalizationManager>.Instance.LoadLocalizedText(folder);
    }
}
