/*
 * Helps every test class run the player. Play.New points saved ints at a new temporary file, seeds
 * them, resets the statics the scripts keep between scenes and boots the player. Find, Active,
 * Get, Text and Shown look objects up by name in Engine.Objects. Output captures what commands
 * print to the console. Levels builds on New to open one level. Tests run one at a time, because
 * all of them share these statics, the saved file and Console.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the player afresh for a test: new saved progress, and the statics a program starts with.</summary>
static class Play
{
    public static void New(params (string key, int value)[] saved)
    {
        // Setting the path drops the cached values. The new file is empty, so no earlier test's
        // progress is read.
        PlayerPrefs.path = Path.GetTempFileName();
        // Each SetInt writes the file, and a later pair for the same key overwrites an earlier
        // one.
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        // These statics outlive a scene. Without resetting them, one test's picker page, level or
        // walking thief would carry into the next.
        SelectControl.levelNum = 0;
        LevelSelect.levelCaseNum = 0;
        Thief.StopWalk();
        LeftCollider.leftTouch = RightCollider.rightTouch = UpCollider.upTouch = DownCollider.downTouch = false;
        EasySDK.paid = false;
        Player.Boot();
    }

    /// <summary>
    /// Takes the first object with that exact name. If there is none it gives null, so Get, Text
    /// and Shown then throw.
    /// </summary>
    public static GameObject Find(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }

    public static bool Active(string name) { return Find(name) != null; }

    public static T Get<T>(string name) where T : class { return Find(name).GetComponent<T>(); }

    public static string Text(string name) { return Get<tk2dTextMesh>(name).text; }

    public static bool Shown(string name) { return Get<Renderer>(name).enabled; }

    /// <summary>What the commands print.</summary>
    public static string Output(params string[] commands)
    {
        // The old writer is put back in finally, so a throwing command does not leave the console
        // captured for later tests.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { foreach (string command in commands) Player.Do(command); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }
}

static class Levels
{
    /// <summary>Opens level n from the picker, its world and its case open, no gift in the way.</summary>
    public static void Open(int n, params (string key, int value)[] saved)
    {
        // Six cases per world, counted from 0. For n = 20: world (19 / 6) = 3 and case (19 % 6) +
        // 1 = 2, with Level19 and BigLevel3 seeded. For n = 1: world 0, case 1.
        int world = (n - 1) / 6;
        // The test's own pairs come after the defaults, so they win. For example, ("Level0", 1)
        // overrides the seeded Level0 of 0.
        Play.New(new[] { ("PresentNum", 2), ("BigLevel" + world, 1), ("Level" + (n - 1), 0) }.Concat(saved).ToArray());
        SelectControl.levelNum = world;
        Player.Do("tap Continue");
        Player.Do("tap Case " + ((n - 1) % 6 + 1));
    }

    public static (float, float) Thief { get { Vector3 p = Play.Find("Thief").transform.position; return (p.x, p.y); } }

    /// <summary>
    /// Reads the move count from the single GameManager._gameManager.
    /// </summary>
    public static int Moves { get { return GameManager._gameManager.movedNum; } }
}
