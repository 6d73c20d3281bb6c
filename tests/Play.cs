using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene through the stand-in's frame loop, with the commands the host takes
static class Play
{
    // A new player's first start: cleared prefs, a fresh scene, a fixed seed
    public static void NewGame(int seed = 1)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Restart(seed);
    }

    // The next start of the game, with the prefs as saved
    public static void Restart(int seed = 1)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        Scene.Load();
        Engine.Step();
    }

    public static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Host.Do(line);
    }

    // What the commands print: sounds, vibration, refusals
    public static string Printed(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try { Do(lines); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static BallManager Ball => BallManager.Instance;

    // Toss, kick and let the ball land; a first throw meets the instruction trigger and is kicked from there
    public static void Throw(string swipe = "swipe 300 300") => Do("wait 1", "click Tap", "wait 1.5", swipe, "wait 12");
}
