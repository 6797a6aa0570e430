/*
 * Tests the daily quest board. Its three slots draw from the low, normal and high pools, it needs
 * the network time to open, each finished quest pays once, and a new day brings new quests. Two
 * tests drive TestClass counting directly; the last feeds a quest from a flight and checks the
 * banner and the menu marker. Q and QA are the quest-event and active-state enums.
 */
using System;
using System.Text.RegularExpressions;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using Q = AllInfoGamer.QuestionNameFuction;
using QA = AllInfoGamer.QuestionNameFuctionActive;

public class QuestTests
{
    /// <summary>
    /// Slot 0 reads the low pool, 1 the normal pool and 2 the high pool.
    /// </summary>
    static Question[] Pool(int slot)
    {
        AllQuestion all = AllInfoGamer.allInfoGame.allQuestion;
        return new[] { all.lowQuestion, all.normalQuestion, all.hightQuestion }[slot];
    }

    static void OpenBoard()
    {
        Commands.Execute("click ButtonQuestion");
        // The board may open, or an error window may appear instead, so the wait ends on either.
        Assert.True(Play.Until(() => Play.Shown("PanelQuestion") || Play.Window != null));
        Engine.Run(0.3f);
    }

    [Fact]
    public void BoardShowsThreeQuestsAndTheTimeToTheNextBatch()
    {
        Play.Start("1", culture: "uk-UA");
        Assert.True(Play.Shown("MarkerQuestion"));
        // The marker shows 3 before the board has been opened.
        Assert.Equal("3", Play.Text("TextMarker"));
        OpenBoard();
        Assert.True(Play.Shown("PanelQuestion"));
        Assert.False(Play.Shown("MarkerQuestion"));
        for (int i = 0; i < 3; i++)
        {
            TestClass t = Play.Info.questIn.testClass[i];
            // desc is the index into the slot's pool, and number, reward and event type must be
            // copied from that entry.
            Question q = Pool(i)[t.desc];
            Assert.Equal((q.number, q.coinVin, q.qnf), (t.number, t.coinVin, t.qnf));
            // Quests with multiS show progress as "0/n"; the others show only n.
            Assert.Equal(string.Format(q.descriptionQuestUK, q.multiS ? "0/" + q.number : q.number.ToString()), Play.Text("Quest" + (i + 1) + "/TextQuestion"));
            Assert.Equal(q.coinVin.ToString(), Play.Text("Quest" + (i + 1) + "/TextCoinQuestion"));
            Assert.False(Play.Shown("Quest" + (i + 1) + "/ButtonCompleted"));
        }

        DateTime now = DateTime.UtcNow;
        TimeSpan left = now.Date.AddDays(1) - now;
        Match m = Regex.Match(Play.Text("TextTimeQuestion"), "^" + Regex.Escape(Play.Line(18)) + "(\\d+)" + Regex.Escape(Play.Line(19)) + "(\\d+)" + Regex.Escape(Play.Line(20)) + "$");
        Assert.True(m.Success, Play.Text("TextTimeQuestion"));
        Assert.InRange(int.Parse(m.Groups[1].Value) * 60 + int.Parse(m.Groups[2].Value), left.TotalMinutes - 2, left.TotalMinutes + 1);
        Assert.NotNull(NotificationExample.scheduled);
        Assert.InRange((NotificationExample.scheduled.Value - (DateTime.Now + left)).TotalMinutes, -2, 2);
        Play.NoErrors();
    }

