/*
 * Exercises the options panel: language cycling, control type, the sound slider with its mute
 * button, the Google Play sign-in toggle and the privacy link. Choices are checked again after
 * Play.Start(again: true) to prove they were stored. The mixer volume and the opened URL are read
 * from console output captured by Play.Output.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
    [Fact]
    public void LanguageCyclesAtOnceAndIsKept()
    {
        Play.Start();
        Play.Do("click ButtonOptions");
        Assert.Equal("Play", Play.Text("ButtonPlay/Text"));
        // Each right arrow moves en → ru → uk → en → ru, and the button label and flag sprite must
        // follow.
        foreach (string[] step in new[] { new[] { "ru", "Играть" }, new[] { "uk", "Грати" }, new[] { "en", "Play" }, new[] { "ru", "Играть" } })
        {
            // Only one frame runs before the check, so the new language has to apply at once, not
            // after Play.Do's 0.4 s.
            Commands.Execute("click ButtonLanguageRight");
            Engine.Frame(1f / 60);
            Assert.Equal(step[1], Play.Text("ButtonPlay/Text"));
            Assert.Equal("flag_" + step[0], Play.Obj("ImageLanguage").GetComponent<Image>().sprite.name);
        }
        // Two left arrows from ru go ru → en → uk.
        Play.Do("click ButtonLanguageLeft");
        Play.Do("click ButtonLanguageLeft");
        Assert.Equal("uk", OptionsManager.thisManager.gameOption.GameLanguage);

        Play.Start(again: true);
        Assert.Equal("Грати", Play.Text("ButtonPlay/Text"));
        Play.NoErrors();
    }

    [Fact]
    public void ControlAndSoundAreKeptAndSoundReachesTheMixer()
    {
        Play.Start();
        Play.Do("click ButtonOptions");
        Play.Do("click ButtonControlLeft");
        Assert.Equal("control_joystick", Play.Obj("ImageControl").GetComponent<Image>().sprite.name);
        // The asserted pairs (−40 → −25, then −16 → −10 at relaunch) both equal the slider value ×
        // 0.625.
        Assert.Contains("AudioMixer volumeGame = -25", Play.Output(() => Play.Do("slide SliderSound -40")));
        Assert.Equal("sound_on", Play.Obj("ButtonSound").GetComponent<Image>().sprite.name);
        // Muting drops the slider to −80 and shows sound_off; the second click unmutes before −16
        // is set.
        Play.Do("click ButtonSound");
        Assert.Equal(-80, Play.Obj("SliderSound").GetComponent<Slider>().value);
        Assert.Equal("sound_off", Play.Obj("ButtonSound").GetComponent<Image>().sprite.name);
        Play.Do("click ButtonSound");
        Play.Do("slide SliderSound -16");

        // The stored sound value reaches the mixer during startup, without opening options.
        Assert.Contains("AudioMixer volumeGame = -10", Play.Output(() => Play.Start(again: true)));
        Assert.Equal(("JoystickControl", -16f), (OptionsManager.thisManager.gameOption.ControlType, OptionsManager.thisManager.gameOption.SoundValue));
        Play.Do("click ButtonOptions");
        Assert.Equal(-16, Play.Obj("SliderSound").GetComponent<Slider>().value);
        Assert.Equal("control_joystick", Play.Obj("ImageControl").GetComponent<Image>().sprite.name);
        Play.NoErrors();
    }

    [Fact]
    public void GooglePlayButtonTogglesSignIn()
    {
        Play.Start();
        Play.Do("click ButtonOptions");
        // Start's default consent "0" leaves the player signed out.
        Assert.Equal("gps_signed_out", Play.Obj("ButtonGPS").GetComponent<Image>().sprite.name);
        Play.Do("click ButtonGPS");
        Assert.True(PlayGamesPlatform.Instance.IsAuthenticated());
        Assert.Equal("gps_signed_in", Play.Obj("ButtonGPS").GetComponent<Image>().sprite.name);
        Play.Do("click ButtonGPS");
        Assert.False(PlayGamesPlatform.Instance.IsAuthenticated());
        // Signing out through the button stores consent "0".
        Assert.Equal("0", PlayerPrefs.GetString("connectGPGS"));
        Assert.Contains("OpenURL https://", Play.Output(() => Play.Do("click ButtonPrivacy")));
        Play.NoErrors();
    }
}
