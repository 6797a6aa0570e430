using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Assets.SimpleAndroidNotifications;
using CnControls;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The start's scenes on a simulated clock, one fresh player a test.</summary>
public static class Play
{
    static readonly string root = Path.Combine(Path.GetTempPath(), "plane-tests-" + Environment.ProcessId);
    public static string Folder;

    static Play()
    {
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(root, true); } catch (IOException) { } };
    }

    /// <summary>Starts the program: a new player unless again, signed-in consent "1"/"0" stored or, when null, not asked yet.</summary>
    public static void Start(string consent = "0", bool again = false, string culture = "en-US")
    {
        PlayGamesPlatform.Instance.RealTime.LeaveRoom();
        Engine.Reset();
        if (!again) Folder = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Folder);
        PlayerPrefs.Folder = Folder;
        PlayGamesPlatform.DataFolder = Path.Combine(Folder, "play-games");
        PlayGamesPlatform.PlayerName = "Tester";
        PlayGamesPlatform.RoomPort = FreePort();
        PlayGamesPlatform.Instance.SignOut();
        CnInputManager.SetAxis("Horizontal2", 0);
        CnInputManager.SetAxis("Vertical2", 0);
        MyManagerGPS.windowOpenDelegateOther = null;
        MyManagerGPS.syncData = false;
        Application.quitRequested = false;
        NotificationExample.scheduled = null;
        CultureInfo.CurrentUICulture = CultureInfo.CurrentCulture = new CultureInfo(culture);
        UnityEngine.Random.InitState(7);
        if (consent != null && !again)
        {
            PlayerPrefs.SetString("connectGPGS", consent);
            PlayerPrefs.Save();
        }
        Scenes.TimeAddress = NetworkTime.TimeServer.Start();
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Run(0.3f);
    }

    static int FreePort()
    {
        using (UdpClient u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) return ((IPEndPoint)u.Client.LocalEndPoint).Port;
    }

    /// <summary>Types a command as the player would and lets the game run on.</summary>
    public static void Do(string command, float seconds = 0.4f)
    {
        Commands.Execute(command);
        Engine.Run(seconds);
    }

    /// <summary>Steps frames, with a little real time for the network, until done holds (10 s of real time at most).</summary>
    public static bool Until(Func<bool> done)
    {
        for (Stopwatch clock = Stopwatch.StartNew(); clock.Elapsed.TotalSeconds < 10;)
        {
            if (done()) return true;
            Engine.Frame(1f / 60);
            Thread.Sleep(1);
        }
        return done();
    }

    public static GameInfo Info => AllInfoGamer.allInfoGame.gameInfo;
    public static GameInfo Saved => JsonUtility.FromJson<GameInfo>(PlayerPrefs.GetString("GameInfo"));
    public static string Scene => SceneManager.GetActiveScene().name;
    public static GameObject Player => GameObject.FindWithTag("Player");

    /// <summary>The scene object by name or Parent/Name, active ones first.</summary>
    public static GameObject Obj(string path)
    {
        List<GameObject> found = Engine.SceneObjects().FindAll(g => g.name == path
            || g.transform.parent != null && g.transform.parent.name + "/" + g.name == path);
        return found.FirstOrDefault(g => g.activeInHierarchy) ?? found.FirstOrDefault();
    }

    public static bool Shown(string path)
    {
        GameObject g = Obj(path);
        return g != null && g.activeInHierarchy;
    }

    public static string Text(string path) => Obj(path).GetComponent<Text>().text;

    public static string Line(int id) => LocalizationText.allText.ReturnText(id);

    /// <summary>The open InfoWindow's text, or null when it is closed.</summary>
    public static string Window => Shown("InfoWindow") ? Text("TextWindow") : null;

    public static void AssertWindow(int id, string extra = "")
    {
        Assert.Equal(Line(id) + extra, Window);
    }

    public static void NoErrors() { Assert.True(Engine.exceptions.Count == 0, string.Join("\n", Engine.exceptions)); }

    /// <summary>Plays the chosen plane from the menu: Play, and the Game scene is up.</summary>
    public static void Fly()
    {
        Commands.Execute("click ButtonPlay");
        Assert.True(Until(() => Scene == "Game" && Player != null));
        Engine.Run(0.1f);
    }

    /// <summary>Activates a pooled scene object of that tag at a point, as its spawner would.</summary>
    public static GameObject Place(string tag, Vector2 at)
    {
        GameObject g = Engine.SceneObjects().First(o => o.tag == tag && !o.activeSelf && o.transform.parent == null);
        g.transform.position = at;
        g.SetActive(true);
        return g;
    }

    public static GameObject Rocket(Vector2 at)
    {
        Player.GetComponent<InstRocket_v1>().InstRockerMethod(at.x, at.y, 0);
        return Engine.SceneObjects().Last(o => o.tag == "Rocket" && o.activeSelf && Vector2.Distance(o.transform.position, at) < 1e-4f);
    }

    public static Vector2 Ahead(float distance)
    {
        Transform t = Player.transform;
        return (Vector2)t.position + (Vector2)t.up * distance;
    }

    /// <summary>What the game prints while action runs.</summary>
    public static string Output(Action action)
    {
        TextWriter old = Console.Out;
        StringWriter into = new StringWriter();
        Console.SetOut(into);
        try { action(); } finally { Console.SetOut(old); }
        return into.ToString();
    }
}
