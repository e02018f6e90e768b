using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: Play.DeleteDataFolders]

/// <summary>
/// Runs the host in this process, as `dotnet run --project example -- ARGS` would with the
/// commands on standard input, and returns everything it printed.
/// </summary>
public static class Play
{
    static readonly List<string> folders = new List<string>();

    /// <summary>A new data folder, deleted when the test ends.</summary>
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        folders.Add(dir);
        return dir;
    }

    public sealed class DeleteDataFolders : Xunit.Sdk.BeforeAfterTestAttribute
    {
        public override void After(MethodInfo methodUnderTest)
        {
            foreach (string dir in folders.Where(Directory.Exists))
            {
                Directory.Delete(dir, true);
            }
            folders.Clear();
        }
    }

    /// <summary>Starts the scene that args name, then runs the commands.</summary>
    public static string Run(string[] args, params string[] commands)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Program.Run(args, new StringReader(string.Join("\n", commands)), output);
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    public static string Game(string data, params string[] commands)
    {
        return Run(new[] { "game", "--data=" + data }, commands);
    }

    /// <summary>A new player's tutorial (as TutorialTest plays it), ending in the starter pack's first puzzle.</summary>
    public static readonly string[] Tutorial =
    {
        "wait 1", "drag column3 0 -1.1", "wait 1", "drag column0 0 1.1", "wait 1", "drag column3 0 1.1", "wait 2",
        "tap unlockPuzzleAnimation", "wait 3",
    };

    /// <summary>A new player's data folder with the tutorial played: the next run opens on the main menu.</summary>
    public static string PastTutorial()
    {
        string data = NewDataFolder();
        Game(data, Tutorial);
        return data;
    }

    /// <summary>The data folder of a player who has played the tutorial, with these saved prefs.</summary>
    public static string Returning(Action prefs = null)
    {
        string data = NewDataFolder();
        Application.persistentDataPath = data;
        ObscuredPrefs.SetBool("playedTutorial", true);
        prefs?.Invoke();
        PlayerPrefs.Save();
        return data;
    }

    /// <summary>Runs more commands on the scene the last run left open; returns what they printed, the game's log lines included.</summary>
    public static string More(params string[] commands)
    {
        TextWriter console = Console.Out, log = Console.Error;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        try
        {
            Array.ForEach(commands, c => Host.Run(c, output));
        }
        finally
        {
            Console.SetOut(console);
            Console.SetError(log);
        }
        return output.ToString();
    }

    /// <summary>The first component of that type in the scene, on the object of that name if one is given.</summary>
    public static T Find<T>(string name = null) where T : Component
    {
        return EngineHost.AllObjects.Where(o => name == null || o.name == name).Select(o => o.GetComponent<T>()).First(c => c != null);
    }
}
