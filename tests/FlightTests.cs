using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlightTests
{
    static Transform Plane => Play.Player.transform;

    static bool Dead(GameObject rocket) => rocket.GetComponent<Rocket_v1>().Death;

    /// <summary>
    /// A 2D point at the given distance along the plane's own right side, where a negative distance
    /// lies on its left; Beside(6) twice puts two rockets on one spot six units clear of the plane.
    /// </summary>
    static Vector2 Beside(float distance) => (Vector2)Plane.position + (Vector2)(Plane.rotation * Vector3.right) * distance;

    [Fact]
    public void CameraFollowsAndButtonsOrKeysTurnThePlane()
    {
        Play.Start();
        Play.Fly();
        Assert.True(Play.Shown("ControlButtons"));
        Assert.False(Play.Shown("Joystick"));
        Vector3 start = Plane.position;
        Engine.Run(0.5f);
        // With no input the plane covers 1.5 to 2.5 units in 0.5 seconds, a speed of 3 to 5 units
        // a second.
        Assert.InRange(Vector3.Distance(Plane.position, start), 1.5f, 2.5f);
        // Compared as printed strings, so the camera must match the plane in x and y only as far
        // as ToString shows.
        Assert.Equal(((Vector2)Plane.position).ToString(), ((Vector2)Camera.main.transform.position).ToString());

        Play.Do("press ButtonLeft", 0.5f);
        float z = Plane.eulerAngles.z;
        // Half a second on the left button leaves the heading between 60 and 100 degrees, clear of
        // the 0/360 wrap, so the subtraction below needs no wrapping.
        Assert.InRange(z, 60, 100);
        Play.Do("release ButtonLeft", 0.5f);
        Assert.Equal(z, Plane.eulerAngles.z, 0.5);

        Play.Do("keydown D", 0.3f);
        Play.Do("keyup D", 0.3f);
        float z2 = Plane.eulerAngles.z;
        // D turns the other way, so the angle falls by 40 to 60 degrees over about 0.3 seconds,
        // roughly 133 to 200 degrees a second; once released the heading holds.
        Assert.InRange(z - z2, 40, 60);
        Engine.Run(0.3f);
        Assert.Equal(z2, Plane.eulerAngles.z, 0.5);
        Assert.Equal(((Vector2)Plane.position).ToString(), ((Vector2)Camera.main.transform.position).ToString());
        Play.NoErrors();
    }

    [Fact]
    public void JoystickChosenInOptionsSteersTowardTheStick()
    {
        Play.Start();
        Play.Do("click ButtonOptions");
        // ButtonControlLeft in the options selects the joystick, which the flight then shows
        // instead of the control buttons.
        Play.Do("click ButtonControlLeft");
        Play.Do("click PanelOptions/ButtonBack");
        Play.Fly();
        Assert.True(Play.Shown("Joystick"));
        Assert.False(Play.Shown("ControlButtons"));

        Play.Do("axis Horizontal2 1", 1.2f);
        // Above 0.99 means the nose points within about 8 degrees of +x, since cos 8° ≈ 0.990.
        Assert.True(Plane.up.x > 0.99f, Plane.up.ToString());
        float z = Plane.eulerAngles.z;
        Engine.Run(0.5f);
        Assert.Equal(z, Plane.eulerAngles.z, 4.0);
        Play.Do("axis Horizontal2 0", 0.3f);
        // Both a held and a released stick keep the heading within 4 degrees: the plane stays on
        // the direction it was steered to.
        Assert.Equal(z, Plane.eulerAngles.z, 4.0);
        Play.NoErrors();
    }

    [Fact]
    public void PauseStopsTheFlightEscapeResumesAndMenuGoesBack()
    {
        Play.Start();
        Play.Fly();
        Play.Do("click ButtonPause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("PanelPause"));
        string at = Plane.position.ToString();
        Engine.Run(0.5f);
        // At time scale 0, half a second of frames leaves the plane exactly where it was.
        Assert.Equal(at, Plane.position.ToString());
        Play.Do("key Escape");
        Assert.False(Play.Shown("PanelPause"));
        Assert.Equal(1f, Time.timeScale);

        Play.Do("click ButtonPause");
        Commands.Execute("click ButtonMenu");
        // The scene change comes later than the click, so the test waits for it; in the menu the
        // time scale must be back at 1 although the flight was paused.
        Assert.True(Play.Until(() => Play.Scene == "Menu"));
        Engine.Run(0.3f);
        Assert.True(Play.Shown("ButtonPlay"));
        Assert.Equal(1f, Time.timeScale);
        Play.NoErrors();
    }

    [Fact]
    public void RocketsHomeInAndExplodeOnEachOther()
    {
        Play.Start();
        Play.Fly();
        Assert.True(Play.Until(() => GameObject.FindGameObjectsWithTag("Rocket").Length > 0));
        GameObject r = GameObject.FindGameObjectsWithTag("Rocket")[0];
        float d0 = Vector3.Distance(r.transform.position, Plane.position);
        Assert.True(d0 > 15);
        Engine.Run(0.3f);
        Vector3 toPlane = (Plane.position - r.transform.position).normalized;
        Assert.True(Vector3.Distance(r.transform.position, Plane.position) < d0);
        // A dot product above 0.9 between the rocket's nose and the direction to the plane means
        // it heads within about 26 degrees of the plane.
        Assert.True(r.transform.up.x * toPlane.x + r.transform.up.y * toPlane.y > 0.9f);
        Assert.Contains(Engine.SceneObjects(), g => g.activeInHierarchy && g.transform.parent != null && g.transform.parent.name == "Icons" && g.GetComponent<Image>().color.Equals(Color.red));

        int kills = AllInfoGamer.allInfoGame.deadRocket;
        GameObject a = Play.Rocket(Beside(6)), b = Play.Rocket(Beside(6));
        // The two rockets on one spot meet within 0.1 seconds: both die, their sprites are hidden,
        // the kill counter rises by two and the plane six units away survives.
        Engine.Run(0.1f);
        Assert.True(Dead(a) && Dead(b));
        Assert.False(a.transform.Find("Sprite").gameObject.activeSelf);
        Assert.Equal(kills + 2, AllInfoGamer.allInfoGame.deadRocket);
        Assert.NotNull(Play.Player);
        Play.NoErrors();
    }

    [Fact]
    public void FlyingThroughACoinCountsIt()
    {
        Play.Start();
        Play.Fly();
        // The coin lies 1.5 units ahead, under half a second at the plane's speed; after 1.1
        // seconds the HUD shows one coin and 0:01.
        GameObject coin = Play.Place("Coin", Play.Ahead(1.5f));
        Engine.Run(1.1f);
        Assert.False(coin.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, AllInfoGamer.allInfoGame.thisSeanseCoins);
        Assert.Equal(("1", "0:01"), (Play.Text("PanelHUD/TextCoin"), Play.Text("PanelHUD/TextTime")));
        Play.NoErrors();
    }

    [Fact]
    public void ShieldTakesOneHit()
    {
        Play.Start();
        Play.Fly();
        Play.Place("Shield", Play.Ahead(0.5f));
        Engine.Run(0.2f);
        Assert.True(Play.Shown("ShieldCircle"));
        Play.Rocket(Plane.position);
        // A rocket on the plane uses up the shield instead: the player and its sprite stay, the
        // circle goes and dopFunctionActive is cleared.
        Engine.Run(0.2f);
        Assert.NotNull(Play.Player);
        Assert.False(Play.Shown("ShieldCircle"));
        Assert.True(Plane.Find("Sprite").gameObject.activeSelf);
        Assert.False(Play.Player.GetComponent<ControlPlayer>().dopFunctionActive);
        Play.Place("Shield", Play.Ahead(0.5f));
        // Runs to 0.2 seconds short of tShield after the second pickup; the two rockets that
        // follow leave no player.
        Engine.Run(Play.Info.tShield - 0.2f);
        Assert.True(Play.Shown("ShieldCircle"));
        Play.Rocket(Plane.position);
        Engine.Run(0.2f);
        Play.Rocket(Plane.position);
        Engine.Run(0.2f);
        Assert.Null(Play.Player);
        Play.NoErrors();
    }

    [Fact]
    public void BombBlowsUpEveryRocketAndUsesOneBomb()
    {
        Play.Start();
        Play.Fly();
        GameObject kept = Play.Rocket(Beside(9));
        Commands.Execute("click ButtonBomb");
        // The first click comes before bombN is set and must leave the rocket alive.
        Assert.False(Dead(kept));

        Play.Info.bombN = 2;
        GameObject other = Play.Rocket(Beside(-9));
        Play.Do("click ButtonBomb", 0.1f);
        Assert.True(Dead(kept) && Dead(other));
        // One click with two bombs destroys rockets on both sides, and the one bomb left is shown
        // on the button and saved at once.
        Assert.Equal(1, Play.Info.bombN);
        Assert.Equal("1", Play.Text("ButtonBomb/TextBomb"));
        Assert.Equal(1, Play.Saved.bombN);
        Play.NoErrors();
    }

    [Fact]
    public void EdgeMarkerSitsOnTheBorderTowardTheObject()
    {
        Play.Start();
        Play.Fly();
        HUDIcon hud = Play.Obj("HUDIcon").GetComponent<HUDIcon>();
        Point p = hud.Intersection(new Point(0, 0, 0), new Point(0.8, 0.6, 0), new Point(379, -279, 0), new Point(379, 279, 0));
        // The line from the origin along (0.8, 0.6) meets x = 379 at t = 379 / 0.8 = 473.75, so y
        // = 0.6 × 473.75 = 284.25; this lies past the segment's end at 279, so the two lines are
        // crossed in full.
        Assert.Equal((379.0, 284.25), (p.X, p.Y));

        Image icon = Play.Obj("Icons/Icon(Clone)").GetComponent<Image>();
        Vector3 c = hud.transform.position;
        hud.PlaceMarker(new Vector2(c.x + 32, c.y + 24), icon, Color.yellow);
        Assert.True(icon.gameObject.activeSelf);
        // An offset of (32, 24) keeps the 3:4 slope, so at x = 372 it gives y = 0.75 × 372 = 279:
        // the marker sits in the corner where both borders meet.
        Assert.Equal(372, icon.rectTransform.localPosition.x, 0.01);
        Assert.Equal(279, icon.rectTransform.localPosition.y, 0.01);
        Assert.Equal(90, icon.rectTransform.eulerAngles.z, 0.01);
        Assert.Equal(Color.yellow, icon.color);

        hud.PlaceMarker(new Vector2(c.x + 2, c.y + 1), icon, Color.red);
        Assert.False(icon.gameObject.activeSelf);
        Play.NoErrors();
    }

    static void SurviveTwentySeconds()
    {
        Play.Info.bombN = 50;
        Play.Fly();
        // 41 half-second steps make 20.5 seconds, with a bomb clicked after each; 50 bombs cover
        // the 41 clicks, and bombN goes back to 0 afterwards.
        for (int i = 0; i < 41; i++)
        {
            Engine.Run(0.5f);
            Commands.Execute("click ButtonBomb");
        }
        Assert.NotNull(Play.Player);
        Play.Info.bombN = 0;
    }

    /// <summary>
    /// Strips the plus sign the end panel puts before its numbers, so "+10" reads as 10.
    /// </summary>
    static int Number(string path) => int.Parse(Play.Text(path).TrimStart('+'));

    [Fact]
    public void EarlyHitEndsTheFlightAndBanksTheScore()
    {
        Play.Start();
        Play.Fly();
        Play.Place("Coin", Play.Ahead(1));
        Engine.Run(1.6f);
        Play.Rocket(Plane.position);
        Engine.Run(0.1f);
        Assert.Null(Play.Player);
        Assert.Equal(1f, Time.timeScale);
        Engine.Run(1.2f);
        Assert.False(Play.Shown("PanelDopLife"));
        Assert.True(Play.Shown("PanelDead"));
        // One coin and a hit at about 1.6 seconds give +1 for time, +10 for the coin (ten points
        // each) and 11 in all, which is then banked as coin and best score.
        Assert.Equal(("+1", "+10", "11"), (Play.Text("TextDeadTime"), Play.Text("TextDeadCoin"), Play.Text("TextDeadScore")));
        Assert.True(Play.Shown("NewBestScore"));
        Assert.Equal((1, 11), (Play.Info.coin, Play.Info.yBS));
        Assert.Equal(11, Play.Saved.yBS);

        Commands.Execute("click ButtonRestart");
        Assert.True(Play.Until(() => Play.Player != null));
        Engine.Run(0.5f);
        Play.Rocket(Plane.position);
        Engine.Run(1.3f);
        // A second flight with no coins scores 0, so the best of 11 and the coin total stay.
        Assert.Equal("0", Play.Text("TextDeadScore"));
        Assert.False(Play.Shown("NewBestScore"));
        Assert.Equal((1, 11), (Play.Info.coin, Play.Info.yBS));

        Commands.Execute("click ButtonMenu");
        Assert.True(Play.Until(() => Play.Scene == "Menu"));
        Engine.Run(0.2f);
        Assert.Equal("11", Play.Text("PanelMenu/TextBestScore"));
        Play.NoErrors();
    }

    [Fact]
    public void LateHitOffersOneExtraLifeThroughTheVideo()
    {
        Play.Start();
        SurviveTwentySeconds();
        GameObject around = Play.Rocket(Beside(8));
        Play.Rocket(Plane.position);
        Engine.Run(1);
        // After twenty seconds a hit pauses time and offers an extra life, and the player is kept.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("PanelDopLife"));
        Assert.NotNull(Play.Player);
        Assert.False(Play.Shown("PanelDead"));

        Play.Do("click PanelDopLife/ButtonVideo");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shown("PanelDopLife"));
        // The video resumes time, destroys the rocket 8 units aside, shows the plane again and
        // lets it fly on.
        Assert.True(Dead(around));
        Assert.True(Plane.Find("Sprite").gameObject.activeSelf);
        Vector3 at = Plane.position;
        Engine.Run(0.5f);
        Assert.True(Vector3.Distance(at, Plane.position) > 1.5f);

        Play.Rocket(Plane.position);
        Engine.Run(1.2f);
        Assert.Null(Play.Player);
        // The extra life is offered once, so the next hit ends the flight.
        Assert.False(Play.Shown("PanelDopLife"));
        Assert.True(Play.Shown("PanelDead"));
        Play.NoErrors();
    }

    [Fact]
    public void RefusedExtraLifeEndsTheFlightWithItsScore()
    {
        Play.Start();
        SurviveTwentySeconds();
        Play.Rocket(Plane.position);
        Engine.Run(1);
        Play.Do("click PanelDopLife/ButtonBack", 1.5f);
        Assert.Null(Play.Player);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Play.Shown("PanelDead"));
        int coins = AllInfoGamer.allInfoGame.thisSeanseCoins, seconds = Number("TextDeadTime");
        Assert.InRange(seconds, 20, 23);
        // Coins count ten points each on top of the seconds, and both the coins and the score are
        // banked.
        Assert.Equal(coins * 10, Number("TextDeadCoin"));
        Assert.Equal(seconds + coins * 10, Number("TextDeadScore"));
        Assert.Equal((coins, seconds + coins * 10), (Play.Info.coin, Play.Info.yBS));
        Play.NoErrors();
    }
}
