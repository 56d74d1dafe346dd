using System.Globalization;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimeAttackTests : TimeAttackTest
{
    // 1. Initial screen

    [Fact]
    public void ReturnStartsARoundAndTheScreenShowsTheMoney()
    {
        SteamUserStats.SetStat("Money", 250);
        new GameObject("MoneyManager").AddComponent<MoneyManager>();
        EngineHost.RunSeconds(2.1f);
        Assert.Equal("250", Initial.MoneyText.text);

        EngineHost.Tap(KeyCode.Return);

        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.False(Initial.InitialScreenUI.activeSelf);
        Assert.True(UI.GameplayUI.activeSelf);
    }

    [Fact]
    public void ALockedMapIsRefusedAndTheLeaderboardFollowsTheMap()
    {
        Object.FindObjectOfType<MapManager>().NextMap();
        Initial.ChangeMapNameText();
        EngineHost.Frame();

        Assert.Equal("Desert", Initial.MapName.text);
        Assert.False(Initial.Leaderboards[0].activeSelf);
        Assert.True(Initial.Leaderboards[1].activeSelf);

        EngineHost.Tap(KeyCode.Return);
        Initial.OnStartButton();
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.True(Initial.InitialScreenUI.activeSelf);
    }

    // 2. Maps and buying one

    [Fact]
    public void TheMapCarouselClampsAndEachMapSetsTheLevels()
    {
        MapManager maps = Object.FindObjectOfType<MapManager>();
        MapInfo desert = Find<Transform>("MapManager").GetChild(1).GetComponent<MapInfo>();

        maps.PreviousMap();
        Assert.Equal(0, MapManager._currentMapIndex);
        maps.NextMap();
        maps.NextMap();

        Assert.Equal(1, MapManager._currentMapIndex);
        Assert.Equal("Desert", MapManager.MapName);
        Assert.Equal(1, Gameplay.CurrentMap);
        Assert.False(Gameplay.MapAvaliable);
        Assert.Same(desert.LevelDefinition, Level.LevelDefinition);
        Assert.False(Find<Transform>("MapManager").GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void BuyingAMapSpendsItsCatalogPriceAndUnlocksIt()
    {
        MapStoreRecorder item = DesertStoreItem();
        Object.FindObjectOfType<MapManager>().NextMap();
        MoneyManager.Money = 60;

        item.OnBuyButton();
        Assert.False(item.Map.Avaliable);
        Assert.Equal(60, MoneyManager.Money);

        MoneyManager.Money = 150;
        item.OnBuyButton();

        Assert.Equal(50, MoneyManager.Money);
        Assert.True(item.Map.Avaliable);
        Assert.False(item.BuyButton.interactable);
        SteamUserStats.GetStat("MapDesert", out int bought);
        Assert.Equal(1, bought);
        EngineHost.Tap(KeyCode.Return);
        Assert.True(TimeAttack.GameplayManager.TimeAttackBegan);
        Assert.Same(item.Map.LevelDefinition.Levels[0], Level._currentLevel);
    }

    [Fact]
    public void TheStoreRestoresAPastPurchaseFromTheSteamStat()
    {
        SteamUserStats.SetStat("MapDesert", 1);
        MapStoreRecorder item = DesertStoreItem();

        EngineHost.RunSeconds(1.1f);

        Assert.True(item.Map.Avaliable);
        Assert.False(item.BuyButton.interactable);
    }

    private static MapStoreRecorder DesertStoreItem()
    {
        StoreCatalog catalog = new StoreCatalog();
        catalog.Itens = new[] { new StoreCatalog.CatalogItem { Stat = "MapDesert", Price = 100 } };
        new GameObject("Store").AddComponent<StoreManager>().Catalog = catalog;
        MapStoreRecorder item = new GameObject("DesertItem").AddComponent<MapStoreRecorder>();
        item.StatName = "MapDesert";
        item.BuyButton = item.gameObject.AddComponent<Button>();
        item.Map = Find<Transform>("MapManager").GetChild(1).GetComponent<MapInfo>();
        return item;
    }

    // 3. The round

    [Fact]
    public void ARoundSpawnsByStageCountsDownAndIsWonThroughTheMayhemPortal()
    {
        LevelDefinition normal = Level.LevelDefinition;
        EngineHost.Tap(KeyCode.Return);
        EngineHost.RunSeconds(1f);
        Assert.True(Find<TimeAttackTutorial>("Canvas").TutorialUI.activeSelf);

        EngineHost.RunSeconds(8f);
        Assert.Equal(3, Level.Enemies.Count);
        Assert.InRange(float.Parse(Find<MatchTimeBehaviour>("MatchTime").TimerText.text, CultureInfo.InvariantCulture), 10.9f, 11.1f);
        Assert.False(Find<TimeAttackTutorial>("Canvas").TutorialUI.activeSelf);

        EngineHost.RunSeconds(2f);
        Assert.Same(normal.Levels[1], Level._currentLevel);

        EngineHost.RunSeconds(9.1f);
        Assert.Same(Level.LevelDefinitionDoom.Levels[0], Level._currentLevel);
        Assert.True(UI.MayhemIndicator.activeSelf);
        Assert.False(Find<MatchTimeBehaviour>("MatchTime").TimerText.gameObject.activeSelf);
        Assert.False(Gameplay.MayhemPortal.activeSelf);

        EngineHost.RunSeconds(5f);
        Assert.True(Gameplay.MayhemPortal.activeSelf);
        TimeAttackRun.PlayRound(1200);

        Assert.True(Gameplay.Won);
        Assert.False(TimeAttack.GameplayManager.TimeAttackBegan);
    }
}
