using System;
using System.IO;
using System.Reflection;
using Steamworks;
using TMPro;
using UnityEngine;

// Scene pieces for the Steam-backed tests: the stand-in Steam started as the host's first scene does.
public static class SteamScene
{
    public static void Start()
    {
        SteamStandIn.Reset();
        new GameObject("SteamManager").AddComponent<SteamManager>();
        new GameObject("EventsManager").AddComponent<EventsManager>();
    }

    // Adds T to an inactive object, lets setup fill its fields as the scene would, then activates it.
    public static T Add<T>(Action<T> setup = null) where T : Component => (T)Add(typeof(T), c => setup?.Invoke((T)c));

    public static Component Add(Type type, Action<Component> setup = null)
    {
        GameObject go = new GameObject(type.Name);
        go.SetActive(false);
        Component c = go.AddComponent(type);
        setup?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    public static AchievementsSystem Achievements()
    {
        Add(typeof(AchievementsSystem).Assembly.GetType("SteamAchievementsHelper"));
        return Add<AchievementsSystem>();
    }

    public static TextMeshProUGUI Text(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        return go.AddComponent<TextMeshProUGUI>();
    }

    public static TextMeshProUGUI[] Texts(int count, Transform parent)
    {
        TextMeshProUGUI[] texts = new TextMeshProUGUI[count];
        for (int i = 0; i < count; i++)
        {
            texts[i] = Text("Text" + i, parent);
        }
        return texts;
    }

    public static int Stat(string name)
    {
        SteamUserStats.GetStat(name, out int value);
        return value;
    }

    public static bool Achieved(object name)
    {
        SteamUserStats.GetAchievement(name.ToString(), out bool value);
        return value;
    }

    // A mission asset in Resources "MissionsInformations", as the editor content would hold it.
    public static T Mission<T>(int id, string name, int prize = 0) where T : MissionInformation
    {
        T info = ScriptableObject.CreateInstance<T>();
        info.Name = name;
        info.Description = name + " text";
        info.PrizeMoney = prize;
        typeof(MissionInformation).GetField("_missionID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(info, id);
        EngineHost.RegisterResource("MissionsInformations/" + name, info);
        return info;
    }

    // The title screen's mission list: rows made from a prefab with a text and a "Progress" text.
    public static MissionSystem Missions(int perTime)
    {
        GameObject row = EngineHost.NewPrefab("MissionRow");
        row.AddComponent<RectTransform>();
        EngineHost.NewPrefab("Text", row).AddComponent<TextMeshProUGUI>();
        EngineHost.NewPrefab("Progress", row).AddComponent<TextMeshProUGUI>();
        GameObject container = new GameObject("Missions");
        container.AddComponent<RectTransform>();
        return Add<MissionSystem>(m =>
        {
            m.ActiveMissions = new System.Collections.Generic.List<MissionInformation>();
            m.CurrentMissionsComponents = new System.Collections.Generic.List<BaseMission>();
            m.MissionsPerTime = perTime;
            m.MissionInfoContainer = container;
            m.MissionInfoUIprefab = row;
        });
    }

    // What Debug.Log wrote while run ran (the stand-in logs only with GAME_LOG=1).
    public static string Log(Action run)
    {
        TextWriter previous = Console.Out;
        string previousFlag = Environment.GetEnvironmentVariable("GAME_LOG");
        StringWriter log = new StringWriter();
        Console.SetOut(TextWriter.Synchronized(log));
        Environment.SetEnvironmentVariable("GAME_LOG", "1");
        try
        {
            run();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_LOG", previousFlag);
            Console.SetOut(previous);
        }
        return log.ToString();
    }
}
