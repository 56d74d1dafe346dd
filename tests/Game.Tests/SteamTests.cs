using System.Linq;
using Steamworks;
using TMPro;
using UnityEngine;
using Xunit;
using static SteamScene;

public class SteamTests : EngineTest
{
    private static void Fire(AchievementType type) => Singleton<EventsManager>.Instance.TriggerEvent(type);

    private static void Fire(EventsTypes type) => Singleton<EventsManager>.Instance.TriggerEvent(type);

    private static int Progress(AchievementsSystem system, AchievementType type) => system.AchievementsData.First(a => a.Type == type).CurrentProgress;

    // Achievements

    [Fact]
    public void AchievementsStartFromSteamUnlockOnceAndStoreCountedStats()
    {
        Start();
        SteamUserStats.SetStat("ClonesUsed", 4);
        SteamUserStats.SetAchievement("KillShiva");
        AchievementsSystem system = Achievements();

        new GameObject("Clone").AddComponent<CloneManager>();
        Fire(AchievementType.KillGilgamesh);
        Fire(AchievementType.KillGilgamesh);
        Fire(AchievementType.KillShiva);
        EngineHost.Frame();

        Assert.Equal(5, Stat("ClonesUsed"));
        Assert.True(Achieved(AchievementType.KillGilgamesh));
        Assert.Equal(1, Progress(system, AchievementType.KillGilgamesh));
        Assert.Equal(1, Progress(system, AchievementType.KillShiva));
        Assert.False(Achieved(AchievementType.KillMagicForger));
    }

    [Fact]
    public void WithoutSteamNoAchievementIsDefined()
    {
        SteamStandIn.Reset();
        new GameObject("EventsManager").AddComponent<EventsManager>();
        AchievementsSystem system = Achievements();

        Fire(AchievementType.KillGilgamesh);

        Assert.Empty(system.AchievementsData);
    }

    [Fact]
    public void AllStaffsAndAllBossesUnlockOnlyWhenEachPartIsUnlocked()
    {
        Start();
        Achievements();
        Add<StaffsExtraAchievements>();
        Add<BossExtraAchievements>();
        PlayerSpellsManager spells = Add<PlayerSpellsManager>(p => p.enabled = false);
        spells.ContainedSpells = new[] { SpellsTypes.Fire, SpellsTypes.Frost };
        SteamUserStats.SetStat("FinishedWithArcaneStaff", 1);
        SteamUserStats.SetStat("FinishedWithBasicStaff", 1);
        Fire(AchievementType.CollectFireStaff);
        Fire(AchievementType.CollectFrostStaff);
        Fire(AchievementType.CollectArcaneStaff);
        Fire(AchievementType.KillGilgamesh);
        Fire(AchievementType.KillShiva);
        EngineHost.Frame();

        Fire(EventsTypes.OnTakeStaff);
        Fire(EventsTypes.OnBossDie);
        EngineHost.RunSeconds(2.1f);
        Assert.False(Achieved(AchievementType.CollectAllStaffs));
        Assert.False(Achieved(AchievementType.KillAllBosses));
        Assert.False(Achieved(AchievementType.FinishedWithAllStaffs));
        Assert.True(Achieved(AchievementType.FinishedGameOnce));

        Fire(AchievementType.CollectThunderStaff);
        Fire(AchievementType.KillMagicForger);
        spells.ContainedSpells = new[] { SpellsTypes.Thunder, SpellsTypes.Fire };
        Fire(EventsTypes.OnTakeStaff);
        Fire(EventsTypes.OnBossDie);
        EngineHost.RunSeconds(2.1f);
        Assert.True(Achieved(AchievementType.CollectAllStaffs));
        Assert.True(Achieved(AchievementType.KillAllBosses));
        Assert.True(Achieved(AchievementType.FinishedWithAllStaffs));
    }

    [Fact]
    public void AKillIsFlawlessOnlyWithoutPlayerDamageSinceEnable()
    {
        Start();
        Achievements();
        FlawlesslyKilledAchievementChecker orc = Add<FlawlesslyKilledAchievementChecker>(c => c.AchievementOnDeath = AchievementType.FlawlessKillOrc);
        FlawlesslyKilledAchievementChecker ent = Add<FlawlesslyKilledAchievementChecker>(c => c.AchievementOnDeath = AchievementType.FlawlessKillEnt);

        Fire(EventsTypes.OnPlayerDamage);
        orc.gameObject.SetActive(false);
        orc.gameObject.SetActive(true);
        orc.gameObject.SetActive(false);
        ent.gameObject.SetActive(false);

        Assert.True(Achieved(AchievementType.FlawlessKillOrc));
        Assert.False(Achieved(AchievementType.FlawlessKillEnt));
    }
}
