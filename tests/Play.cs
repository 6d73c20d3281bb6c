using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the example's scene through the stand-in's frame loop, with the commands the host takes
static class Play
{
    // A start of the game from cleared prefs but for the saved values given (ints, or strings such as TotalCoins)
    public static void NewGame(params (string key, object value)[] saved)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        foreach ((string key, object value) in saved)
        {
            // Ints go through SetInt; any other value is cast to string and throws if it is not
            // one.
            if (value is int number)
                PlayerPrefs.SetInt(key, number);
            else
                PlayerPrefs.SetString(key, (string)value);
        }
        // Flushed before Restart so the fresh scene loads these values.
        PlayerPrefs.Save();
        Restart();
    }

    // The next start of the game, with the prefs as saved
    public static void Restart()
    {
        Engine.Reset();
        // A fixed seed makes the same swipe give the same distance on every run.
        UnityEngine.Random.InitState(7);
        Scene.Load();
        // One frame lets the scene's start-up run before any command.
        Engine.Step();
    }

    // Runs the commands and returns what they printed: sounds, vibration, refusals
    public static string Do(params string[] lines)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            foreach (string line in lines)
                Host.Do(line);
        }
        finally
        {
            // Restored in finally so a failing command still leaves the console as it was.
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    // Toss and kick with the swipe
    public static string Kick(string swipe = "swipe 300 300") => Do("wait 1", "click Tap", "wait 1.5", swipe);

    // Toss, kick and let the ball land
    public static string Throw(string swipe = "swipe 300 300") => Kick(swipe) + Do("wait 15");

    /// <summary>
    /// Null for objects that are missing or inactive, which the tests use to check that something
    /// is hidden.
    /// </summary>
    public static GameObject Find(string name) => GameObject.Find(name);
    public static string Text(string name) => Find(name).GetComponent<Text>().text;
    public static BallManager Ball => BallManager.Instance;
}
