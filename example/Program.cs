using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Does Unity's part: builds the scene, starts it, runs frames and takes the player's commands.
///   dotnet run --project example -- game
///   dotnet run --project example -- [game] ComponentName field=value ...
/// The player's data folder is GAME_DATA, or --data=PATH (default: save/ here).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Run(args, Console.In, Console.Out);
        return 0;
    }

    /// <summary>Starts the scene, runs the commands until the input ends, then quits (Unity saves PlayerPrefs on quit).</summary>
    public static void Run(string[] args, TextReader input, TextWriter output)
    {
        Start(args);
        Host.RunCommands(input, output);
        PlayerPrefs.Save();
    }

    public static void Start(string[] args)
    {
        string data = args.FirstOrDefault(a => a.StartsWith("--data="))?.Substring(7) ?? Environment.GetEnvironmentVariable("GAME_DATA");
        if (data != null)
        {
            Directory.CreateDirectory(data);
            Application.persistentDataPath = Path.GetFullPath(data);
        }
        string[] scene = args.Where(a => !a.StartsWith("--data=")).ToArray();
        EngineHost.loadScene = name => Load(scene);
        Load(scene);
    }

    static void Load(string[] args)
    {
        EngineHost.Reset();
        GameScene.Clear();
        bool game = args.Length > 0 && args[0] == "game";
        if (game)
        {
            GameScene.Build();
        }
        string[] tool = game ? args.Skip(1).ToArray() : args;
        if (tool.Length > 0)
        {
            BuildTool(tool);
        }
        EngineHost.StartScene();
        EngineHost.Frame();
    }

    /// <summary>One object with the named behaviour, its fields set as the inspector would.</summary>
    static void BuildTool(string[] args)
    {
        Type type = typeof(TypeShiftManager).Assembly.GetType(args[0]) ?? throw new ArgumentException("no component " + args[0]);
        GameObject go = new GameObject(args[0]);
        Component c = go.AddComponent(type);
        foreach (string arg in args.Skip(1))
        {
            int eq = arg.IndexOf('=');
            FieldInfo f = type.GetField(arg.Substring(0, eq), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null || !GameScene.Inspected(f))
            {
                throw new ArgumentException("no field " + arg.Substring(0, eq));
            }
            f.SetValue(c, Value(f.FieldType, arg.Substring(eq + 1)));
        }
        GameScene.Wire(c);
        if (c is StandalonePuzzleManager)
        {
            GameScene.OpenOnLevelMenu();
        }
    }

    static object Value(Type t, string s)
    {
        if (t.IsArray)
        {
            string[] parts = s.Split(',');
            Array array = Array.CreateInstance(t.GetElementType(), parts.Length);
            for (int i = 0; i < parts.Length; i++)
            {
                array.SetValue(Value(t.GetElementType(), parts[i]), i);
            }
            return array;
        }
        if (t == typeof(TextAsset))
        {
            return new TextAsset(File.ReadAllBytes(s), Path.GetFileNameWithoutExtension(s));
        }
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }
}
