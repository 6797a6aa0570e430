/*
 * The start: registers the three scenes, loads Menu, runs frames in real time and reads one
 * command a line from standard input. Settings come from the environment (README):
 * PLANE_PREFS (the PlayerPrefs and saved-games folder), PLANE_PLAYER (the signed-in player's name),
 * PLANE_ROOM_PORT (the multiplayer room port) and PLANE_TIME_URL (the time services' address; by
 * default the time stand-in, which the start runs itself).
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        string prefs = Environment.GetEnvironmentVariable("PLANE_PREFS") ?? "prefs";
        PlayerPrefs.Folder = prefs;
        PlayGamesPlatform.DataFolder = System.IO.Path.Combine(prefs, "play-games");
        PlayGamesPlatform.PlayerName = Environment.GetEnvironmentVariable("PLANE_PLAYER") ?? "Player";
        PlayGamesPlatform.RoomPort = int.Parse(Environment.GetEnvironmentVariable("PLANE_ROOM_PORT") ?? "7777");
        Scenes.TimeAddress = Environment.GetEnvironmentVariable("PLANE_TIME_URL") ?? NetworkTime.TimeServer.Start();
        Scenes.Register();
        SceneManager.LoadScene("Menu");

        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.Add("quit");
        }) { IsBackground = true }.Start();

        Stopwatch clock = Stopwatch.StartNew();
        double last = 0, resume = 0;
        while (!Application.quitRequested)
        {
            double now = clock.Elapsed.TotalSeconds;
            Engine.Frame((float)(now - last));
            last = now;
            if (now >= resume && lines.TryTake(out string command))
                resume = now + Commands.Execute(command);
            Thread.Sleep(15);
        }
    }
}
