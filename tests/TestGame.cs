// Test harness: launches the game as the host does (its scene builder and the engine's frame loop), each
// launch a fresh process as far as the game can tell (its statics back to their first values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestGame
{
    public static string NewFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "wordgame-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Starts the game on the save folder given (a new one when null) and returns that folder.</summary>
    public static string Launch(string saveFolder = null)
    {
        saveFolder = saveFolder ?? NewFolder();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
        Environment.SetEnvironmentVariable("PLAYGAMES_CLOUD_PATH", Path.Combine(saveFolder, "cloud"));
        ResetStatics(typeof(gameController).Assembly);
        Commands.Start(TextWriter.Null);
        return saveFolder;
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    public static string Run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Commands.Execute(command, output, TextWriter.Null);
        }
        return output.ToString();
    }

    /// <summary>A profile made through the game's own save path; the game is then launched on it.</summary>
    public static void LaunchProfile(Action set)
    {
        string save = Launch();
        set();
        saveLoadManager.savePlayer();
        Launch(save);
    }

    /// <summary>The text of the active object of that name (null when none is active).</summary>
    public static string Text(string name)
    {
        return Player.FindActive(name)?.GetComponent<Text>().text;
    }

    /// <summary>PLAY, then Go once the clue has been typed out.</summary>
    public static void PlayAndGo()
    {
        Run("wait 1", "click PlayButton");
        WaitForGo();
        Run("click GoButton", "wait 1");
    }

    /// <summary>Waits (30 s at most) until Go shows, when the clue has been typed out.</summary>
    public static void WaitForGo()
    {
        for (int s = 0; s < 30 && Player.FindActive("GoButton") == null; s++) Run("wait 1");
    }

    /// <summary>The letter board by cell: each active letter's character, '_' for an active empty slot.</summary>
    public static Dictionary<(int x, int y), char> Board()
    {
        Transform board = gameController.gameControllerScript.letterBoard.transform;
        var cells = new Dictionary<(int x, int y), char>();
        for (int i = 0; i < board.childCount; i++)
        {
            GameObject tile = board.GetChild(i).gameObject;
            Vector3 p = tile.transform.localPosition;
            if (tile.activeSelf && (tile.tag == "letter" || tile.tag == "emptySlot"))
                cells[((int)Math.Round(p.x), (int)Math.Round(p.y))] = tile.tag == "letter" ? tile.GetComponent<SpriteRenderer>().sprite.name[0] : '_';
        }
        return cells;
    }

    /// <summary>The cell of the word's i-th letter once solved, in gameLayout's order (3x3 grid, 5x5 from 8 letters).</summary>
    public static (int x, int y) Target(string word, int i)
    {
        int side = word.Length < 8 ? 3 : 5;
        return (i % side - side / 2, side / 2 - i / side);
    }

    /// <summary>The fewest slides (drag commands) that solve the board, breadth-first.</summary>
    public static string[] SolveBoard(string word)
    {
        var cells = Board();
        var keys = cells.Keys.OrderBy(c => c).ToList();
        var paths = new Dictionary<string, List<string>> { { string.Concat(keys.Select(k => cells[k])), new List<string>() } };
        var queue = new Queue<string>(paths.Keys);
        while (queue.Count > 0)
        {
            string s = queue.Dequeue();
            if (word.Select((ch, i) => (ch, i)).All(t => s[keys.IndexOf(Target(word, t.i))] == t.ch)) return paths[s].ToArray();
            for (int a = 0; a < keys.Count; a++)
                for (int b = 0; b < keys.Count; b++)
                    if (s[a] != '_' && s[b] == '_' && Math.Abs(keys[a].x - keys[b].x) + Math.Abs(keys[a].y - keys[b].y) == 1)
                    {
                        char[] n = s.ToCharArray(); n[b] = s[a]; n[a] = '_';
                        string t = new string(n);
                        if (paths.ContainsKey(t)) continue;
                        paths[t] = paths[s].Append($"drag {keys[a].x},{keys[a].y} {keys[b].x},{keys[b].y}").ToList();
                        queue.Enqueue(t);
                    }
        }
        return null;
    }

    public static List<string> Exceptions
    {
        get { return Player.Log.Where(l => l.type == LogType.Exception).Select(l => l.message).ToList(); }
    }

    static Dictionary<FieldInfo, object> firstValues;

    /// <summary>
    /// Puts every static field of the game back to the value it had at the first launch (collections as fresh
    /// copies), as a new process would have it.
    /// </summary>
    static void ResetStatics(Assembly assembly)
    {
        if (firstValues == null)
        {
            firstValues = new Dictionary<FieldInfo, object>();
            foreach (Type type in assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly)
                    {
                        firstValues[field] = Copy(field.GetValue(null));
                    }
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> first in firstValues)
        {
            first.Key.SetValue(null, Copy(first.Value));
        }
    }

    static object Copy(object value)
    {
        if (value is Array array)
        {
            return array.Clone();
        }
        if (value != null && value.GetType().IsGenericType && value is System.Collections.ICollection)
        {
            return Activator.CreateInstance(value.GetType(), value);
        }
        return value;
    }
}
