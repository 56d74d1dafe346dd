using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh run of the game: the engine is reset and the game's static fields get back
/// the values they had before the first test.
/// </summary>
public abstract class EngineTest
{
    private static readonly List<KeyValuePair<FieldInfo, object>> _gameStatics = ReadGameStatics();

    protected EngineTest()
    {
        EngineHost.Reset();
        EngineHost.ThrowOnError = true;
        foreach (KeyValuePair<FieldInfo, object> field in _gameStatics)
        {
            field.Key.SetValue(null, field.Value);
        }
    }

    private static List<KeyValuePair<FieldInfo, object>> ReadGameStatics()
    {
        List<KeyValuePair<FieldInfo, object>> statics = new List<KeyValuePair<FieldInfo, object>>();
        foreach (System.Type type in typeof(GameCloser).Assembly.GetTypes())
        {
            // The stand-ins keep their own state and EngineHost.Reset clears it.
            string space = type.Namespace ?? "";
            if (type.ContainsGenericParameters || type.FullName.Contains("<") || type == typeof(SteamManager) || type == typeof(MeleeWeaponTrail)
                || (space.StartsWith("UnityEngine") && type != typeof(UnityEngine.PostProcessing.PerformanceManager))
                || space.StartsWith("TMPro") || space.StartsWith("Steamworks") || space.StartsWith("Luminosity") || space == "ProBuilder2.Common")
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    statics.Add(new KeyValuePair<FieldInfo, object>(field, field.GetValue(null)));
                }
            }
        }
        return statics;
    }
}
