using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.RegularExpressions;

/// <summary>Runs the console player as a player does: a fresh process, commands in, what it prints out.</summary>
public static class Play
{
    /// <summary>From the title screen to the result panel: drip at half flow, close the tap, read 9.74, stop.</summary>
    public const string Round = """
        click mcButtonPlayGame
        wait 1
        click mcStartKnob
        wait 0.5
        press knob
        move 853 384
        release
        wait 17
        press knob
        move 853 100
        release
        wait 1
        press mcMeasureLine
        move 600 500
        release
        click mcStopKnob
        wait 2
        """;

    public const string Form = """
        click inputName
        type Anna
        done
        click cb2
        type anna@example.org
        done
        click inputPhone
        type 12345
        done
        click inputCountry
        type Austria
        done
        """;

    public static string Run(string commands, string server = "http://localhost:1/", string folder = null)
    {
        var start = new ProcessStartInfo("dotnet")
        {
            WorkingDirectory = folder ?? Directory.CreateTempSubdirectory("titration").FullName,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
        start.ArgumentList.Add(server);
        using Process player = Process.Start(start);
        player.ErrorDataReceived += (_, _) => {};
        player.BeginErrorReadLine();
        player.StandardInput.Write(commands);
        player.StandardInput.Close();
        string output = player.StandardOutput.ReadToEnd();
        player.WaitForExit();
        return output;
    }

    /// <summary>The screens that show printed, in order.</summary>
    public static string[] Screens(string output) => output.Split("\nscreen ").Skip(1).Select(s => "screen " + s).ToArray();

    /// <summary>The line of a display object (clip or text) or game object on a screen, or null when it isn't shown.</summary>
    public static string Line(string screen, string kind, string name) =>
        screen.Split('\n').FirstOrDefault(l => l.StartsWith(kind + " " + name + " "));

    public static string Text(string screen, string name) => Regex.Match(Line(screen, "text", name), "text=\"(.*)\"$").Groups[1].Value.Replace("\\n", "\n");

    public static string Value(string line, string key) => Regex.Match(line, key + @"=(\([^)]*\)|\S+)").Groups[1].Value;

    /// <summary>Stores an entry at the stats server as the game does.</summary>
    public static void Seed(string url, string name, int score)
    {
        using var client = new HttpClient();
        var form = new FormUrlEncodedContent(new Dictionary<string, string> { ["game"] = "91", ["name"] = name, ["score"] = score.ToString() });
        client.Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = form }).EnsureSuccessStatusCode();
    }

    /// <summary>A stats server stand-in on a free port of this machine.</summary>
    public static (StatsServer server, string url) Server()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return (new StatsServer(port), "http://localhost:" + port + "/");
    }
}