    [Fact]
    public void BoardNeedsTheNetworkTimeFromEitherService()
    {
        Play.Start("1");
        string second = AllInfoGamer.allInfoGame.urlTimeWorldClockApi;
        // Both time services point at closed port 1, so both requests fail. The board shows window
        // 7 instead, and no quests are dealt (number stays 0).
        AllInfoGamer.allInfoGame.urlTimeYandex = AllInfoGamer.allInfoGame.urlTimeWorldClockApi = "http://127.0.0.1:1/x";
        OpenBoard();
        Play.AssertWindow(7);
        Assert.False(Play.Shown("PanelQuestion"));
        Assert.Equal(0, Play.Info.questIn.testClass[0].number);

        Play.Do("click ButtonOkCentral");
        // Restoring only the second service is enough to open the board.
        AllInfoGamer.allInfoGame.urlTimeWorldClockApi = second;
        OpenBoard();
        Assert.True(Play.Shown("PanelQuestion"));
        // timeSec is Unix time in milliseconds, taken within the last 5 s.
        Assert.InRange(AllInfoGamer.allInfoGame.timeSec, (DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds - 5000, (DateTime.UtcNow - DateTime.UnixEpoch).TotalMilliseconds);
        Assert.NotEqual(0, Play.Info.questIn.testClass[0].number);
        Play.NoErrors();
    }

    [Fact]
    public void FinishedQuestPaysOnceAndANewDayBringsNewQuests()
    {
        Play.Start("1");
        OpenBoard();
        // The quest is marked complete directly, and reopening makes the board show its claim
        // button.
        Play.Info.questIn.coQue[1] = true;
        Play.Do("click PanelQuestion/ButtonBack");
        OpenBoard();
        Assert.True(Play.Shown("Quest2/ButtonCompleted"));
        int coins = Play.Info.coin, reward = Play.Info.questIn.testClass[1].coinVin;
        Play.Do("click Quest2/ButtonCompleted");
        // The second click must not pay again.
        Play.Do("click Quest2/ButtonCompleted");
        Assert.Equal(coins + reward, Play.Info.coin);
        Assert.False(Play.Shown("Quest2/ButtonCompleted"));
        Assert.True(Play.Shown("Quest2/PanelCompleted"));
        Play.Do("click PanelQuestion/ButtonBack");
        OpenBoard();
        Assert.False(Play.Shown("Quest2/ButtonCompleted"));
        Assert.Equal(coins + reward, Play.Info.coin);
        Assert.True(Play.Info.questIn.aRe[1]);

        double day = Play.Info.questIn.ty.time;
        // Moving the stored day back 86,400,000 ms (24 h) makes the next opening reset claims and
        // completions and stamp the current time within a minute.
        Play.Info.questIn.ty.time = day - 86400000;
        Play.Do("click PanelQuestion/ButtonBack");
        OpenBoard();
        Assert.Equal(new[] { false, false, false }, Play.Info.questIn.aRe);
        Assert.Equal(new[] { false, false, false }, Play.Info.questIn.coQue);
        Assert.InRange(Play.Info.questIn.ty.time, day, day + 60000);
        Assert.False(Play.Shown("Quest2/PanelCompleted"));
        Assert.Equal(new[] { false, false, false }, Play.Saved.questIn.aRe);
        Play.NoErrors();
    }

    [Fact]
    public void RocketCollisionsCountOncePerTwoReports()
    {
        // Signing in first lets the reports count.
        PlayGamesPlatform.Instance.Authenticate(ok => { });
        TestClass t = new TestClass { qnf = Q.rocketCollision, qnfa = QA.none, number = 2, fA = true };
        for (int i = 0; i < 3; i++) t.Recording(Q.rocketCollision);
        t.Recording(Q.coinSelect);
        // Three rocket reports make sN 1, and the coin report is ignored.
        Assert.Equal(1, t.sN);
        Assert.False(t.CheckQuestion());
        // The fourth report brings sN to 2, which meets number.
        t.Recording(Q.rocketCollision);
        Assert.True(t.CheckQuestion());
        PlayGamesPlatform.Instance.SignOut();
        t.Recording(Q.rocketCollision);
        t.Recording(Q.rocketCollision);
        // After signing out, two more reports leave sN at 2.
        Assert.Equal(2, t.sN);
    }

    [Fact]
    public void ShieldQuestIsFinishedByOneHitOnEachShieldOfAFlight()
    {
        Play.Start("1");
        Question q = Array.Find(Pool(1), p => p.qnf == Q.rocketCollisionShield);
        // Each shield phase gets one hit, and the quest completes only after number such phases.
        TestClass t = new TestClass { qnf = q.qnf, qnfa = q.qnfa, number = q.number, multi = q.multi, fA = true };
        for (int i = 0; i < q.number; i++)
        {
            Assert.False(t.CheckQuestion());
            t.RecordingActive(QA.shieldActive, true);
            t.Recording(Q.rocketCollisionShield);
            t.RecordingActive(QA.shieldActive, false);
        }
        Assert.True(t.CheckQuestion());
        Play.NoErrors();
    }

    [Fact]
    public void FlightFeedsTheOpenedBoardAndShowsTheBanner()
    {
        Play.Start("1");
        OpenBoard();
        Play.Do("click PanelQuestion/ButtonBack");
        Question q = Pool(0)[1];
        Assert.Equal(Q.shieldSelect, q.qnf);
        // Slot 0 is preset to the shield-pickup quest, one short of done, so a single pickup in
        // flight completes it.
        Play.Info.questIn.testClass[0] = new TestClass { desc = 1, qnf = q.qnf, qnfa = q.qnfa, number = q.number, coinVin = q.coinVin, multi = q.multi, multiS = q.multiS, fA = true, sN = q.number - 1 };

        Play.Fly();
        Assert.False(Play.Shown("TextQuestionCompleted"));
        // The shield is placed half a unit ahead of the plane, so the plane flies into it.
        Play.Place("Shield", Play.Ahead(0.5f));
        Engine.Run(0.3f);
        Assert.True(Play.Info.questIn.coQue[0]);
        Assert.True(Play.Saved.questIn.coQue[0]);
        Assert.True(Play.Shown("TextQuestionCompleted"));
        Assert.Equal(string.Format(q.descriptionQuestEN, q.number), Play.Text("TextQuestionCompleted"));
        // The banner disappears within 3 s.
        Engine.Run(3);
        Assert.False(Play.Shown("TextQuestionCompleted"));

        Play.Do("click ButtonPause");
        Commands.Execute("click ButtonMenu");
        Assert.True(Play.Until(() => Play.Scene == "Menu"));
        Engine.Run(0.2f);
        Assert.True(Play.Shown("MarkerQuestion"));
        // Back in the menu, the marker counts the one finished quest that has not been claimed.
        Assert.Equal("1", Play.Text("TextMarker"));
        Play.NoErrors();
    }
}
