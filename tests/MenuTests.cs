/*
 * Drives the main menu on the simulated clock to check first-start settings, the sign-in offer,
 * the plane shop, bomb and upgrade purchases, the video reward and Escape handling. Each test
 * starts a fresh player folder with Play.Start, acts through Play.Do (which runs 0.4 s after each
 * command), and then asserts on the live GameInfo, the JSON saved in PlayerPrefs and the
 * InfoWindow text matched by localization line id. Play.Start(again: true) relaunches on the same
 * folder, so stored consent and settings carry over. Every test ends with Play.NoErrors, so any
 * exception the engine recorded fails it.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void FirstStartMakesSettingsAndOffersSignIn()
    {
        // A null consent stores no "connectGPGS" value, so the game treats sign-in as not asked
        // yet; the ru-RU culture should choose Russian as the default language.
        Play.Start(consent: null, culture: "ru-RU");
        GameOptions o = OptionsManager.thisManager.gameOption;
        // The first-start defaults are the language taken from the culture, button control and a
        // sound value of 0.
        Assert.Equal(("ru", "ButtonControl", 0f), (o.GameLanguage, o.ControlType, o.SoundValue));
        // Settings are written to PlayerPrefs "Options" right at first start, before anything is
        // changed.
        Assert.Equal("ru", JsonUtility.FromJson<GameOptions>(PlayerPrefs.GetString("Options")).GameLanguage);
        Assert.Equal(("0", "0"), (Play.Text("TextCoin"), Play.Text("TextBomb")));
        // The sign-in offer is not up right after the 0.3 s that Start runs; it appears only after
        // a delay.
        Assert.Null(Play.Window);

        Engine.Run(1.2f);
        Play.AssertWindow(26);
        Play.Do("click ButtonOk");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.False(Play.Shown("InfoWindow"));

        // The relaunch keeps the folder, so the accepted sign-in is restored without asking, and
        // no offer window opens within 2 s.
        Play.Start(again: true);
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("ru", OptionsManager.thisManager.gameOption.GameLanguage);
        Engine.Run(2);
        Assert.Null(Play.Window);
        Play.NoErrors();
    }

    [Fact]
    public void RefusedSignInIsNotOfferedAgain()
    {
        Play.Start(consent: null);
        Engine.Run(1.5f);
        Play.AssertWindow(26);
        Play.Do("click ButtonNo");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        // The game is quit before the relaunch, so the refusal has to come from stored data, not
        // from memory.
        Commands.Execute("quit");

        Play.Start(again: true);
        Engine.Run(2);
        Assert.Null(Play.Window);
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        Play.NoErrors();
    }

    [Fact]
    public void ShopShowsPriceAndSellsPlanes()
    {
        Play.Start();
        // 600 coins buy the 500-coin plane once and leave 100, which is too little for the next
        // plane.
        Play.Info.coin = 600;
        Play.Do("click ButtonRight");
        // An unowned plane hides Play; buying it brings the button back.
        Assert.False(Play.Shown("ButtonPlay"));
        Assert.Equal(("500", "+4", "+2"), (Play.Text("TextGold"), Play.Text("TextSpeed"), Play.Text("TextRotation")));

        Play.Do("click ButtonGold");
        Assert.Equal(100, Play.Info.coin);
        Assert.Contains(1, Play.Info.opAir);
        Assert.True(Play.Shown("ButtonPlay"));
        Assert.Equal("100", Play.Text("TextCoin"));

        // Moving to the next plane and tapping its price with 100 left opens window 24, and
        // neither coins nor owned planes change.
        Play.Do("click ButtonRight");
        Play.Do("click ButtonGold");
        Play.AssertWindow(24);
        Assert.Equal(100, Play.Info.coin);
        Assert.DoesNotContain(2, Play.Info.opAir);
        Play.NoErrors();
    }

    [Fact]
    public void BombCostsFiftyCoinsUpToFive()
    {
        Play.Start();
        // At 50 each, 120 coins give 70 and then 20. After each purchase the prompt reopens:
        // window 11 while another bomb is affordable, and window 12 once 20 coins are left.
        Play.Info.coin = 120;
        Play.Do("click ButtonBomb");
        Play.AssertWindow(11);
        Play.Do("click ButtonOk");
        Assert.Equal((1, 70), (Play.Info.bombN, Play.Info.coin));
        Play.AssertWindow(11);
        Play.Do("click ButtonOk");
        Assert.Equal((2, 20), (Play.Info.bombN, Play.Info.coin));
        Assert.Equal("2", Play.Text("TextBomb"));
        Play.AssertWindow(12);
        Assert.Equal(2, Play.Saved.bombN);

        Play.Do("click ButtonOkCentral");
        // At five bombs, window 13 refuses the purchase even with 500 coins, so the count is
        // capped regardless of money.
        Play.Info.bombN = 5;
        Play.Info.coin = 500;
        Play.Do("click ButtonBomb");
        Play.AssertWindow(13);
        Play.NoErrors();
    }

    [Fact]
    public void VideoPaysOnceEveryFiveMinutes()
    {
        Play.Start();
        Play.Do("click ButtonVideo");
        Play.AssertWindow(8);
        Play.Do("click ButtonOk");
        // Start shows 0 coins, so one video pays 500.
        Assert.Equal(500, Play.Info.coin);

        CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
        Play.Do("click ButtonVideo");
        Assert.Matches("^" + Regex.Escape(Play.Line(9)) + "4:5\\d$", Play.Window);
        Assert.False(Play.Shown("ButtonOk"));
        Assert.Equal(500, Play.Info.coin);
        Play.NoErrors();
    }

    [Fact]
    public void UpgradesCostMoreForEachSecond()
    {
        Play.Start();
        // With 200 coins, the shield's extra seconds cost 50 and then 65 (200 − 50 = 150, 150 − 65
        // = 85); the next quote is 84.
        Play.Info.coin = 200;
        Play.Do("click ButtonUpgrades");
        Assert.Equal("5", Play.Text("TextShield"));
        Play.Do("click ButtonShield");
        Play.AssertWindow(5, "\n50 " + Play.Line(21));
        Play.Do("click ButtonOk");
        Assert.Equal((6, 150), (Play.Info.tShield, Play.Info.coin));
        Assert.Equal("6", Play.Text("TextShield"));

        Play.Do("click ButtonShield");
        Play.AssertWindow(5, "\n65 " + Play.Line(21));
        Play.Do("click ButtonOk");
        Assert.Equal((7, 85), (Play.Info.tShield, Play.Info.coin));

        // With 10 coins the price window still opens, but it offers only the central OK to close
        // it.
        Play.Info.coin = 10;
        Play.Do("click ButtonShield");
        Play.AssertWindow(5, "\n84 " + Play.Line(21));
        Assert.False(Play.Shown("ButtonOk"));
        Assert.True(Play.Shown("ButtonOkCentral"));
        Play.Do("click ButtonOkCentral");

        // A negative-zone level of 20 gets window 22 and stays at 20 even with 100000 coins, so
        // the upgrade has a ceiling.
        Play.Info.tNegZon = 20;
        Play.Info.coin = 100000;
        Play.Do("click ButtonNegativeZone");
        Play.AssertWindow(22);
        Play.Do("click ButtonOkCentral");
        Assert.Equal(20, Play.Info.tNegZon);
        Play.NoErrors();
    }

    [Fact]
    public void EscapeClosesTheTopPanelThenAsksToQuit()
    {
        // Escape closes the top panel first. With nothing open, it asks to quit (window 25). A
        // second Escape dismisses that question without quitting, and only OK in the question
        // quits.
        Play.Start();
        Play.Do("click ButtonOptions");
        Assert.True(Play.Shown("PanelOptions"));
        Play.Do("key Escape");
        Assert.False(Play.Shown("PanelOptions"));
        Assert.Null(Play.Window);

        Play.Do("key Escape");
        Play.AssertWindow(25);
        Play.Do("key Escape");
        Assert.Null(Play.Window);
        Assert.False(Application.quitRequested);
        Play.Do("key Escape");
        Play.Do("click ButtonOk");
        Assert.True(Application.quitRequested);
        Play.NoErrors();
    }
}
