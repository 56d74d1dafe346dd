/*
 * Checks that LocalizedText components on TextMeshPro and legacy Text objects show the strings of
 * whichever language file LocalizationManager loaded last, and that the credits scene shows the
 * panel for the language picked on the title. ChosenLanguage is static, so each test sets it to
 * "EN" before building anything, and Dispose sets it back. A key that a file lacks, or a language
 * whose file does not load, shows "Text not found".
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LocalizationTests : EngineTest, IDisposable
{
    /// <summary>
    /// ChosenLanguage keeps its value after a test ends, so a test that switched language would
    /// otherwise change the first texts the next test reads.
    /// </summary>
    public void Dispose()
    {
        LocalizationManager.ChosenLanguage = "EN";
    }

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
        // One frame runs the start-up of the new manager and of the three texts, which existed
        // before the manager, before English is expected.
        EngineHost.Frame();
        Assert.Equal("Begin", tmpText.text);
        Assert.Equal("Resume", legacyText.text);
        Assert.Equal("Text not found", unknownText.text);

        // A load is expected to refresh texts already on screen at once, with no frame between the
        // call and the asserts.
        manager.LoadLocalizedText("PortugueseTexts.json");
        Assert.Equal("Começar", tmpText.text);
        Assert.Equal("Continuar", legacyText.text);

        manager.LoadLocalizedText("SpanishTexts.json");
        Assert.Equal("Comenzar", tmpText.text);
        // The unknown key still shows the missing string after a second language, so a miss is not
        // kept as an earlier language's value.
        Assert.Equal("Text not found", unknownText.text);
    }

    [Theory]
    [InlineData("PortugueseTexts.json", "Começar", "CreditsPT")]
    [InlineData("SpanishTexts.json", "Comenzar", "CreditsSPA")]
    public void ChoosingALanguageOnTheTitleShowsTheTextsAndTheCreditsInIt(string file, string begin, string credits)
    {
        LocalizationManager.ChosenLanguage = "EN";
        ChangeIdiomUI idiom = null;
        TextMeshProUGUI beginText = null;
        MenuScene.Load("BeginScreen", 0, () =>
        {
            new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
            idiom = new GameObject("Idiom").AddComponent<ChangeIdiomUI>();
            beginText = MenuScene.Add<TextMeshProUGUI>("BeginText");
            beginText.gameObject.AddComponent<LocalizedText>().Key = "Begin";
        });
        EngineHost.Frame();
        Assert.Equal("Begin", beginText.text);
        // ChangeIdiom takes the same file name that LoadLocalizedText does.
        idiom.ChangeIdiom(file);
        Assert.Equal(begin, beginText.text);

        CreditsTextsLocalization shown = null;
        // The credits scene loads after the choice, so the language has to outlast the scene
        // change. The English panel stays hidden and only the chosen language's panel turns on:
        // SpanishTexts.json gives "CreditsSPA".
        MenuScene.Load("CreditsScreen_BeginScreen", 3, () =>
        {
            shown = MenuScene.Add<CreditsTextsLocalization>("Credits");
            shown.CreditsEN = MenuScene.Hidden("CreditsEN");
            shown.CreditsPT = MenuScene.Hidden("CreditsPT");
            shown.CreditsSPA = MenuScene.Hidden("CreditsSPA");
        });
        Assert.False(shown.CreditsEN.activeSelf);
        // The two panel flags are folded into one name so each InlineData row can state its
        // expected panel, and "none" means neither turned on.
        Assert.Equal(credits, shown.CreditsPT.activeSelf ? "CreditsPT" : shown.CreditsSPA.activeSelf ? "CreditsSPA" : "none");
    }

    [Fact]
    public void AMissingTranslationFileLeavesTheMissingTextString()
    {
        LocalizationManager manager = new GameObject("Localization").AddComponent<LocalizationManager>();
        new GameObject("Idiom").AddComponent<ChangeIdiomUI>().ChangeIdiom("FrenchTexts.json");
        GameObject later = new GameObject("QuitText");
        // The object stays inactive until its key is set, so LocalizedText starts up with Key
        // already filled in.
        later.SetActive(false);
        TextMeshProUGUI text = later.AddComponent<TextMeshProUGUI>();
        later.AddComponent<LocalizedText>().Key = "Quit";
        later.SetActive(true);
        Assert.Equal("Text not found", text.text);
    }
}
