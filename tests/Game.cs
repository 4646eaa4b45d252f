// Test helper: a fresh start of the game, as Unity gives one at each run: the engine's world and settings
// cleared, and the game's static fields back to their first values. The state is static, so tests run one at a time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
    static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

    static Game()
    {
        foreach (Type type in typeof(Controller).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (!field.IsLiteral && !field.IsInitOnly)
                {
                    firstValues[field] = field.GetValue(null);
                }
            }
        }
    }

    public static void Fresh()
    {
        Engine.Reset();
        foreach (KeyValuePair<FieldInfo, object> first in firstValues)
        {
            first.Key.SetValue(null, first.Value);
        }
    }
}
