using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game: registers the scenes, loads the boot scene and steps frames in real time,
/// printing the log, until stopped or until the seconds given have passed.
/// Usage: Host [seconds] [--data folder]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = float.PositiveInfinity;
        string dataFolder = "data";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) dataFolder = args[++i];
            else seconds = float.Parse(args[i], System.Globalization.CultureInfo.InvariantCulture);
        }

        Scenes.Register();
        StandIn.SetDataPath(System.IO.Path.GetFullPath(dataFolder));
        Console.WriteLine("Data folder: " + Application.persistentDataPath);
        SceneManager.LoadScene(Scenes.Boot);

        string scene = "";
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (clock.Elapsed.TotalSeconds < seconds)
        {
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                Console.WriteLine("Scene: " + scene);
            }
            Thread.Sleep(16);
            double now = clock.Elapsed.TotalSeconds;
            StandIn.Step((float)(now - last));
            last = now;
        }
    }
}
