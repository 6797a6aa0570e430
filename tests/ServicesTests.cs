/*
 * Checks the game's use of PlayGamesPlatform: posting a flight's score, unlocking an achievement,
 * signing in from the quest and multiplayer buttons, and restoring the newest cloud save by
 * holding the save button. Platform calls are observed through the lines they print, captured with
 * Play.Output.
 */
using System;
using System.IO;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void FlightScoreReachesTheLeaderboard()
    {
        Play.Start("1");
        Play.Fly();
        Engine.Run(2);
        // A rocket at the plane's own position ends the flight, and the final score appears in
        // TextDeadScore.
        Play.Rocket(Play.Player.transform.position);
        Engine.Run(1.5f);
        string score = Play.Text("TextDeadScore");
        // The score button on the end screen posts that score, and the platform prints it with the
        // leaderboard id.
        Assert.Contains("YOUR_LEADERBOARD_ID: " + score + Environment.NewLine, Play.Output(() => Play.Do("click ButtonScore")));

        Commands.Execute("click ButtonMenu");
        Assert.True(Play.Until(() => Play.Scene == "Menu"));
        Play.Do("click ButtonScore");
        Assert.Contains("ACHIEVEMENT_ID_02: unlocked", Play.Output(() => Play.Do("click ButtonAchievements")));
        Assert.Contains("YOUR_LEADERBOARD_ID: " + score + Environment.NewLine, Play.Output(() => Play.Do("click ButtonLeaderboard")));
        Play.NoErrors();
    }

    [Fact]
    public void SignedOutQuestButtonSignsInThenOpensTheBoard()
    {
        Play.Start();
        Play.Do("click ButtonScore");
        // Signed out, the leaderboard button prints nothing.
        Assert.Empty(Play.Output(() => Play.Do("click ButtonLeaderboard")).Trim());
        Play.Do("click PanelScore/ButtonBack");
        Commands.Execute("click ButtonQuestion");
        Assert.True(Play.Until(() => Play.Shown("PanelQuestion")));
        // The quest button signs in, stores consent "1" and clears the pending delegate before the
        // board opens.
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("1", PlayerPrefs.GetString("connectGPGS"));
        Assert.Null(MyManagerGPS.windowOpenDelegateOther);
        Play.NoErrors();
    }

    [Fact]
    public void HoldingSaveThreeSecondsRestoresTheNewestCloudSave()
    {
        Play.Start("1");
        Play.Info.coin = 777;
        AllInfoGamer.allInfoGame.SaveOptions(true);
        Engine.Run(0.1f);
        string folder = Path.Combine(PlayGamesPlatform.DataFolder, "Tester");
        // A second save with 1 coin is dated a day earlier, so the 777-coin save stays the newest.
        File.WriteAllText(Path.Combine(folder, "Old.sav"), "{\"coin\":1}");
        File.SetLastWriteTime(Path.Combine(folder, "Old.sav"), DateTime.Now.AddDays(-1));
        Play.Info.coin = 5;

        // Holding for 1 s is too short, and coins stay at 5.
        Play.Do("press ButtonSave", 1);
        Play.Do("release ButtonSave");
        Assert.Equal(5, Play.Info.coin);
        // A 3.5 s hold triggers the restore. One frame after release, window 9 is up even though a
        // quest-board click was issued.
        Play.Do("press ButtonSave", 3.5f);
        Commands.Execute("release ButtonSave");
        Engine.Frame(1f / 60);
        Commands.Execute("click ButtonQuestion");
        Play.AssertWindow(9);
        Engine.Run(0.4f);
        Assert.Equal(777, Play.Info.coin);
        Assert.Equal("777", Play.Text("TextCoin"));
        Assert.Equal(777, Play.Saved.coin);
        // The restore finishes with syncData cleared.
        Assert.False(MyManagerGPS.syncData);
        Play.NoErrors();
    }

    [Fact]
    public void MultiplayerButtonSignsInFirstThenLoadsTheMatch()
    {
        Play.Start();
        Commands.Execute("click ButtonMultiplayer");
        Assert.True(Play.Until(() => Play.Scene == "MultiplayerScene"));
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Engine.Run(0.2f);
        Assert.Equal(Play.Line(27), Play.Text("TextInfo"));
        Play.NoErrors();
    }
}
