using UnityEngine;

/// <summary>
/// UI hook; folder is passed as it is to LocalizationManager.LoadLocalizedText.
/// </summary>
public class ChangeIdiomUI : MonoBehaviour
{
    public void ChangeIdiom(string folder)
    {
        Singleton<LocalizationManager>.Instance.LoadLocalizedText(folder);
    }
}
