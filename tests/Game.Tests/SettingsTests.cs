/*
 * Drives the main menu and the first chapter through the Play harness to check three settings. It
 * checks that label font sizes follow the screen height and that fonts swap when the dyslexic
 * setting is on. It checks that the controller flag turns on after a level reload once a joystick
 * name is present. It checks that inversion flips the sign of the camera pitch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingsTests
{
    [Fact]
    public void FontsFollowTheScreenAndTheDyslexicSetting()
    {
        Play.Start("MainMenu");
        Screen.height = 720;
        Play.Frames(1);
        // At a height of 720 the title label is 240, a third of it, and the exit label is 20, a
        // thirty-sixth.
        Assert.Equal(240, Play.Labels.First(l => l.Text == "Asunder").FontSize);
        Assert.Equal(20, Play.Labels.First(l => l.Text == "Exit").FontSize);

        var fonts = Object.FindObjectOfType<FontManager>();
        Assert.Equal("Title", fonts.TitleFont.name);
        SettingsManager.Dyslexic = true;
        // Setting the flag a second time to the same value still leaves both fonts on the dyslexic
        // face, as the asserts after it check.
        SettingsManager.Dyslexic = true;
        Assert.Equal("Dyslexic", fonts.TitleFont.name);
        Assert.Equal("Dyslexic", fonts.WrittenFont.name);
    }

    [Fact]
    public void AJoystickShowsTheControllerHints()
    {
        Play.Start("MainMenu");
        Assert.False(SettingsManager.UsingController);
        Input.SetJoystickNames("Gamepad");
        Application.LoadLevel("MainMenu");
        Play.Frames(2);
        // The flag is false on the first load, with no joystick, and true after the reload that
        // follows setting the joystick name.
        Assert.True(SettingsManager.UsingController);
        Application.LoadLevel("MainMenu");
        Play.Frames(2);

        Play.Press("Fire1");
        Play.Frames(70);
        Assert.Contains(Engine.Drawn, d => d.Texture != null && d.Texture.name.StartsWith("ControlsController"));
    }

    [Fact]
    public void InvertFlipsThePitch()
    {
        Play.Start("Chapter001");
        Transform camera = Object.FindObjectOfType<CameraController>().transform;
        Play.Hold("Camera Y", 1, 1);
        // Euler angles wrap at 360, so 357 is three degrees below level. With inversion on, two
        // more frames of the same input at three degrees each carry 357 through 360 to 3.
        Assert.Equal(357, camera.localEulerAngles.x, 2);

        SettingsManager.Inverted = true;
        SettingsManager.Inverted = true;
        Play.Hold("Camera Y", 1, 2);
        Assert.Equal(3, camera.localEulerAngles.x, 2);
    }
}
