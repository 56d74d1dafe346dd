/*
 * Loads one language's key-to-text table from a JSON file in the streaming assets folder, answers
 * lookups by key, and then pushes the new texts to every LocalizedText in the scene. Awake chooses
 * the file from the static ChosenLanguage, so that value has to be set before the singleton wakes.
 * Codes other than EN, PT and SPA load nothing, and every lookup then returns the missing-text
 * string.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System;

[Serializable]
public class LocalizationData
{
    public LocalizationItem[] Items;
}

[Serializable]
public class LocalizationItem
{
    public string Key;
    public string Value;
}

public class LocalizationManager : Singleton<LocalizationManager>
{
    public static string ChosenLanguage = "EN";
    private Dictionary<string, string> _localizedText;
    private string _missingTextString = "Text not found";

    protected override void Awake()
    {
        base.Awake();

        if (ChosenLanguage == "EN")
        {
            LoadLocalizedText("EnglishTexts.json");
        }

        if (ChosenLanguage == "PT")
        {
            LoadLocalizedText("PortugueseTexts.json");
        }

        if (ChosenLanguage == "SPA")
        {
            LoadLocalizedText("SpanishTexts.json");
        }

        DontDestroyOnLoad(gameObject);
    }

    public void LoadLocalizedText(string fileName)
    {
        // The table is replaced rather than merged, so calling this again switches language; when
        // the file is missing the new table stays empty.
        _localizedText = new Dictionary<string, string>();
        string filePath = Path.Combine(Application.streamingAssetsPath, fileName);

        if (File.Exists(filePath))
        {
            string dataAsJson = File.ReadAllText(filePath);
            // JsonUtility needs a top-level Items array whose entries have Key and Value fields; a
            // key repeated in the file makes Dictionary.Add throw.
            LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

            for (int i = 0; i < loadedData.Items.Length; i++)
            {
                _localizedText.Add(loadedData.Items[i].Key, loadedData.Items[i].Value);
            }

            UpdateTextsIdiom();
        }
        else
        {
            Debug.Log("Could not find translation file");
        }
    }

    private void UpdateTextsIdiom()
    {
        LocalizedText[] allTexts = FindObjectsOfType<LocalizedText>();

        for (int i = 0; i < allTexts.Length; i++)
        {
            allTexts[i].ChangeTextIdiom();
        }
    }

    /// <summary>
    /// Falls back to _missingTextString both when no table has been built and when the key is
    /// absent.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result = _missingTextString;

        if (_localizedText != null && _localizedText.ContainsKey(key))
        {
            result = _localizedText[key];
        }

        return result;
    }
}
