using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

// Runs the built example program as its own process, types the commands into it and returns what it printed.
// A line "sleep MS" pauses the typing for MS milliseconds of real time, so that downloads can finish.
static class Player
{
    public static string Run(string commands, string prefs = null, int? seed = null, string host = "http://127.0.0.1:9", params string[] args)
    {
        var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Example.dll"));
        args.ToList().ForEach(start.ArgumentList.Add);
        start.Environment["UNITY_PLAYERPREFS"] = prefs ?? Path.GetTempFileName();
        start.Environment["UNITY_WWW_HOST"] = host;
        if (seed != null) start.Environment["UNITY_RANDOM_SEED"] = seed.ToString();
        using var game = Process.Start(start);
        var output = game.StandardOutput.ReadToEndAsync();
        foreach (var line in commands.Split('\n'))
        {
            if (line.StartsWith("sleep ")) Thread.Sleep(int.Parse(line.Substring(6)));
            else game.StandardInput.WriteLine(line);
        }
        game.StandardInput.Close();
        game.WaitForExit();
        return output.Result;
    }

    // Taps after the given numbers of frames, each counted from the click or tap before it.
    public static string Throws(params int[] frames) =>
        string.Join("\n", frames.Select(n => FormattableString.Invariant($"wait {(n - 1) / 60.0}\ntap")));

    // Stage 1 cleared: five knives 22 frames apart never meet each other.
    public static readonly string Stage1Throws = "click [UI] Main Menu/PlayButton\n" + Throws(14, 22, 22, 24, 21);
    public static readonly string ClearStage1 = Stage1Throws + "\nwait 1";

    // A knife thrown four seconds (one turn at stage 1) after the first meets it.
    public static readonly string GameOver = "click [UI] Main Menu/PlayButton\nwait 0.2\ntap\nwait 3.9\ntap\nwait 1";

    public static string Line(string output, string start) =>
        output.Split('\n').Last(l => l.StartsWith(start)).Trim();
}
