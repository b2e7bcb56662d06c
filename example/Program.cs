using System;
using UnityEngine;

/// <summary>
/// Starts the game: builds the scene, runs two frames (Start, then the world's load), then reads
/// one command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main()
    {
        // The share/redeem server stand-in on this machine, unless told otherwise.
        if (Environment.GetEnvironmentVariable("SHARE_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("SHARE_SERVER_URL", "http://127.0.0.1:5080");
        }
        var host = new Host(SceneBuilder.Build());
        host.Frames(2);
        Console.WriteLine("ready; type a command (frames N | axis X | press NAME | release NAME | send NAME METHOD [ARG] | state NAME | status | look NAME | quit)");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                if (!host.Execute(line, Console.Out)) return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        Application.Quit();
        return 0;
    }
}
