using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the host in this process, as `dotnet run --project example -- ARGS` would with the
/// commands on standard input, and returns everything it printed.
/// </summary>
public static class Play
{
    public static string NewDataFolder()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts the scene that args name on the data folder, then runs the commands.</summary>
    public static string Run(string data, string[] args, params string[] commands)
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
        return Run(data, new[] { "game", "--data=" + data }, commands);
    }
}
