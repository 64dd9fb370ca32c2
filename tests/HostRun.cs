// Runs the host as a separate program, as a player would start the game: its own prefs file, the given
// settings, commands on standard input; returns what it printed.
using System.Diagnostics;
using Newtonsoft.Json.Linq;

namespace Game.Tests;

public sealed class HostRun : IDisposable
{
    public readonly string Folder = Directory.CreateTempSubdirectory("game-test").FullName;
    public string Prefs => Path.Combine(Folder, "playerprefs.json");
    public Dictionary<string, string> Settings = new();

    static string HostDll()
    {
        string config = new DirectoryInfo(AppContext.BaseDirectory).Parent!.Name;
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string candidate = Path.Combine(dir.FullName, "host", "bin", config, "net10.0", "Host.dll");
            if (File.Exists(candidate)) return candidate;
        }
        throw new FileNotFoundException("Host.dll not built");
    }

    /// <summary>Starts the game, feeds the commands (one a line) and returns everything it printed.</summary>
    public string Start(params string[] commands)
    {
        var info = new ProcessStartInfo("dotnet", HostDll())
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            WorkingDirectory = Folder,
        };
        info.Environment["PREFS"] = Prefs;
        foreach (var (key, value) in Settings) info.Environment[key] = value;
        using var process = Process.Start(info)!;
        var error = process.StandardError.ReadToEndAsync();
        var output = process.StandardOutput.ReadToEndAsync();
        foreach (string command in commands) process.StandardInput.WriteLine(command);
        process.StandardInput.Close();
        if (!process.WaitForExit(120_000)) { process.Kill(); throw new TimeoutException("host did not end"); }
        string text = output.Result + error.Result;
        Assert.DoesNotContain("[error]", text);
        return text;
    }

    public JObject PrefsFile => JObject.Parse(File.ReadAllText(Prefs));

    /// <summary>The lines that the last "show" among the commands printed.</summary>
    public static string LastShow(string output)
    {
        int at = output.LastIndexOf("> show", StringComparison.Ordinal);
        int end = output.IndexOf("\n> ", at + 1, StringComparison.Ordinal);
        return end < 0 ? output[at..] : output[at..end];
    }

    /// <summary>What each "show" among the commands printed, in order.</summary>
    public static string[] Shows(string output) => output.Split("> show")[1..];

    public void Dispose() { try { Directory.Delete(Folder, true); } catch (IOException) { } }
}
