// The host's commands: turn typed lines into frames, clicks and touches, and print what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;

public static class Commands
{
    static int logSeen;   // Player.Log entries already checked for errors

    /// <summary>Starts the player on the game's scene (a fresh engine; the save folder is kept).</summary>
    public static void Start(TextWriter errors = null)
    {
        Player.BuildScene = SceneBuilder.Build;
        Player.Start();
        logSeen = 0;
        ReportErrors(errors ?? Console.Error);
    }

    /// <summary>Runs one command line; returns false on "quit". Errors logged meanwhile go to <paramref name="errors"/> (default standard error).</summary>
    public static bool Execute(string line, TextWriter output, TextWriter errors = null)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        try
        {
            switch (words[0])
            {
                case "quit": return false;
                case "wait": Player.RunSeconds(Number(words[1])); break;
                case "click": Click(words[1], output); break;
                case "drag": Drag(Cell(words[1]), Cell(words[2]), output); break;
                case "hold": Hold(Cell(words[1]), Number(words[2]), output); break;
                case "tap": Tap(words[1], output); break;
                case "show": Show(output); break;
                case "ios": Ios(words, line, output); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
        {
            output.WriteLine("bad command: " + line.Trim());
        }
        ReportErrors(errors ?? Console.Error, line.Trim());
        return true;
    }

    /// <summary>Names the exception and error log lines not reported yet (the engine already wrote them, with stacks, to standard error).</summary>
    public static void ReportErrors(TextWriter errors, string after = "start")
    {
        var log = Player.Log;
        if (logSeen > log.Count) logSeen = 0;   // the player was started again
        for (; logSeen < log.Count; logSeen++)
            if (log[logSeen].type == LogType.Exception || log[logSeen].type == LogType.Error)
                errors.WriteLine("! after '" + after + "': " + log[logSeen].message);
    }

    static void Click(string name, TextWriter output)
    {
        GameObject go = Player.FindActive(name);
        if (go == null) output.WriteLine("click: no active object named " + name);
        else if (!Player.Click(go)) output.WriteLine("click: " + name + " is not clickable");
    }

    // Touch the letter-board cell a, move onto cell b, lift; then let the slide (0.23 s) finish.
    static void Drag(Vector2 a, Vector2 b, TextWriter output)
    {
        if (!BoardPoint(a, out Vector2 from, output) || !BoardPoint(b, out Vector2 to, output)) return;
        Player.QueueTouch(from, TouchPhase.Began);
        Player.QueueTouch(to, TouchPhase.Moved);
        Player.QueueTouch(to, TouchPhase.Ended);
        Frames(3 + 10);
    }

    // Touch a cell and keep the finger on it for s seconds.
    static void Hold(Vector2 cell, float seconds, TextWriter output)
    {
        if (!BoardPoint(cell, out Vector2 p, output)) return;
        int n = (int)Math.Round(seconds * 30);
        Player.QueueTouch(p, TouchPhase.Began);
        for (int i = 0; i < n; i++) Player.QueueTouch(p, TouchPhase.Stationary);
        Player.QueueTouch(p, TouchPhase.Ended);
        Frames(n + 2);
    }

    // Touch and lift on an object; a button on it is clicked in the frame the touch ends.
    static void Tap(string name, TextWriter output)
    {
        GameObject go = Player.FindActive(name);
        if (go == null) { output.WriteLine("tap: no active object named " + name); return; }
        Vector2 p = ScreenPoint(go.transform.position);
        Player.QueueTouch(p, TouchPhase.Began);
        Player.Frame();
        Player.QueueTouch(p, TouchPhase.Ended);
        Player.Frame();
        if (go.GetComponent<Button>() != null) Player.Click(go);
    }

    // The game's calls into its iOS side that nothing in the game makes (yelp, xcode TEXT, message, leave), and
    // the Cancel button of the Game Center matchmaker (cancel). The iOS side writes its console ("Xcode: ...")
    // to standard error.
    static void Ios(string[] words, string line, TextWriter output)
    {
        switch (words[1])
        {
            case "yelp": output.WriteLine("Yelp installed: " + UnityIOSBridge.WegotYelpApp()); break;
            case "xcode": UnityIOSBridge.PrintMessageToXcode(line.Substring(line.IndexOf("xcode") + 5).Trim()); break;
            case "message": UnityIOSBridge.MessageFromIOS(); output.WriteLine("Message from iOS: " + Player.Log[Player.Log.Count - 1].message); break;
            case "leave": UnityIOSBridge.LeaveIosMultiplayer(); break;
            case "cancel": IosHost.CancelMatchmaking(); break;
            default: output.WriteLine("unknown ios command: " + words[1]); break;
        }
    }

    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Player.Frame();
    }

    // ScreenPointToRay(p) starts at the camera's position + p, so the screen point of a world
    // position is that position minus the camera's.
    static Vector2 ScreenPoint(Vector3 world)
    {
        Vector3 cam = Camera.main.transform.position;
        return new Vector2(world.x - cam.x, world.y - cam.y);
    }

