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
    /// <summary>
    /// Filled once, on the first use of Game, so it holds each settable static field of the game's
    /// assembly as it stood before any test ran.
    /// </summary>
    static readonly Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

    static Game()
    {
        foreach (Type type in typeof(Controller).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Constants and readonly statics are skipped: they cannot be set back through
                // reflection, and they never change.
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

    /// <summary>the game started through the player and past the Loading screen: Home shows</summary>
    public static Player Start()
    {
        Fresh();
        Player player = new Player();
        // 10.5 s carries past the Loading screen: Home shows after 0.8 + 0.75 + 0.75 + 8 = 10.3 s.
        player.Run(10.5f);
        return player;
    }

    /// <summary>a stage opened from the Level screen as a person does, the level's progress saved first</summary>
    public static Player Open(string level, int stage, string progress = "0")
    {
        Player player = Start();
        // The key takes the 1-based place of the level in this list: "Easy" gives lvdmk1, "Nomal"
        // lvdmk2 and "Hard" lvdmk3. A name not in the list gives lvdmk0.
        PlayerPrefs.SetString("lvdmk" + (Array.IndexOf(new[] { "Easy", "Nomal", "Hard" }, level) + 1), progress);
        player.Do("click Play");
        player.Do("click " + level);
        player.Do("click " + stage);
        player.Run(3f);
        return player;
    }

    /// <summary>drags the tile of cell (x, y) of a board of that size one cell towards (dx, dy)</summary>
    public static string Slide(this Player player, int size, int x, int y, int dx, int dy)
    {
        // The board is 640 px wide, from x 40 and y 320, and starts at the cell's centre. On a
        // size of 3, a cell is 213.3, so cell (2, 0) starts at (573.3, 426.7), and one step up
        // lands at y 640.
        float cell = 640f / size, fromX = 40f + (x + 0.5f) * cell, fromY = 320f + (y + 0.5f) * cell;
        // Invariant keeps '.' as the decimal point whatever the current culture is.
        return player.Do(FormattableString.Invariant($"drag {fromX} {fromY} {fromX + dx * cell} {fromY + dy * cell}"));
    }

    /// <summary>lays tiles into the open stage (rows from the top; B a battery, L a bulb, N E S W its openings on screen,
    /// X+ a four-way tile pairing top with east, X- top with west), runs RequestMatrix and answers which bulbs are lit</summary>
    public static bool[] Light(params string[] rows)
    {
        GameController game = GameController.main;
        int size = rows.Length;
        RTBObject[,] matrix = new RTBObject[size, size];
        List<RTBObject> bulbs = new List<RTBObject>();
        for (int row = 0; row < size; row++)
        {
            // Cells are split on single spaces, and each row needs at least size of them.
            string[] cells = rows[row].Split(' ');
            for (byte x = 0; x < size; x++)
            {
                string cell = cells[x];
                bool cross = cell.StartsWith("X");
                // An empty cell leaves null in the matrix.
                if (cell == ".")
                {
                    continue;
                }
                RTBObject tile = UnityEngine.Object.Instantiate(game.rtbObjectPrefab).GetComponent<RTBObject>();
                // A four-way tile gets all four openings. Only "X+" sets the pairing flag. The
                // openings go in the order N, E, W, S.
                tile.OnStart(cell[0] == 'B', cell[0] == 'L', false, cross || cell.Contains('N'), cross || cell.Contains('E'), cross || cell.Contains('W'), cross || cell.Contains('S'), cell == "X+", x, (byte)(size - 1 - row));
                // The matrix is indexed [x, y] with y counted from the bottom: on a size of 3, the
                // first row given is y 2.
                matrix[x, size - 1 - row] = tile;
                if (tile.bulb)
                {
                    bulbs.Add(tile);
                }
            }
        }
        Set(game, "matrix", matrix);
        Set(game, "length", (byte)size);
        Set(game, "bulbs", bulbs.ToArray());
        // bulbsIsOn starts all false, with one slot per bulb in the order found (top row first,
        // left to right), so the result lines up with that order.
        Set(game, "bulbsIsOn", new bool[bulbs.Count]);
        typeof(GameController).GetMethod("RequestMatrix", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(game, null);
        return (bool[])typeof(GameController).GetField("bulbsIsOn", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(game);
    }

    static void Set(object target, string field, object value)
    {
        // Only a non-public instance field declared on the target's own type is found. Any other
        // gives null here, and SetValue then throws.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
