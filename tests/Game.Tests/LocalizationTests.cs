using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest
{
    [Fact]
    public void EachLanguageFileChangesTheShownTextsAndAnUnknownKeyShowsTheMissingText()
    {
        LocalizationManager.ChosenLanguage = "EN";
        GameObject title = new GameObject("BeginText");
        TextMeshProUGUI tmpText = title.AddComponent<TextMeshProUGUI>();
        title.AddComponent<LocalizedText>().Key = "Begin";
        GameObject pause = new GameObject("ResumeText");
        Text legacyText = pause.AddComponent<Text>();
        pause.AddComponent<LocalizedText>().Key = "Resume";
        GameObject unknown = new GameObject("Unknown");
        TextMeshProUGUI unknownText = unknown.AddComponent<TextMeshProUGUI>();
        unknown.AddComponent<LocalizedText>().Key = "NoSuchKey";

        LocalizationManager manager = new GameObject("Localization").AddComponent<LocalizationManager>();
        EngineHost.Frame();
        Assert.Equal("Begin", tmpText.text);
        Assert.Equal("Resume", legacyText.text);
        Assert.Equal("Text not found", unknownText.text);

        manager.LoadLocalizedText("PortugueseTexts.json");
        Assert.Equal("Começar", tmpText.text);
        Assert.Equal("Continuar", legacyText.text);

        manager.LoadLocalizedText("SpanishTexts.json");
        Assert.Equal("Comenzar", tmpText.text);
        Assert.Equal("Text not found", unknownText.text);
    }
}