    static bool BoardPoint(Vector2 cell, out Vector2 point, TextWriter output)
    {
        point = default;
        GameObject board = Board();
        if (board == null || Camera.main == null) { output.WriteLine("no letter board"); return false; }
        Vector3 p = board.transform.position;
        point = ScreenPoint(new Vector3(p.x + cell.x, p.y + cell.y, p.z));
        return true;
    }

    static GameObject Board()
    {
        gameController gc = gameController.gameControllerScript;
        return gc != null ? gc.letterBoard : null;
    }

    // ---------------------------------------------------------------- show

    static void Show(TextWriter output)
    {
        foreach (GameObject go in Player.AllObjects.Where(g => g.activeInHierarchy))
        {
            Text t = go.GetComponent<Text>();
            if (t != null && !string.IsNullOrEmpty(t.text))
                output.WriteLine(go.name + ": " + t.text.Replace("\n", " / "));
        }
        ShowBoard(output);
        ShowPowerBar(output);
        GameObject opponent = Player.FindActive("OpponentProgressTop");
        if (opponent != null)   // multiplayer: the opponent's letters in place, as its slot images show them
            output.WriteLine("opponent progress: " + string.Join(" ", opponent.GetComponentsInChildren<Image>()
                .Select(i => i.sprite == null ? "." : i.sprite.name == "slot" ? "_" : i.sprite.name)));
        foreach (string box in Player.GuiBoxes.Where(b => !string.IsNullOrEmpty(b)))
        {
            output.WriteLine("gui:");
            foreach (string l in box.Split('\n').Where(l => l.Trim() != "")) output.WriteLine("  " + l.TrimEnd());
        }
    }

    // The letter board as a grid, top row first: letters (with * when shown green), _ an empty
    // slot, . nothing; then the powers showing on slots.
    static void ShowBoard(TextWriter output)
    {
        GameObject board = Board();
        if (board == null || board.transform.childCount == 0) return;
        var cells = new Dictionary<(int, int), string>();
        var powers = new List<string>();
        var looks = new List<string>();
        for (int i = 0; i < board.transform.childCount; i++)
        {
            GameObject tile = board.transform.GetChild(i).gameObject;
            if (!tile.activeSelf) continue;
            Vector3 lp = tile.transform.localPosition;
            var cell = ((int)Math.Round(lp.x), (int)Math.Round(lp.y));
            if (tile.tag == "letter")
            {
                SpriteRenderer sr = tile.GetComponent<SpriteRenderer>();
                bool green = sr.material != null && sr.material.name.StartsWith("lettermat");
                cells[cell] = sr.sprite.name + (green ? "*" : "");
            }
            else if (tile.tag == "emptySlot")
            {
                cells[cell] = "_";
                if (tile.transform.childCount > 0 && tile.transform.GetChild(0).gameObject.activeSelf)
                    powers.Add(tile.name + " (" + cell.Item1 + "," + cell.Item2 + "): " + tile.transform.GetChild(0).name);
                string look = tile.GetComponent<SpriteRenderer>().sprite.name;   // a power's look, after a power exchange
                if (look != "emptytile") looks.Add(tile.name + " (" + cell.Item1 + "," + cell.Item2 + ") looks like " + look);
            }
        }
        int minX = Math.Min(-1, cells.Keys.Min(c => c.Item1)), maxX = Math.Max(1, cells.Keys.Max(c => c.Item1));
        int minY = Math.Min(-1, cells.Keys.Min(c => c.Item2)), maxY = Math.Max(1, cells.Keys.Max(c => c.Item2));
        output.WriteLine("board" + (board.activeInHierarchy ? "" : " (hidden)") + ", moves left " + gameController.totalMoves + ":");
        output.WriteLine("  y\\x" + string.Concat(Enumerable.Range(minX, maxX - minX + 1).Select(x => x.ToString().PadLeft(3))));
        for (int y = maxY; y >= minY; y--)
            output.WriteLine(y.ToString().PadLeft(4) + string.Concat(Enumerable.Range(minX, maxX - minX + 1)
                .Select(x => (cells.TryGetValue((x, y), out string s) ? s : ".").PadLeft(3))));
        foreach (string p in powers) output.WriteLine("power on " + p);
        foreach (string l in looks) output.WriteLine("slot " + l);
    }

    // The power bar, while shown: each slot's sprite (a power, "lock", or "battery" when no power cells
    // are left), with "free" when its free-power marker is on and "selected" when highlighted.
    static void ShowPowerBar(TextWriter output)
    {
        gameController gc = gameController.gameControllerScript;
        if (gc == null || gc.powerBagLocks == null || !gc.powerBagLocks[0].activeInHierarchy) return;
        output.WriteLine("power bar: " + string.Join(", ", gc.powerBagLocks.Select(s => s.name + " " + s.GetComponent<Image>().sprite.name
            + (s.transform.GetChild(0).gameObject.activeSelf ? " free" : "") + (s.transform.GetChild(2).gameObject.activeSelf ? " selected" : ""))));
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static Vector2 Cell(string s)
    {
        string[] xy = s.Split(',');
        return new Vector2(int.Parse(xy[0], CultureInfo.InvariantCulture), int.Parse(xy[1], CultureInfo.InvariantCulture));
    }
}
